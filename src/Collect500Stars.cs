/*
 * Completes a quest once the stored total star count reaches 500. A cleared-level handler, added
 * in BeginTracking and removed in EndTracking, re-checks the total each time. IsAchieved and
 * GetProgress read the same value.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class Collect500Stars : Quest
{
    private const int GOAL = 500;

    public override int GroupIndex => 0;
    public override int Index => 30;
    public override string Title => "FULL OF STARS";
    public override string Description => "Collect 500 Stars";
    public override string RewardItemName => "coin";
    public override int RewardCount => 100;
    public override string ID => "Collect500Stars";

    protected override bool IsAchieved
    {
        get
        {
            if (DataContainer<Root>.Data.TotalStarCount >= GOAL)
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
        // Caps the displayed count at GOAL, so 530 stars reads "500/500" and 260 reads "260/500".
        int count = DataContainer<Root>.Data.TotalStarCount >= GOAL ? GOAL : DataContainer<Root>.Data.TotalStarCount;
        return $"{count}/{GOAL}";
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
    /// <summary>
    /// The level passed in plays no part, and only the stored total is compared with GOAL.
    /// </summary>
    void OnClearedLevel(Level level)
    {
        if (DataContainer<Root>.Data.TotalStarCount >= GOAL)
        {
            State = STATE.ACHIEVED;
        }
    }
}
