/*
 * Controls when chest key (opener) pieces spawn and what destroying one does. Relay events drive
 * its state: game ready and board stable reset a per-turn spawn quota, and each player move
 * advances a counter while keys are below the level maximum. IsChanceOfSpawn checks the interval,
 * maximum, minimum and quota before agreeing to spawn. Destroying a key blocks further spawns
 * until the board settles, and destroys every LockedChestPanel in a 9 by 9 scan.
 */
using UnityEngine;

public class ChestKeyPiece : PieceDefinition
{
    private bool spawned = false;
    /// <summary>
    /// Static, so a key destroyed through any instance blocks spawning for all of them until the
    /// next stable board.
    /// </summary>
    public static bool DestroyedThisTurn { get; private set; }
    private int moveForChestKey = 0;
    private int spawnableCount = 0;
    
    void OnEnable()
    {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnBoardStable += OnBoardStable;
    }

    void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnBoardStable -= OnBoardStable;
    }

    public override float ShowDestroyEffect(GamePiece gp)
    {
        EffectManager.EM.PlayBlockCrash(gp.ColorIndex, gp.Position);
        return effectTime;
    }

    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        DestroyedThisTurn = true;

        if (!isByMatch)
        {
            BMSoundHelper.Play("block_crash");
        }

        // Scans a fixed 9 by 9 grid, and flags each chest board for a match check as its panel is
        // destroyed.
        for (int r = 0; r < 9; r++)
        {
            for (int c = 0; c < 9; c++)
            {
                if (GM[r, c].Panel.PND is LockedChestPanel)
                {
                    GM[r, c].IsNeedMatchCheck = true;
                    GM[r, c].Panel.Destroy(false, true, -1, (bool result) => { });
                }
            }
        }

        int _score = 0;

        // Destroy score is returned only for keys not destroyed by a match.
        if (!isByMatch)
        {
            _score += destroyScore;
        }

        if (gp.Owner.ShadedDurability >= 0)
            gp.Owner.ShadedDurability--;

        return _score;
    }

    void OnGameReady()
    {
        spawned = false;
        moveForChestKey = 0;
        
        DestroyedThisTurn = false;
        // The quota is at least 1, so an openerGenerateCount of 0 still allows one spawn per turn.
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.openerGenerateCount);
    }

    void OnPlayerMove()
    {
        // Moves count toward the spawn interval only while keys are below the maximum, which is at
        // least 1.
        if (Block.TotalCount_Opener < Mathf.Max(1, JMFUtils.GM.CurrentLevel.openerMaxNumber))
        {
            moveForChestKey++;
        }
    }

    void OnBoardStable()
    {
        DestroyedThisTurn = false;
        spawnableCount = Mathf.Max(1, GM.CurrentLevel.openerGenerateCount);

        // The move counter resets only after a turn in which a key spawned; otherwise moves keep
        // accumulating toward the interval.
        if (spawned)
        {
            moveForChestKey = 0;
            spawned = false;
        }
    }

    public override PieceDefinition GetSpawnableDefinition(Point pt)
    {
        if (!JMFUtils.GM.CurrentLevel.openerEnable)
            return null;

        return IsChanceOfSpawn() ? this : null;
    }

    public override bool IsChanceOfSpawn()
    {
        if (DestroyedThisTurn)
            return false;

        if (moveForChestKey < GM.CurrentLevel.openerGenerateInterval)
            return false;

        if (Block.TotalCount_Opener >= Mathf.Max(1, GM.CurrentLevel.openerMaxNumber))
            return false;

        // Below the minimum, the quota is not checked, so spawnableCount can go negative; the next
        // stable board resets it.
        if (Block.TotalCount_Opener < Mathf.Max(1, GM.CurrentLevel.openerMinNumber))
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
}
