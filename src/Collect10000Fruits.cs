/*
 * Completes a quest when the saved total of collected fruits reaches 10000. IsAchieved and
 * GetProgress read CollectedFruitsCount from DataContainer. BeginTracking hooks both OnFinishCombo
 * and OnGameOver so the total is rechecked after each combo and at game end, and EndTracking
 * removes both hooks.
 */
using Data;

public class Collect10000Fruits : PriveLio.Quest.Quest
{
    private const int GOAL = 10000;

    public override int GroupIndex { get { return 0; } }
    public override int Index { get { return 23; } }

    public override string Title { get { return "FRUITS OF LABOURS!"; } }
    public override string Description { get { return "Collect " + GOAL + " Fruits"; } }

    public override string RewardItemName { get { return "coin"; } }
    public override int RewardCount { get { return 80; } }

    // Internal variables
    public override string ID { get { return "Collect" + GOAL + "Fruits"; } }

    protected override bool IsAchieved
    { 
        get 
        {
            // The comparison is >=, so a total that overshoots 10000 still counts.
            if (DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
                return true;
            return false; 
        } 
    }

    public override void BeginTracking()
    {
        // One method name serves both events; the compiler picks the overload whose parameters
        // match each event's delegate.
        JMFRelay.OnFinishCombo += this.OnCollectFruits;
        JMFRelay.OnGameOver += this.OnCollectFruits;
    }

    public override void EndTracking()
    {
        JMFRelay.OnFinishCombo -= this.OnCollectFruits;
        JMFRelay.OnGameOver -= this.OnCollectFruits;
    }

    public string GetProgress()
    {
        // Caps the displayed count at GOAL: 12000 shows "10000/10000", while 4200 shows
        // "4200/10000".
        int current = DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount >= GOAL ? GOAL : DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount;

        return string.Format("{0}/{1}", current, GOAL);
    }

    void OnAchieved()
    {
        State = PriveLio.Quest.STATE.ACHIEVED;
    }

    void OnCollectFruits(int combo)
    {
        if (DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
            State = PriveLio.Quest.STATE.ACHIEVED;
    }

    /// <summary>
    /// The game-over overload ignores isWin, grade and score and always returns 0. Only the stored
    /// total matters.
    /// </summary>
    int OnCollectFruits(bool isWin, int grade, int score)
    {
        if (DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
            State = PriveLio.Quest.STATE.ACHIEVED;

        return 0;
    }
}
