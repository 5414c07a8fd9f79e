/*
 * Marks the quest achieved once every level in the theme at index 2 that is a normal-block clear
 * game with a positive value in slot 6 of numToGet has a cleared record. BeginTracking hooks
 * level-clear events, and each clear rescans the whole theme rather than looking only at the
 * cleared level. GetProgress and IsAchieved read the same saved records. All three scans share one
 * filter and differ only in whether they stop early, count every matching level or count cleared
 * ones.
 */
using System;
using PriveLio.Quest;
using Data;

public class CollectAllWaterDropInEp3 : Quest
{
    #region implemented abstract members of Quest

    public override int GroupIndex { get { return 0; } }

    public override int Index { get { return 34; } }

    public override string Title { get { return "WATERS OF LIFE!"; } }

    public override string Description { get { return "Complete All Waterdrop\nCollecting Levels in Ep3"; } }

    public override string RewardItemName { get { return "vmissile"; } }

    public override int RewardCount { get { return 1; } }

    public override string ID
    {
        get { return "CollectAllWaterDropInEp3"; }
    }

    protected override bool IsAchieved
    {
        get
        {
            if (IsCollectedAllWaterDrop()) return true;
            return false;
        }
    }

    /// <summary>
    /// Pair with EndTracking: C# events keep every added handler, so tracking twice without ending
    /// would run the rescan twice per clear.
    /// </summary>
    public override void BeginTracking()
    {
        JMFRelay.OnClearedLevel += OnClearedLevel;
    }

    public override void EndTracking()
    {
        JMFRelay.OnClearedLevel -= OnClearedLevel;
    }

    #endregion

    /// <summary>
    /// Counts cover the same Ep3 levels as the completion check, e.g. "3/5" for 3 cleared of 5.
    /// </summary>
    public string GetProgress()
    {
        int curCleared = GetWaterDropMissionClearCount();
        int missionCount = GetWaterDropMissionCount();
        return string.Format("{0}/{1}", curCleared, missionCount);
    }

    void OnAchieved()
    {
        this.State = PriveLio.Quest.STATE.ACHIEVED;
    }

    /// <summary>
    /// The cleared level is ignored and the full theme is rescanned, so a clear in any theme
    /// triggers a check.
    /// </summary>
    void OnClearedLevel(Data.Level level)
    {
        if (IsCollectedAllWaterDrop()) {
            this.State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }

    bool IsCollectedAllWaterDrop()
    {
        // Starts false so a theme with no qualifying levels is reported as not achieved, never as
        // complete.
        bool isCollectedAllWaterDrop = false;

        Theme ep3 = DataContainer<Root>.Data.themes[2];
        for (int i = 0; i < ep3.episodes.Length; i++)
        {
            for (int j = 0; j < ep3.episodes[i].levels.Count; j++)
            {
                var level = ep3.episodes[i].levels[j];
                // The Length check must come first; && short-circuits, which keeps numToGet[6]
                // from throwing on arrays of six or fewer entries.
                if (level.isClearNormalBlockGame && level.numToGet.Length > 6 && level.numToGet[6] > 0 && level.record.Cleared)
                {
                    isCollectedAllWaterDrop = true;
                }
                else if (level.isClearNormalBlockGame && level.numToGet.Length > 6  &&  level.numToGet[6] > 0 && !level.record.Cleared)
                {
                    isCollectedAllWaterDrop = false;
                    // One uncleared qualifying level decides the result; for example, levels that
                    // are cleared, cleared, then uncleared return false at the third.
                    return false;
                }
            }
        }
        return isCollectedAllWaterDrop;
    }

    int GetWaterDropMissionCount()
    {
        int missionCount = 0;
        Theme ep3 = DataContainer<Root>.Data.themes[2];
        for (int i = 0; i < ep3.episodes.Length; i++)
        {
            for (int j = 0; j < ep3.episodes[i].levels.Count; j++)
            {
                var level = ep3.episodes[i].levels[j];
                if (level.isClearNormalBlockGame && level.numToGet.Length > 6 && level.numToGet[6] > 0)
                {
                    missionCount++;
                }
            }
        }
        return missionCount;
    }

    int GetWaterDropMissionClearCount()
    {
        int curCleared = 0;
        Theme ep3 = DataContainer<Root>.Data.themes[2];
        for (int i = 0; i < ep3.episodes.Length; i++)
        {
            for (int j = 0; j < ep3.episodes[i].levels.Count; j++)
            {
                var level = ep3.episodes[i].levels[j];
                if (level.isClearNormalBlockGame && level.numToGet.Length > 6 && level.numToGet[6] > 0 && level.record.Cleared)
                {
                    curCleared++;
                }
            }
        }
        return curCleared;
    }

}
