/*
 * Completes a quest when every level flagged isCollectSinkerGame in the first entry of themes has
 * a cleared record. The cleared-level handler and IsAchieved both rely on IsCollectedAllDessert.
 * GetProgress counts cleared and total flagged levels with two further scans of the same nested
 * episode and level lists. BeginTracking attaches the handler and EndTracking detaches it.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class CollectAllDessertInEp1 : Quest
{
    public override int GroupIndex => 0;
    public override int Index => 32;
    public override string Title => "EAT TOGETHER!";
    public override string Description => "Complete All Dessert\nCollect Levels in Ep1";
    public override string RewardItemName => "hammer";
    public override int RewardCount => 1;
    public override string ID => "CollectAllDessertInEp1";

    protected override bool IsAchieved
    {
        get
        {
            if (IsCollectedAllDessert())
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
        // Numerator and denominator come from separate scans, so 3 flagged levels with 2 cleared
        // read "2/3", and no flagged levels read "0/0".
        int missionCount = GetDessertMissionClearCount();
        int missionMaxCount = GetDessertMissionCount();
        return $"{missionCount}/{missionMaxCount}";
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
    void OnClearedLevel(Level level)
    {
       if(IsCollectedAllDessert())
       {
            State = STATE.ACHIEVED;
       }
    }

    /// <summary>
    /// Returns false at the first flagged level that is not cleared. Otherwise it returns true only
    /// if at least one flagged level was seen, because check starts false. With no flagged levels
    /// the quest is never achieved.
    /// </summary>
    private bool IsCollectedAllDessert()
    {
        bool check = false;
        Theme theme = DataContainer<Root>.Data.themes[0];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                // Levels without the flag match neither branch and leave check unchanged.
                if (level.isCollectSinkerGame && level.record.Cleared)
                {
                    check = true;
                }
                else if (level.isCollectSinkerGame && !level.record.Cleared)
                {
                    check = false;
                    return false;
                }
            }
        }
        return check;
    }

    /// <summary>
    /// Counts flagged levels whatever their record, giving the denominator that GetProgress uses.
    /// </summary>
    int GetDessertMissionCount()
    {
        int count = 0;
        Theme theme = DataContainer<Root>.Data.themes[0];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                if (level.isCollectSinkerGame)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Runs the same scan but counts only flagged levels whose record is Cleared.
    /// </summary>
    int GetDessertMissionClearCount()
    {
        int count = 0;
        Theme theme = DataContainer<Root>.Data.themes[0];
        for (int j = 0; j < theme.episodes.Length; j++)
        {
            for (int l = 0; l < theme.episodes[j].levels.Count; l++)
            {
                Level level = theme.episodes[j].levels[l];
                if (level.isCollectSinkerGame && level.record.Cleared)
                {
                    count++;
                }
            }
        }
        return count;
    }

}
