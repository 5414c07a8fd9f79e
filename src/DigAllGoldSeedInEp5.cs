/*
 * Marks the quest achieved once every level flagged isClearHiddenGame, across all episodes of the
 * theme at index 4, has a cleared record. Tracking subscribes to level-clear events, and each
 * event triggers a full rescan of that theme. IsAchieved and GetProgress run the same scan on
 * demand, so none of them keeps state of its own.
 */
using System;
using PriveLio.Quest;
using Data;

public class DigAllGoldSeedInEp5 : Quest
{
    #region implemented abstract members of Quest

    public override int GroupIndex { get { return 0; } }

    public override int Index { get { return 35; } }

    public override string Title { get { return " EVERY LITTLE HELPS!"; } }

    public override string Description { get { return "Complete All Gold Seed\nCollecting Levels in Ep5"; } }

    public override string RewardItemName { get { return "hammer"; } }

    public override int RewardCount { get { return 1; } }

    public override string ID
    {
        get { return "DigAllGoldSeedInEp5"; }
    }

    protected override bool IsAchieved
    {
        get
        {
            if (IsDugAllGoldSeed()) return true;
            return false;
        }
    }

    /// <summary>
    /// EndTracking must remove this same handler, or the quest keeps rescanning after tracking
    /// ends.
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
    /// Formats cleared over total qualifying levels; for example, 4 of 6 hidden-game levels cleared
    /// gives "4/6". "6/6" matches IsDugAllGoldSeed returning true, while "0/0" stays not achieved.
    /// </summary>
    public string GetProgress()
    {
        int curCleared = GetGoldSeedMissionClearCount ();
        int missionCount = GetGoldSeedMissionCount();
        return string.Format("{0}/{1}", curCleared, missionCount);
    }

    void OnAchieved()
    {
        this.State = PriveLio.Quest.STATE.ACHIEVED;
    }

    /// <summary>
    /// Sets ACHIEVED each time the check passes, including clears after the quest is already
    /// achieved.
    /// </summary>
    void OnClearedLevel(Data.Level level)
    {
        if (IsDugAllGoldSeed()) {
            this.State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }

    bool IsDugAllGoldSeed()
    {
        // Starting at false means a theme with no isClearHiddenGame levels yields false, which
        // matches a progress of "0/0".
        bool isCollectedGoldSeed = false;

        Theme ep5 = DataContainer<Root>.Data.themes [4];
        for (int i = 0; i < ep5.episodes.Length; i++)
        {
            for (int j = 0; j < ep5.episodes [i].levels.Count; j++)
            {
                var level = ep5.episodes [i].levels [j];
                if (level.isClearHiddenGame && level.record.Cleared)
                {
                    isCollectedGoldSeed = true;
                }
                else if (level.isClearHiddenGame && !level.record.Cleared)
                {
                    isCollectedGoldSeed = false;
                    // Returns at the first uncleared qualifying level, so later episodes are not
                    // scanned.
                    return false;
                }
            }
        }
        return isCollectedGoldSeed;
    }

    int GetGoldSeedMissionCount()
    {
        int missionCount = 0;
        Theme ep5 = DataContainer<Root>.Data.themes[4];
        for (int i = 0; i < ep5.episodes.Length; i++)
        {
            for (int j = 0; j < ep5.episodes[i].levels.Count; j++)
            {
                var level = ep5.episodes[i].levels[j];
                if (level.isClearHiddenGame)
                {
                    missionCount++;
                }
            }
        }
        return missionCount;
    }

    int GetGoldSeedMissionClearCount()
    {
        int curCleared = 0;
        Theme ep5 = DataContainer<Root>.Data.themes[4];
        for (int i = 0; i < ep5.episodes.Length; i++)
        {
            for (int j = 0; j < ep5.episodes[i].levels.Count; j++)
            {
                var level = ep5.episodes[i].levels[j];
                if (level.isClearHiddenGame  && level.record.Cleared)
                {
                    curCleared++;
                }
            }
        }
        return curCleared;
    }
}
