/*
 * Treasure piece of type SINKER_1 whose spawning is capped by the level's sinker1 target.
 */
using PriveLio.Diagnostics;
using System;
using JMF;
using Data;
using UnityEngine;
using DG.Tweening;

public class IcePopPiece : TreasurePiece {

    public IcePopPiece () : base () {
    }

    public override SINKER_TYPE Type {
        get {
            return SINKER_TYPE.SINKER_1;
        }
    }

    //보물상자가 보물을 스폰할수 있는지 여부를 판단
    public override bool CanSpawn () {
        // For example, with a target of 3, 2 collected and 1 on the board, 3 < 3 fails.
        return GM.IcePopCollectCount + Block.TotalCount_Sinker1 < JMFUtils.GM.CurrentLevel.sinker1;
    }

}
