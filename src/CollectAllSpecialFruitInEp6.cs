/*
 * Completes a quest when every level flagged isCollectBoosterGame in the sixth entry of themes has
 * a cleared record. IsAchieved and the cleared-level handler both call
 * IsCollectedAllSpecialFruits. GetProgress builds its text from two more scans over the same
 * episodes and levels. BeginTracking attaches the single handler and EndTracking removes it.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class CollectAllSpecialFruitInEp6 : Quest
{
    public override int GroupIndex => 0;
    public override int Index => 36;
    public override string Title => "SMALL BUT GREAT!";
    public override string Description => "Complete All Special Fruit\nCollecting Levels in Ep 6";
    public override string RewardItemName => "hmissile";
    public override int RewardCount => 1;
    public override string ID => "CollectAllSpecialFruitInEp6";

    protected override bool IsAchieved
    {
        get
        {
            if (IsCollectedAllSpecialFruits())
            {
                return true;
            }
            return false;
        }
    }

    public override void BeginTracking()
    {
        JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
        JMFRelay.OnClearedLevel -= OnClearedLevel;
    }

    public string GetProgress()
    {
        // The counts come from independent scans, so 4 flagged levels with 1 cleared read "1/4",
        // and none flagged read "0/0".
        int missionCount = GetSpecialFruitMissionClearCount();
        int missionMaxCount = GetSpecialFruitMissionCount();
        return $"{missionCount}/{missionMaxCount}";
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
    void OnClearedLevel(Level level)
    {
       if(IsCollectedAllSpecialFruits())
       {
            State = STATE.ACHIEVED;
       }
    }

    /// <summary>
    /// Stops with false at the first flagged level that is not cleared. Otherwise it returns true
    /// only if some flagged level was found, since check starts false. A theme with no flagged
    /// levels therefore never completes the quest.
    /// </summary>
    private bool IsCollectedAllSpecialFruits()
    {
        bool check = false;
        // Index 5 needs at least six entries in themes, or the lookup throws.
        Theme theme = DataContainer<Root>.Data.themes[5];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                // Unflagged levels match neither branch and leave check as it was.
                if (level.isCollectBoosterGame && level.record.Cleared)
                {
                    check = true;
                }
                else if (level.isCollectBoosterGame && !level.record.Cleared)
                {
                    check = false;
                    return false;
                }
            }
        }
        return check;
    }

    /// <summary>
    /// Counts every flagged level regardless of its record; this is the denominator in GetProgress.
    /// </summary>
    int GetSpecialFruitMissionCount()
    {
        int count = 0;
        Theme theme = DataContainer<Root>.Data.themes[5];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                if (level.isCollectBoosterGame)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Counts only flagged levels whose record reports Cleared.
    /// </summary>
    int GetSpecialFruitMissionClearCount()
    {
        int count = 0;
        Theme theme = DataContainer<Root>.Data.themes[5];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                if (level.isCollectBoosterGame && level.record.Cleared)
                {
                    count++;
                }
            }
        }
        return count;
    }

}
