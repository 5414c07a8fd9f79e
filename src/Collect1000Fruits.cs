/*
 * Completes a quest once the saved fruit tally reaches 1000. BeginTracking hooks two relay events
 * to handlers that re-read that shared count and set State to ACHIEVED when the goal is met, and
 * EndTracking unhooks them. Each += adds one more subscription, so the two calls should be made in
 * pairs. IsAchieved and GetProgress read the same stored count directly.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class Collect1000Fruits : Quest
{
    private const int GOAL = 1000;

    public override int GroupIndex => 0;
    public override int Index => 20;
    public override string Title => "SWEET FRUITS!";
    public override string Description => "Collect 1000 Fruits";
    public override string RewardItemName => "coin";
    public override int RewardCount => 20;
    public override string ID => "Collect1000Fruits";

    protected override bool IsAchieved
    {
        get
        {
            if (DataContainer<Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
            {
                return true;
            }

            return false;
        }
    }

    public override void BeginTracking()
    {
       // Both events take the name OnCollectFruits, and the compiler binds each one to the
       // overload whose signature matches that event's delegate type.
       JMFRelay.OnFinishCombo += OnCollectFruits;
       JMFRelay.OnGameOver += OnCollectFruits;
    }

    public override void EndTracking()
    {
        JMFRelay.OnFinishCombo -= OnCollectFruits;
        JMFRelay.OnGameOver -= OnCollectFruits;
    }

    public string GetProgress()
    {
        // Clamps the shown count to GOAL, so 1250 collected gives "1000/1000" and 340 gives
        // "340/1000".
        int count = DataContainer<Root>.Data.gameData.record.CollectedFruitsCount >= GOAL ? GOAL : DataContainer<Root>.Data.gameData.record.CollectedFruitsCount; 
        return $"{count}/{GOAL}";
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
    void OnCollectFruits(int combo)
    {
       if(DataContainer<Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
       {
            State = STATE.ACHIEVED;
       }
    }
    int OnCollectFruits(bool isWin, int grade, int score)
    {
        if (DataContainer<Root>.Data.gameData.record.CollectedFruitsCount >= GOAL)
        {
            State = STATE.ACHIEVED;
        }
        return 0;
    }
}
