/*
 * Spawns only while collected plus on-board SINKER_4 pieces stay below the level's sinker4 target.
 */
using UnityEngine;

public class TubePiece : TreasurePiece
{
    public override SINKER_TYPE Type => SINKER_TYPE.SINKER_4;
    public override bool CanSpawn()
    {
        return GM.TubeCollectCount + Block.TotalCount_Sinker4 < JMFUtils.GM.CurrentLevel.sinker4;
    }
}
