/*
 * Tracks whether every level flagged isClearIncreaserGame in the theme at index 6 has been
 * cleared, and sets the quest state to ACHIEVED when it has. Once BeginTracking subscribes,
 * level-clear events trigger the same full-theme scan that IsAchieved uses. GetProgress reports
 * the two counting scans, which apply the same flag, so the displayed count reaches its total when
 * the check passes, unless no level is flagged.
 */
using System;
using PriveLio.Quest;
using Data;

public class EliminateAllMoldInEp7 : Quest
{
    #region implemented abstract members of Quest

    public override int GroupIndex { get { return 0; } }

    public override int Index { get { return 37; } }

    public override string Title { get { return "NO MORE MOLD!"; } }

    public override string Description { get { return "Complete All Mold\nCleaning Levels in Ep 7"; } }

    public override string RewardItemName { get { return "coin"; } }

    public override int RewardCount { get { return 30; } }

    public override string ID { get { return "EliminateAllMoldInEp7"; } }

    protected override bool IsAchieved
    {
        get
        {
            // Recomputed from saved level records on every read.
            if (IsEliminatedAllMold()) return true;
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

    #endregion

    /// <summary>
    /// Both counts walk the same data; for example, 2 cleared of 7 flagged levels gives "2/7".
    /// </summary>
    public string GetProgress()
    {
        int curCleared = GetMoldMissionClearCount();
        int missionCount = GetMoldMissionCount();
        return string.Format("{0}/{1}", curCleared, missionCount);
    }

    void OnAchieved()
    {
        this.State = PriveLio.Quest.STATE.ACHIEVED;
    }

    /// <summary>
    /// The level parameter is not read; the state changes only when the whole theme passes.
    /// </summary>
    void OnClearedLevel(Data.Level level)
    {
        if (IsEliminatedAllMold()) {
            this.State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }

    bool IsEliminatedAllMold()
    {
        // Stays false when no level carries the flag, so an empty set of qualifying levels never
        // counts as achieved.
        bool isCollectedHoney = false;

        Theme ep7 = DataContainer<Root>.Data.themes [6];
        for (int i = 0; i < ep7.episodes.Length; i++)
        {
            for (int j = 0; j < ep7.episodes [i].levels.Count; j++)
            {
                var level = ep7.episodes [i].levels [j];
                if (level.isClearIncreaserGame && level.record.Cleared)
                {
                    isCollectedHoney = true;
                }
                else if (level.isClearIncreaserGame && !level.record.Cleared)
                {
                    isCollectedHoney = false;
                    // A single uncleared flagged level is enough to fail the check, so the scan
                    // exits here.
                    return false;
                }
            }
        }
        return isCollectedHoney;
    }

    int GetMoldMissionCount()
    {
        int missionCount = 0;
        Theme ep7 = DataContainer<Root>.Data.themes[6];
        for (int i = 0; i < ep7.episodes.Length; i++)
        {
            for (int j = 0; j < ep7.episodes[i].levels.Count; j++)
            {
                var level = ep7.episodes[i].levels[j];
                // Counts flagged levels whether cleared or not; this is the denominator of
                // GetProgress.
                if (level.isClearIncreaserGame)
                {
                    missionCount++;
                }
            }
        }
        return missionCount;
    }

    int GetMoldMissionClearCount()
    {
        int curCleared = 0;
        Theme ep7 = DataContainer<Root>.Data.themes[6];
        for (int i = 0; i < ep7.episodes.Length; i++)
        {
            for (int j = 0; j < ep7.episodes[i].levels.Count; j++)
            {
                var level = ep7.episodes[i].levels[j];
                if (level.isClearIncreaserGame  && level.record.Cleared)
                {
                    curCleared++;
                }
            }
        }
        return curCleared;
    }
}
