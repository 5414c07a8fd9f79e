/*
 * Treasure piece of type SINKER_2 whose spawning is capped by the level's sinker2 target.
 */
using PriveLio.Diagnostics;
using System;
using JMF;
using Data;
using UnityEngine;
using DG.Tweening;

public class IcecreamConePiece : TreasurePiece {

    public IcecreamConePiece () : base () {
    }

    public override SINKER_TYPE Type {
        get {
            return SINKER_TYPE.SINKER_2;
        }
    }

    //보물상자가 보물을 스폰할수 있는지 여부를 판단
    public override bool CanSpawn () {
        // For example, with a target of 4, 1 collected and 2 on the board, 3 < 4 holds, so
        // spawning is allowed.
        return GM.IcecreamConeCollectCount + Block.TotalCount_Sinker2 < JMFUtils.GM.CurrentLevel.sinker2;
    }
}
