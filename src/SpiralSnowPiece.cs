/*
 * Decides when spiral snow pieces may spawn, using the game-ready, player-move and board-stable
 * relay events, which are subscribed while the component is enabled. Player moves build up a move
 * counter, and a spawn check only passes once that counter reaches the level's generate interval.
 * Each spawn sets a flag that clears the counter at the next stable board. A destroyed spiral snow
 * piece blocks spawning until the board settles.
 */
using UnityEngine;

public class SpiralSnowPiece : PieceDefinition
{
    bool spawned;

    /// <summary>
    /// Static, so it is shared by all instances; any destroy sets it, and game ready or a stable
    /// board clears it.
    /// </summary>
    public static bool DestroyedThisTurn { get; private set; }

    /// <summary>
    /// Counts moves since the last spawn, but only while the live total is below the level's max
    /// number.
    /// </summary>
    int moveForSpiralSnow;
    /// <summary>
    /// Per-settle allowance of spawns above the minimum, never below 1 when reset.
    /// </summary>
    int spawnableCount;

    public override int GetColorIndex()
    {
        return 0;
    }

    private void OnEnable()
    {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnBoardStable += OnBoardStable;
    }
    private void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;
    }

    void OnGameReady()
    {
        spawned = false;
        moveForSpiralSnow = 0;
        DestroyedThisTurn = false;
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorberGenerateCount);
    }
    void OnPlayerMove()
    {
        if (SpiralSnow.TotalCount < JMFUtils.GM.CurrentLevel.effectAbsorberMaxNumber)
            moveForSpiralSnow++;
    }
    void OnBoardStable()
    {
        DestroyedThisTurn = false;
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.effectAbsorberGenerateCount);
        // Moves keep adding up across settles until a spawn actually happens.
        if (spawned)
        {
            moveForSpiralSnow = 0;
            spawned = false;
        }
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        DestroyedThisTurn = true;

        // play sound
        BMSoundHelper.Play("chestnut_destroy", false, 1f);

        // In cave boss games, with block slot 6 enabled and a yeti present, a yeti attack ball
        // launches from the piece's position; otherwise the spiral snow tally rises.
        if (JMFUtils.GM.CurrentLevel.iscaveBossGame)
        {
            const int bannedEffectBlockIndex = 6;
            if (JMFUtils.GM.CurrentLevel.bossAttackBlocks[bannedEffectBlockIndex] && Yeti.Current != null)
            {
                var ball = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", JMFUtils.GM.transform);
                ball.SetSprite(PIECES.BOOSTER_EFFECT_ABSORBER_1, PANELS.NONE, -1);
                ball.transform.position = gp.Owner.Position;
                ball.Play(gp.GO.transform.localScale);
            }
        }
        else
        {
            GM.IncreaseSpiralSnow(gp);
        }
        return destroyScore;
    }
    public override PieceDefinition GetSpawnableDefinition(Point pt)
    {
        if (!JMFUtils.GM.CurrentLevel.effectAbsorberEnable)
            return null;

        return IsChanceOfSpawn() ? this : null;
    }


    public override bool IsChanceOfSpawn()
    {
        // JMF: (work when) another Spiral Snow won't be destroyed in the current move
        if (DestroyedThisTurn)
            return false;
        // JMF: (work when) amount of move exceeds limit and...
        if (moveForSpiralSnow < JMFUtils.GM.CurrentLevel.effectAbsorberGenerateInterval)
            return false;
        // JMF: keep the number within 'Chestnut range'
        if (SpiralSnow.TotalCount >= Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorberMaxNumber))
            return false;
        // JMF: meet min requirement first
        if (SpiralSnow.TotalCount < Mathf.Max(1, JMFUtils.GM.CurrentLevel.effectAbsorberMinNumber))
        {
            // Example: with a min of 2 and a live total of 1, this passes whatever the allowance
            // is, and can push the allowance below zero.
            spawnableCount--;
            spawned = true;
            return true;
        }
        // JMF: if allowed, try to boost up within limit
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
        EffectManager.EM.PlayParticleEffectWorldPosition("fx_chestunut", gp.Position);
        return 0.2f;
    }
}
