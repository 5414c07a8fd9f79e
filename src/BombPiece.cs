/*
 * Defines the bomb special piece. A match counts only when the horizontal and vertical links each
 * hold at least two boards; the matched spot then turns into a bomb. Firing the bomb clears a
 * square around its board. Swapping it with a line piece or another bomb starts a coroutine that
 * removes both pieces, fires a larger blast and, after startDelay, adds their summed destroy
 * scores. Every blast goes through DestroyBySequencial, which hits boards with staggered delays,
 * can spread honey and feeds same-colored boards to a frog found among them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BombPiece : PieceDefinition
{
    public ParticleSystem particle;

    /// <summary>
    /// The sound plays only in the PLAY state, so bombs created in any other game state appear
    /// silently.
    /// </summary>
    protected override void OnPieceCreate(GamePiece gp)
    {
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
            BMSoundHelper.Play("special_bomb");
    }

    /// <summary>
    /// In a cave boss level, the piece's color index selects an entry of bossAttackBlocks. If that
    /// entry is set and a Yeti exists, a pooled attack ball with the bomb sprite is launched from
    /// the owner board at the piece's scale. In every level the method then decrements shade
    /// durability, bumps the collected count and returns destroyScore.
    /// </summary>
    protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
    {
        if (JMFUtils.GM.CurrentLevel.iscaveBossGame == true)
        {
            // Casting to the enum and back yields the same integer, so the color index itself is
            // used to index bossAttackBlocks.
            YETI_ATTACK_BLOCK_TYPE yabt = (YETI_ATTACK_BLOCK_TYPE)gp.ColorIndex;
            int index = (int)yabt;

            if (JMFUtils.GM.CurrentLevel.bossAttackBlocks[index] == true)
            {
                if (Yeti.Current != null)
                {
                    YetiAttackBall ball = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", GM.transform);
                    ball.SetSprite(PIECES.BOMB, PANELS.NONE, gp.ColorIndex);
                    ball.transform.position = gp.Owner.Position;
                    ball.Play(gp.GO.transform.localScale);

                }
            }//End_if
        }

        int _score = destroyScore;

        // Durability falls only while it is zero or more: 2 becomes 1, then 0, then -1, and after
        // that it stays at -1.
        if (gp.Owner.ShadedDurability >= 0)
            gp.Owner.ShadedDurability--;

        // 먹은 블록 수 모은 결과창에 표시
        if (Data.DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount + 1 <= int.MaxValue)
            Data.DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount++;

        return _score;
    }

    /// <summary>
    /// The frog is fed before the matched board is hit. Score is createScore plus whatever Hit
    /// returns, and the method returns true whenever both links reach length two, even if no bomb
    /// is spawned.
    /// </summary>
    public override bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
    {
        if (linkX.Count < 2 || linkY.Count < 2)
        {
            score = 0;
            return false;
        }

        // FindFrogBoard runs after SwapFrogPiece, so it sees the boards as that call left them.
        SwapFrogPiece(ref bd, linkX, linkY);
        Board boardFrog = FindFrogBoard(bd, linkX, linkY);

        if (boardFrog != null)
        {
            BMSoundHelper.Play("bird_hit");

            Frog _frog = boardFrog.Piece.GO.GetComponent<Frog>();
            List<Board> _boards = new List<Board>();

            _boards.AddRange(linkX);
            _boards.AddRange(linkY);

            // The frog's count grows by the total of both links, matching the boards fed to it:
            // links of 2 and 3 add 5.
            _frog.EatingCount += linkX.Count;
            _frog.EatingCount += linkY.Count;

            FeedToFrog(boardFrog, _boards);
        }

        SwapMysteryPiece(ref bd, linkX, linkY);

        // These are captured before Hit so the callback spawns using the definition and color the
        // board held at match time, not what it holds when the callback runs.
        Board spawnBoard = bd;
        PieceDefinition definition = bd.PD;
        int spawnPieceIndex = bd.ColorIndex;

        score = createScore;
        score += bd.Hit(true, true, () =>
        {
            // A mystery piece at the match spot suppresses the bomb spawn and its animation.
            if (!(definition is MysteryPiece))
            {
                spawnBoard.ResetPiece(this, spawnPieceIndex, -1, 0);
                AnimationNormalToSpecial(spawnBoard);
            }
        });

        return true;
    }

    /// <summary>
    /// Pooled copies of the merging pieces pop to 1.5 times the bomb's scale in 0.1s. From 0.2s
    /// they fly to the bomb's position and shrink back. Horizontal links fly in 0.2s and vertical
    /// links in 0.3s. Boards for which IsMergeEffect is true are skipped. Copies of chameleon
    /// pieces are recolored to match their source.
    /// </summary>
    private void ShowCreateEffect(Board bd, List<Board> linkX, List<Board> linkY)
    {
        Vector3 ownWorldScale = bd.Piece.GO.transform.localScale;
        Vector3 mergePos = bd.Piece.GO.transform.position;

        {
            GameObject effectObj = BMPool.GetItem(bd.Piece.GO.name, null);
            effectObj.transform.parent = GM.gameObject.transform;
            effectObj.transform.position = mergePos;
            effectObj.transform.localScale = ownWorldScale;

            Sequence seq = DOTween.Sequence();
            seq.Insert(0, effectObj.transform.DOScale(ownWorldScale * 1.5f, 0.1f).SetEase(Ease.InExpo));
            seq.Insert(0.2f, effectObj.transform.DOScale(ownWorldScale, 0.05f).SetEase(Ease.InExpo));
            seq.OnComplete(() =>
            {
            });
        }

        foreach (Board _bd in linkX)
        {
            if (IsMergeEffect(_bd))
                continue;

            GameObject effectObj = BMPool.GetItem(_bd.Piece.GO.name, null);
            if (_bd.Piece.PD is ChameleonPiece)
            {
                Block blk = effectObj.GetComponent<Block>();
                blk.ChangeColor(_bd.Piece.ColorIndex);
            }
            effectObj.transform.parent = GM.gameObject.transform;
            effectObj.transform.position = _bd.Piece.GO.transform.position;
            effectObj.transform.localScale = _bd.Piece.GO.transform.localScale;

            Sequence seq = DOTween.Sequence();
            seq.Insert(0, effectObj.transform.DOScale(ownWorldScale * 1.5f, 0.1f).SetEase(Ease.InExpo));
            seq.Insert(0.2f, effectObj.transform.DOMove(mergePos, 0.2f, false).SetEase(Ease.InExpo));
            seq.Insert(0.2f, effectObj.transform.DOScale(ownWorldScale, 0.05f).SetEase(Ease.InExpo));
            seq.OnComplete(() =>
            {
                // A copy is returned to the pool only if it still exists and is active, so one
                // reclaimed elsewhere is not abandoned twice.
                if (effectObj != null && effectObj.activeSelf)
                    BMPool.Abandon(effectObj);
            });
        }

        foreach (Board _bd in linkY)
        {
            if (IsMergeEffect(_bd))
                continue;

            GameObject effectObj = BMPool.GetItem(_bd.Piece.GO.name, null);
            if (_bd.Piece.PD is ChameleonPiece)
            {
                Block blk = effectObj.GetComponent<Block>();
                blk.ChangeColor(_bd.Piece.ColorIndex);
            }
            effectObj.transform.parent = GM.gameObject.transform;
            effectObj.transform.position = _bd.Piece.GO.transform.position;
            effectObj.transform.localScale = _bd.Piece.GO.transform.localScale;

            Sequence seq = DOTween.Sequence();
            seq.Insert(0, effectObj.transform.DOScale(ownWorldScale * 1.5f, 0.1f).SetEase(Ease.InExpo));
            seq.Insert(0.2f, effectObj.transform.DOMove(mergePos, 0.3f, false).SetEase(Ease.InExpo));
            seq.Insert(0.2f, effectObj.transform.DOScale(ownWorldScale, 0.05f).SetEase(Ease.InExpo));
            seq.OnComplete(() =>
            {
                if (effectObj != null && effectObj.activeSelf)
                    BMPool.Abandon(effectObj);
            });
        }
    }

    /// <summary>
    /// Punches the new bomb to 1.5 times its scale and back over 0.2s. A pooled conversion particle
    /// is parented to the piece at its local origin so it follows the piece.
    /// </summary>
    private void AnimationNormalToSpecial(Board bd)
    {
        Vector3 ownWorldScale = bd.Piece.GO.transform.localScale;

        Sequence seq = DOTween.Sequence();
        seq.Append(bd.Piece.GO.transform.DOScale(ownWorldScale * 1.5f, 0.1f).SetEase(Ease.InExpo));
        seq.Append(bd.Piece.GO.transform.DOScale(ownWorldScale, 0.1f).SetEase(Ease.OutExpo));
        seq.Play();

        ParticlePlayer particle = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial_02", bd.Piece.GO.transform);
        particle.transform.localPosition = Vector3.zero;
        particle.Play();
    }

    /// <summary>
    /// Returns effectTime without playing any visual effect itself.
    /// </summary>
    public override float ShowDestroyEffect(GamePiece gp)
    {
        return effectTime;
    }

    /// <summary>
    /// Definition, object and color are captured before the radius-1 blast, so the mission report
    /// gets the values the piece had before the blast hit its board. Honey spreads only if the
    /// bomb's own board is honey.
    /// </summary>
    public override void PerformPower(GamePiece gp)
    {
        PieceDefinition definition = gp.PD;
        GamePiece target = gp;
        GameObject targetGO = gp.GO;
        int colorIdx = gp.ColorIndex;

        bool isHoney = false;
        if (gp.Owner.IsHoney)
            isHoney = true;
        else
            isHoney = false;
        PerformBombPower(gp.Owner, 1, isHoney);

        MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.B, target, definition, targetGO, colorIdx);
    }

    /// <summary>
    /// A bomb combines with horizontal, vertical and bomb pieces. Any other partner yields false.
    /// </summary>
    public override bool IsCombinable(GamePiece gp, GamePiece other)
    {
        if (other.PD is HorizontalPiece)
            return true;
        if (other.PD is VerticalPiece)
            return true;
        if (other.PD is BombPiece)
            return true;

        return false;
    }

    /// <summary>
    /// Mission collection reports each single piece and then the combination: B, L and LB for a
    /// line partner; B, B and BB for a bomb partner. The method returns startDelay even when the
    /// partner matches neither branch and nothing fires.
    /// </summary>
    public override float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        PieceDefinition definition = gp.PD;
        PieceDefinition other_definition = other.PD;
        GamePiece target = gp;
        GamePiece other_target = other;
        GameObject targetGO = gp.GO;
        GameObject other_targetGO = other.GO;
        int colorIdx = gp.ColorIndex;
        int other_colorIdx = other.ColorIndex;

        if (other.PD is HorizontalPiece || other.PD is VerticalPiece)
        {
            StartCoroutine(CoPerformLineBombPower(from, to, gp, other));

            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.B, target, definition, targetGO, colorIdx);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.L, other_target, other_definition, other_targetGO, other_colorIdx);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.LB, target, definition, targetGO, colorIdx);
        }
        else if (other.PD is BombPiece)
        {
            StartCoroutine(CoPerformBombBombPower(from, to, gp, other));

            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.B, target, definition, targetGO, colorIdx);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.B, other_target, other_definition, other_targetGO, other_colorIdx);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.BB, target, definition, targetGO, colorIdx);
        }

        return startDelay;
    }

    IEnumerator CoPerformLineBombPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        // Scores are read from both definitions before the pieces are removed, then credited only
        // after the wait.
        int _score = gp.PD.destroyScore +  other.PD.destroyScore;

        // Both pieces are removed with the same startDelay the blast uses, so they vanish as it
        // lands.
        from.RemovePiece(startDelay);
        to.RemovePiece(startDelay);

        bool isHoney = false;
        // Honey spreads if either of the two swapped boards is honey.
        if (from.IsHoney || to.IsHoney)
            isHoney = true;
        else
            isHoney = false;
        PerformLineBombPower(to, isHoney);

        yield return new WaitForSeconds(startDelay);

        if (to.ShadedDurability >= 0)
            to.ShadedDurability--;

        // Score is credited at the destination board using the partner piece's color.
        GM.IncreaseScore(_score, to.PT, other.ColorIndex);
    }

    IEnumerator CoPerformBombBombPower(Board from, Board to, GamePiece gp, GamePiece other)
    {
        int _score = gp.PD.destroyScore +  other.PD.destroyScore;

        from.RemovePiece(startDelay);
        to.RemovePiece(startDelay);

        bool isHoney = false;
        if (from.IsHoney || to.IsHoney)
            isHoney = true;
        else
            isHoney = false;
        // A bomb-bomb swap uses radius 2 instead of the single bomb's radius 1, centered on the
        // destination board.
        PerformBombPower(to, 2, isHoney);

        yield return new WaitForSeconds(startDelay);

        if (to.ShadedDurability >= 0)
            to.ShadedDurability--;

        GM.IncreaseScore(_score, to.PT, other.ColorIndex);
    }

    private void PerformBombPower(Board bd, int radius, bool isHoneySplash = false)
    {
        EffectManager.EM.PlaySquareEffect(bd.Position);

        List<Board> boards = bd.GetBoardsFromArea(0, radius);
        // All boards in the area are hit together at startDelay: sequence delay 0, not linear,
        // nothing ignored.
        DestroyBySequencial(boards, startDelay, 0, false, 0, isHoneySplash);
        BMSoundHelper.Play("special_bomb_blast");
    }

    private void PerformHorizontalPower(Board bd, bool isHoneySplash)
    {
        EffectManager.EM.PlayHorizontalEffect(bd.Position, bd.ColorIndex);

        List<Board> leftBoards = bd.GetBoardsInDirection(JMF_DIRECTION.LEFT);
        List<Board> rightBoards = bd.GetBoardsInDirection(JMF_DIRECTION.RIGHT);

        // ignoreCount 1 skips index 0 of each direction list. Delays still use the list index, so
        // with a sequenceDelay of d, index 3 is hit at startDelay + 3d.
        DestroyBySequencial(leftBoards, startDelay, sequenceDelay, true, 1, isHoneySplash);
        DestroyBySequencial(rightBoards, startDelay, sequenceDelay, true, 1, isHoneySplash);
    }

    private void PerformVerticalPower(Board bd, bool isHoneySplash)
    {
        EffectManager.EM.PlayVerticalEffect(bd.Position, bd.ColorIndex);

        List<Board> upBoards = bd.GetBoardsInDirection(JMF_DIRECTION.UP);
        List<Board> downBoards = bd.GetBoardsInDirection(JMF_DIRECTION.DOWN);

        DestroyBySequencial(upBoards, startDelay, sequenceDelay, true, 1, isHoneySplash);
        DestroyBySequencial(downBoards, startDelay, sequenceDelay, true, 1, isHoneySplash);
    }

    /// <summary>
    /// Clears a radius-1 square plus a row and column through the board. It adds rows through the
    /// boards above and below and columns through the boards left and right, giving three-wide
    /// horizontal and vertical bands. A missing neighbor simply drops its line.
    /// </summary>
    private void PerformLineBombPower(Board bd, bool isHoneySplash = false)
    {
        EffectManager.EM.PlaySquareEffect(bd.Position);

        List<Board> boards = bd.GetBoardsFromArea(0, 1);
        DestroyBySequencial(boards, startDelay, 0, false, 0, isHoneySplash);
        PerformHorizontalPower(bd, isHoneySplash);
        PerformVerticalPower(bd, isHoneySplash);

        if (bd.Top != null)
            PerformHorizontalPower(bd.Top, isHoneySplash);
        if (bd.Bottom != null)
            PerformHorizontalPower(bd.Bottom, isHoneySplash);
        if (bd.Left != null)
            PerformVerticalPower(bd.Left, isHoneySplash);
        if (bd.Right != null)
            PerformVerticalPower(bd.Right, isHoneySplash);

        BMSoundHelper.Play("special_bomb_blast");
    }

    /// <summary>
    /// Hits each board from index ignoreCount onward at _startDelay + _sequenceDelay × index. It
    /// optionally marks fillable panels as honey and collects boards sharing the color of a frog
    /// found in the list. Skipped indices get no hit, honey or feeding.
    /// </summary>
    private void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay,
                                     bool isLiner, int ignoreCount, bool isHoneySplash = false)
    {
        Board frogBoard = FindFrogBoard(boards);
        List<Board> eatingBoards = new List<Board>();

        bool eatable = false;
        for (int i = 0; i < boards.Count; ++i)
        {
            if (i < ignoreCount)
                continue;

            bool isStarTreePanel = boards[i].PND is StarFruitTreePanel;

            // True for a raspberry macaroon piece on any panel other than a LockedChestPanel.
            bool isRaspberryAtChest = (!(boards[i].PND is LockedChestPanel) && boards[i].PD is RaspberryMacaroonPiece);

            // The board is hit before the stop check, so a blocking board is still hit and only
            // the boards after it are spared.
            boards[i].Hit(_startDelay + (_sequenceDelay * i));

            if (isHoneySplash)
            {
                if (boards[i].Panel.IsFillable())
                    boards[i].IsHoney = true;
            }

            if (frogBoard != null)
            {
                // The frog's own board is excluded, and only boards matching its color are fed to
                // it.
                if (frogBoard != boards[i] && frogBoard.ColorIndex == boards[i].ColorIndex)
                {
                    eatingBoards.Add(boards[i]);
                }
            }

            // Line sweeps stop at a star fruit tree panel or at a raspberry as defined above; area
            // blasts ignore both.
            if (isLiner && (isStarTreePanel || isRaspberryAtChest))
                break;
        }

        if (frogBoard != null)
        {
            eatable = frogBoard.Piece.GO.GetComponent<Frog>().EnableEating;
        }

        // Feeding happens only when the frog's EnableEating is set and at least one matching board
        // was hit.
        if (eatable && frogBoard != null)
        {
            if (eatingBoards.Count > 0)
            {
                Frog _frog = frogBoard.Piece.GO.GetComponent<Frog>();
                _frog.EatingCount += eatingBoards.Count;
                FeedToFrog(frogBoard, eatingBoards);
            }
        }
    }
}
