using UnityEngine;
using PriveLio.Quest;
using Data;

/// <summary>
/// Achievement for clearing level 120 (GlobalIndex), paying 25 coin.
/// </summary>
public class Clear120Level : Quest
{
	private const int STAGE = 120;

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
            return 13;
        }
    }

	public override string Title
    {
        get
        {
            return "I CAN DO IT!";
        }
    }

    public override string Description
    {
        get
        {
            return "Complete Level 120";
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
            return 25;
        }
    }

    public override string ID
    {
        get
        {
            return "Clear120Level";
        }
    }

    protected override bool IsAchieved
    {
        get
        {
			// Scans every level of every theme and episode. It returns as soon as level 120 is
			// found with a cleared record.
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
		// EndTracking must undo each call, or the handler stays on the static event and can fire
		// twice.
		JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
		JMFRelay.OnClearedLevel -= OnClearedLevel;
    }
	
	public string GetProgress()
	{
		// Always "0/1" or "1/1", since the goal is a single level.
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
        // Other levels' clear events are ignored. The record must already be marked cleared when
        // the event fires.
        if (level.GlobalIndex == STAGE && level.record.Cleared)
			State = STATE.ACHIEVED;
	}
}
