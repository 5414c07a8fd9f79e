/*
 * Defines a board piece whose spawning is paced by player moves and per-level limits. Relay events
 * drive its state. Game ready resets everything. Each player move is counted while the live count
 * is below the level maximum. Board stable restores the per-turn spawn budget and clears the move
 * counter after a spawn. The spawn check is reached through GetSpawnableDefinition, and
 * destruction either launches a boss attack ball or reports the piece to GM.
 */
using UnityEngine;
using JMF;
using BM;

public class RaspberryMacaroonPiece : PieceDefinition
{
    private bool spawned;
    private int moveForRaspberryMacaroon;
    private int spawnableCount;

    public override int GetColorIndex()
    {
        return 0;
    }

    /// <summary>
    /// Static, so every instance shares it; any destruction sets it, and it stays set until the
    /// board settles, blocking spawns for the rest of that turn.
    /// </summary>
    public static bool DestroyedThisTurn { get; private set; }

    // ---------------------------------------------------------------
    // Game Relay
    // ---------------------------------------------------------------
    void OnEnable()
    {
        JMFRelay.OnGameReady    += OnGameReady;
        JMFRelay.OnPlayerMove   += OnPlayerMove;
        JMFRelay.OnBoardStable  += OnBoardStable;

    }
    void OnDisable()
    {
        JMFRelay.OnGameReady    -= OnGameReady;
        JMFRelay.OnPlayerMove   -= OnPlayerMove;
        JMFRelay.OnBoardStable  -= OnBoardStable;

    }

    void OnGameReady()
    {
        spawned = false;
        moveForRaspberryMacaroon = 0;
        DestroyedThisTurn = false;
        // Max(1, ...) guarantees a budget of at least one spawn even when the level's generate
        // count is zero or negative.
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorber3GenerateCount);
    }
    void OnPlayerMove()
    {
        if (RaspberryMacaroon.TotalCount < JMFUtils.GM.CurrentLevel.effectAbsorber3MaxNumber)
            moveForRaspberryMacaroon++;
    }
    void OnBoardStable()
    {
        DestroyedThisTurn = false;
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorber3GenerateCount);
        // Moves keep accumulating across turns until a spawn actually happens; only then does the
        // interval start over.
        if (spawned)
        {
            moveForRaspberryMacaroon = 0;
            spawned = false;
        }
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        DestroyedThisTurn = true;
        BMSoundHelper.Play("macaroon_destroy");    
        if (JMFUtils.GM.CurrentLevel.iscaveBossGame)
        {
            int toRabitCount = 12;
            // The attack ball is shown only if the boss level enables this attack slot and a Yeti
            // is present; otherwise destruction in a boss level does nothing beyond sound and
            // score.
            if (JMFUtils.GM.CurrentLevel.bossAttackBlocks[toRabitCount] &&
                Yeti.Current != null)
            {
                var item = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", JMFUtils.GM.transform);
                item.SetSprite(PIECES.BOOSTER_EFFECT_ABSORBER_3);
                item.transform.position = gp.Owner.Position;
                item.Play(gp.GO.transform.localScale);
            }
        }
        else
            GM.IncreaseRaspberryMacaroon(gp);
        return destroyScore;
    }
    public override PieceDefinition GetSpawnableDefinition(Point pt)
    {
        if (!JMFUtils.GM.CurrentLevel.effectAbsorber3Enable)
            return null;
        if (IsChanceOfSpawn()) return this;
        return null;
    }

    public override bool IsChanceOfSpawn()
    {
        if (DestroyedThisTurn) return false;
        if (moveForRaspberryMacaroon < JMFUtils.GM.CurrentLevel.effectAbsorber3Interval) return false;
        if (RaspberryMacaroon.TotalCount >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorber3MaxNumber)) 
            return false;
        // Below the minimum, a spawn succeeds regardless of the budget, so spawnableCount can go
        // negative; e.g. min 2, live 0, budget 1 lets two spawns through, leaving -1.
        if (RaspberryMacaroon.TotalCount < Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorber3MinNumber))
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        if (spawnableCount > 0)
        {
            spawnableCount--;
            spawned = true;
            return true;
        }
        return false;
    }

    public override float ShowDestroyEffect(GamePiece gp)
    {
        ParticlePlayer pp = BMPool.GetItem<ParticlePlayer>("MacaroonCrash");
        pp.transform.position = gp.Position;
        pp.Play();
        return 0.2f;
    }


}
