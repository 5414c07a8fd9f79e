/*
 * Spawns only while collected plus on-board SINKER_6 pieces stay below the level's sinker6 target.
 */
using UnityEngine;

public class ToyCarPiece : TreasurePiece
{
    public override SINKER_TYPE Type => SINKER_TYPE.SINKER_6;
    public override bool CanSpawn()
    {
        return GM.ToyCarCollectCount + Block.TotalCount_Sinker6 < JMFUtils.GM.CurrentLevel.sinker6;
    }
}
