using UnityEngine;
using PriveLio.Quest;
using Data;

/// <summary>
/// Achievement for clearing level 132 (GlobalIndex), paying 15 coin.
/// </summary>
public class Clear132Level : Quest
{
	private const int STAGE = 132;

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
            return 14;
        }
    }
	
	public override string Title
    {
        get
        {
            return "BEFORE IT BURST";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete Level 132";
        }
    }

    public override string RewardItemName
    {
        get
        {
            return "coin";
        }
    }

    public override int RewardCount
    {
        get
        {
            return 15;
        }
    }

    public override string ID
    {
        get
        {
            return "Clear132Level";
        }
    }

    protected override bool IsAchieved
    {
        get
        {
			// Walks all themes, episodes and levels. The result is true only once level 132's
			// record shows it cleared.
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
		// Must pair with EndTracking, since the handler sits on a static event.
		JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
		JMFRelay.OnClearedLevel -= OnClearedLevel;
    }
	
	public string GetProgress()
	{
		// Reports "1/1" once achieved, otherwise "0/1".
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
        // Only the clear event of level 132 changes the state, and only when its record says
        // cleared.
        if (level.GlobalIndex == STAGE && level.record.Cleared)
			State = STATE.ACHIEVED;
	}
}
