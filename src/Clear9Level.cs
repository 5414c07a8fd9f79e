/*
 * Achieves a quest when level 9 has been cleared. IsAchieved scans saved themes, episodes and
 * levels for a cleared level 9. BeginTracking attaches OnClearedLevel to JMFRelay so a clear
 * during play sets State at once, and EndTracking detaches it.
 */
using Data;

public class Clear9Level : PriveLio.Quest.Quest
{
    /// <summary>
    /// Description, ID and both checks use the literal 9, equal to this constant.
    /// </summary>
    private const int STAGE = 9;

    public override int GroupIndex { get { return 0; } }
    public override int Index { get { return 2; } }

    public override string Title { get { return "STOP THIEF!"; } }
    public override string Description { get { return "Complete Level 9"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 10; } }

    // Internal variables
    public override string ID { get { return "Clear9Level"; } }

    protected override bool IsAchieved
    {
        get
        {
            // A cleared level with GlobalIndex 9 returns true. An uncleared one is skipped, and
            // finding none returns false.
            foreach (var theme in DataContainer<Data.Root>.Data.themes)
            {
                for (int i = 0; i < theme.episodes.Length; i++)
                {
                    for (int k = 0; k < theme.episodes[i].levels.Count; k++)
                    {
                        var l = theme.episodes[i].levels[k];
                        if (l.GlobalIndex == 9)
                        {
                            if (l.record.Cleared)
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    public override void BeginTracking()
    {
        // Subscriptions accumulate, so match each call with EndTracking.
        JMFRelay.OnClearedLevel += this.OnClearedLevel;
    }

    public override void EndTracking()
    {
        JMFRelay.OnClearedLevel -= this.OnClearedLevel;
    }

    public string GetProgress()
    {
        // Output is "0/1" before the clear and "1/1" after.
        int current = IsAchieved ? 1 : 0;

        int goal = 1;

        return string.Format("{0}/{1}", current, goal);
    }

    void OnAchieved()
    {
        State = PriveLio.Quest.STATE.ACHIEVED;
    }

    void OnClearedLevel(Data.Level level)
    {
        // Only a cleared record for level 9 sets State to ACHIEVED.
        if (level.GlobalIndex == 9)
        {
            if (level.record.Cleared)
                State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }
}
