using UnityEngine;
using PriveLio.Quest;
using Data;

/// <summary>
/// Achievement for clearing level 146 (GlobalIndex), paying 20 coin.
/// </summary>
public class Clear146Level : Quest
{
	private const int STAGE = 146;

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
            return 15;
        }
    }

	public override string Title
    {
        get
        {
            return "LIKE CHAMELEON";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete Level 146";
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
            return 20;
        }
    }

    public override string ID
    {
        get
        {
            return "Clear146Level";
        }
    }

    protected override bool IsAchieved
    {
        get
        {
			// A full scan of all levels. It stops at the first match that is both level 146 and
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
		// Each subscription needs a matching EndTracking to avoid duplicate handlers.
		JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
		JMFRelay.OnClearedLevel -= OnClearedLevel;
    }
	
	public string GetProgress()
	{
		// The progress is binary: "0/1" until level 146 is cleared, then "1/1".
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
        // Clear events for any other GlobalIndex leave the state unchanged.
        if (level.GlobalIndex == STAGE && level.record.Cleared)
			State = STATE.ACHIEVED;
	}
}
