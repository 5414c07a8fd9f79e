/*
 * Completes a quest once the stored total star count reaches 50. While tracking is on, each
 * cleared-level event re-checks the total. BeginTracking and EndTracking add and remove the one
 * handler, and IsAchieved and GetProgress read the same total.
 */
using PriveLio.Quest;
using PriveLio.Tasks;
using Data;
using UnityEngine;

public class Collect50Stars : Quest
{
    private const int GOAL = 50;

    public override int GroupIndex => 0;
    public override int Index => 26;
    public override string Title => "TWINKLE TWINKLE";
    public override string Description => "Collect 50 Stars";
    public override string RewardItemName => "coin";
    public override int RewardCount => 20;
    public override string ID => "Collect50Stars";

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
        // Caps the shown count at GOAL, so 64 stars reads "50/50" and 12 reads "12/50".
        int count = DataContainer<Root>.Data.TotalStarCount >= GOAL ? GOAL : DataContainer<Root>.Data.TotalStarCount;
        return $"{count}/{GOAL}";
    }

    void OnAchieved()
    {
        State = STATE.ACHIEVED;
    }
    /// <summary>
    /// Ignores the level argument and decides from the stored total alone.
    /// </summary>
    void OnClearedLevel(Level level)
    {
        if (DataContainer<Root>.Data.TotalStarCount >= GOAL)
        {
            State = STATE.ACHIEVED;
        }
    }
}
