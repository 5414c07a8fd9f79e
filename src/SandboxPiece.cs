/*
 * Sinker-5 treasure piece that can spawn only while collected plus on-board count stays below the
 * level's sinker5 quota.
 */
using UnityEngine;
using BM;
using JMF;

public class SandboxPiece : TreasurePiece
{
    public override SINKER_TYPE Type { get { return SINKER_TYPE.SINKER_5; } }
    public override bool CanSpawn()
    {
        return  GM.SandboxCollectCount + Block.TotalCount_Sinker5 < JMFUtils.GM.CurrentLevel.sinker5;
    }
}
