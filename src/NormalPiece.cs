/*
 * The ordinary colored piece spawns as itself and matches when a line is long enough. It feeds the
 * matched boards to a frog if one is found. When destroyed, it updates special-offer collection,
 * sends cave-boss attack balls, lowers shaded durability and adds to the collected-fruit record.
 */
using System.Collections.Generic;
using PriveLio.Diagnostics;
using JMF;
using Data;
using UnityEngine;

public class NormalPiece : PieceDefinition {

    public NormalPiece () : base () {

    }

    public override PieceDefinition GetSpawnableDefinition (Point pt) {
        return this;
    }

    public override bool Match (ref Board bd, List<Board> linkX, List<Board> linkY, out int score) {
        // A match needs at least two linked boards on one axis; otherwise the score is zero.
        if (linkX.Count < 2 &&
            linkY.Count < 2)        // 세로, 가로선이 2개 미만이면 매칭 불가
        {
            score = 0;
            return false;
        }

        Board frogBoard = FindFrogBoard(bd, linkX, linkY);
        if (frogBoard != null)
        {            
            BMSoundHelper.Play("bird_hit", false);
            Frog frog = frogBoard.Piece.GO.GetComponent<Frog>();

            List<Board> totalMatchingLinks = new List<Board>();
            totalMatchingLinks.AddRange(linkX);
            totalMatchingLinks.AddRange(linkY);

            // The frog's eating count grows by the number of linked boards on both axes before the
            // combined list is fed to it.
            frog.EatingCount += linkX.Count;
            frog.EatingCount += linkY.Count;  

            FeedToFrog(frogBoard, totalMatchingLinks);
        }        
        
        // The board is hit whether or not a frog was found, and the hit result becomes the match
        // score.
        score = bd.Hit(true);
        return true;
    }

    public override float ShowDestroyEffect (GamePiece gp) {
        EffectManager.EM.PlayBlockCrash(gp.ColorIndex, gp.Position);
        return effectTime;
    }

    protected override int OnPieceDestroy (GamePiece gp, bool isByMatch) {
        if (JMFUtils.GM.CurrentLevel.isSpecialItemOfferGame &&
            SpecialOfferManager.collectingColor == gp.ColorIndex &&            
            GM.State != JMF_GAMESTATE.BONUS
            ) {            
            ++SpecialOfferManager.SO.currentCollectingBlockNumberForSpecialOffer;
            SpecialOfferManager.SO.SendSmallBubbleToOverayBoard(gp.Owner.PT, gp.ColorIndex);
        }

        if (!isByMatch)
            BMSoundHelper.Play("block_crash", false);

        if (JMFUtils.GM.CurrentLevel.iscaveBossGame) {
            int colorIndex = gp.ColorIndex;
            // The color index is cast straight to the attack block type, except that index 6 maps
            // to SKYBLUE.
            YETI_ATTACK_BLOCK_TYPE blockIndex = (YETI_ATTACK_BLOCK_TYPE)colorIndex;
            if (colorIndex == 6)
                blockIndex = YETI_ATTACK_BLOCK_TYPE.SKYBLUE;

            int index = (int)blockIndex;
            // An attack ball is only sent when this block type is enabled for the level and a Yeti
            // is present.
            if (JMFUtils.GM.CurrentLevel.bossAttackBlocks[index] && Yeti.Current != null) {
                YetiAttackBall block = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", JMFUtils.GM.transform);
                block.SetSprite(PIECES.NORMAL, PANELS.NONE, colorIndex);
                block.transform.position = gp.Owner.Position;
                block.Play(gp.GO.transform.localScale);
            }
        }

        int score = 0;

        // Only destruction not caused by a match adds destroyScore here.
        if (!isByMatch)
            score += destroyScore;
        // Shaded durability is decremented only while it is zero or above, so it can reach -1.
        if (gp.Owner.ShadedDurability >=0)
            gp.Owner.ShadedDurability--;

        // count collected fruits
        if (DataContainer<Root>.Data.gameData.record.CollectedFruitsCount + 1 <= int.MaxValue) {
            ++(DataContainer<Root>.Data.gameData.record.CollectedFruitsCount);
        }

        return score;
    }
}
