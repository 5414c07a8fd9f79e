/*
 * Recognises a clear of level 31 for a 15-coin quest. The clear is found either from saved data,
 * through IsAchieved's nested search, or live, through OnClearedLevel. That handler is wired to
 * JMFRelay by BeginTracking and removed by EndTracking, and it sets State directly.
 */
using Data;

public class Clear31Level : PriveLio.Quest.Quest
{
    /// <summary>
    /// STAGE builds both Description and ID, the latter as "Clear31Level".
    /// </summary>
    private const int STAGE = 31;

    public override int GroupIndex { get { return 0; } }
    public override int Index { get { return 5; } }

    public override string Title { get { return "DON'T EAT IT!"; } }
    public override string Description { get { return "Complete Level " + STAGE; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 15; } }

    // Internal variables
    public override string ID { get { return "Clear" + STAGE + "Level"; } }

    protected override bool IsAchieved
    { 
        get 
        {
            // Walks themes, then episodes, then levels. It returns true on a cleared level whose
            // GlobalIndex is 31, and false after an exhaustive miss.
            foreach (var theme in DataContainer<Data.Root>.Data.themes)
            {
                for (int i = 0; i < theme.episodes.Length; i++)
                {
                    for (int k = 0; k < theme.episodes[i].levels.Count; k++)
                    {
                        var l = theme.episodes[i].levels[k];
                        if (l.GlobalIndex == STAGE)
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
        // Repeated Begin calls add duplicate handlers; detach with matching End calls.
        JMFRelay.OnClearedLevel += this.OnClearedLevel;
    }

    public override void EndTracking()
    {
        JMFRelay.OnClearedLevel -= this.OnClearedLevel;
    }

    public string GetProgress()
    {
        // Progress string is "1/1" after a clear and "0/1" before.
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
        // Any other level, or this level without a cleared record, is ignored.
        if (level.GlobalIndex == STAGE)
        {
            if (level.record.Cleared)
                State = PriveLio.Quest.STATE.ACHIEVED;
        }
    }
}
