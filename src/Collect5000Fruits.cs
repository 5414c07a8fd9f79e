/*
 * Completes a quest once the saved fruit tally reaches 5000. BeginTracking and EndTracking attach
 * and detach handlers on the combo-finished and game-over relay events. Each handler reads the
 * shared count and sets State to ACHIEVED at or above GOAL. IsAchieved and GetProgress test the
 * same count directly.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class Collect5000Fruits : Quest
{
    private const int GOAL = 5000;

    public override int GroupIndex => 0;
    public override int Index => 22;
    public override string Title => "YUMMY!";
    public override string Description => "Collect 5000 Fruits";
    public override string RewardItemName => "coin";
    public override int RewardCount => 60;
    public override string ID => "Collect5000Fruits";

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
       // Overload resolution sends the int overload to OnFinishCombo and the bool, int, int
       // overload to OnGameOver.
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
        // Counts above GOAL display as GOAL, so 5200 reads "5000/5000" and 980 reads "980/5000".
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
