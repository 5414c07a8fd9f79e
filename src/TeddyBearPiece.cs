/// <summary>
/// Spawns only while collected plus on-board SINKER_3 pieces stay below the level's sinker3 target.
/// </summary>
public class TeddyBearPiece : TreasurePiece
{
    public override SINKER_TYPE Type => SINKER_TYPE.SINKER_3;
    public override bool CanSpawn()
    {
        return GM.TeddyBearCollectCount + Block.TotalCount_Sinker3 < JMFUtils.GM.CurrentLevel.sinker3;
    }
}
