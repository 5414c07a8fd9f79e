using UnityEngine;
using PriveLio.Quest;
using Data;

/// <summary>
/// Achievement for clearing level 162 (GlobalIndex), rewarding one vmissile.
/// </summary>
public class Clear162Level : Quest
{
	private const int STAGE = 162;

    public override int GroupIndex
    {
        get
        {
            return 0;
        }
    }

    public override int Index
    {
        get
        {
            return 16;
        }
    }

	public override string Title
    {
        get
        {
            return "MAKE CLEAN";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete Level 162";
        }
    }

    public override string RewardItemName
    {
        get
        {
            return "vmissile";
        }
    }

    public override int RewardCount
    {
        get
        {
            return 1;
        }
    }

    public override string ID
    {
        get
        {
            return "Clear162Level";
        }
    }

    protected override bool IsAchieved
    {
        get
        {
			// Checks every level in every theme and episode, returning true at level 162 once
			// cleared.
			foreach (Data.Theme theme in DataContainer<Data.Root>.Data.themes) {
				for (int i = 0;i <theme.episodes.Length;i++) {
					for (int j = 0; j < theme.episodes[i].levels.Count; ++j) {
						Data.Level level = theme.episodes[i].levels[j];

						if (level.GlobalIndex == STAGE && level.record.Cleared)
							return true;
					}
				}
			}
			return false;
        }
    }

    public override void BeginTracking()
    {
		// Paired with EndTracking, which removes the same handler from the static event.
		JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
		JMFRelay.OnClearedLevel -= OnClearedLevel;
    }
	
	public string GetProgress()
	{
		// The output is "1/1" when level 162 is cleared, else "0/1".
		int index = IsAchieved ? 1 : 0;
		int max = 1;	
		
		return string.Format("{0}/{1}",index,max);
	}

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
	
	void OnClearedLevel( Data.Level level)
	{
        // The state changes only for level 162 with a cleared record.
        if (level.GlobalIndex == STAGE && level.record.Cleared)
			State = STATE.ACHIEVED;
	}
}
