/*
 * Checks that every level flagged isSpreaderGame in the theme at index 1 is cleared and, while
 * tracking, re-runs that check after each level clear to set the quest to ACHIEVED. The completion
 * check, the total and the cleared count scan the same episodes with the same flag. GetProgress
 * therefore shows a full count such as "5/5" exactly when IsAchieved is true. With no flagged
 * levels, "0/0" is shown but the quest is not achieved.
 */
using System;
using PriveLio.Quest;
using Data;

public class FillAllHoneyInEp2 : Quest
{
    #region implemented abstract members of Quest

    public override int GroupIndex { get { return 0; } }

    public override int Index { get { return 33; } }

    public override string Title { get { return "PRECIOUS FRUITS!"; } }

    public override string Description { get { return "Complete All Honey\nBrushing Levels in Ep2"; } }

    public override string RewardItemName { get { return "hmissile"; } }

    public override int RewardCount { get { return 1; } }

    public override string ID { get { return "FillAllHoneyInEp2"; } }

    protected override bool IsAchieved
    {
        get
        {
            if (IsFilledAllHoney()) return true;
            return false;
        }
    }

    /// <summary>
    /// Adds the handler to a static event; EndTracking must run later, or the quest keeps receiving
    /// clears.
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

    public string GetProgress()
    {
        int curCleared = GetHoneyMissionClearCount();
        int missionCount = GetHoneyMissionCount();
        return string.Format("{0}/{1}", curCleared, missionCount);
    }

    void OnAchieved()
    {
        this.State = PriveLio.Quest.STATE.ACHIEVED;
    }

    void OnClearedLevel(Data.Level level)
    {
        if (IsFilledAllHoney()) {
            this.State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }

    /// <summary>
    /// Walks the episodes in order and the levels within each, so the first uncleared flagged level
    /// found decides the result.
    /// </summary>
    bool IsFilledAllHoney()
    {
        // False until a cleared flagged level is seen; a theme without flagged levels returns
        // false.
        bool isCollectedHoney = false;

        Theme ep2 = DataContainer<Root>.Data.themes [1];
        for (int i = 0; i < ep2.episodes.Length; i++)
        {
            for (int j = 0; j < ep2.episodes [i].levels.Count; j++)
            {
                var level = ep2.episodes [i].levels [j];
                if (level.isSpreaderGame && level.record.Cleared)
                {
                    isCollectedHoney = true;
                }
                else if (level.isSpreaderGame && !level.record.Cleared)
                {
                    isCollectedHoney = false;
                    return false;
                }
            }
        }
        return isCollectedHoney;
    }

    int GetHoneyMissionCount()
    {
        int missionCount = 0;
        Theme ep2 = DataContainer<Root>.Data.themes[1];
        for (int i = 0; i < ep2.episodes.Length; i++)
        {
            for (int j = 0; j < ep2.episodes[i].levels.Count; j++)
            {
                var level = ep2.episodes[i].levels[j];
                if (level.isSpreaderGame)
                {
                    missionCount++;
                }
            }
        }
        return missionCount;
    }

    int GetHoneyMissionClearCount()
    {
        int curCleared = 0;
        Theme ep2 = DataContainer<Root>.Data.themes[1];
        for (int i = 0; i < ep2.episodes.Length; i++)
        {
            for (int j = 0; j < ep2.episodes[i].levels.Count; j++)
            {
                var level = ep2.episodes[i].levels[j];
                // Uses the same flag as the total, plus the cleared record, so this count never
                // exceeds GetHoneyMissionCount.
                if (level.isSpreaderGame  && level.record.Cleared)
                {
                    curCleared++;
                }
            }
        }
        return curCleared;
    }

}
