using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using BMCommon;
using DG.Tweening;

public class PenguinSpawnPump : GamePump
{
    int spawnCount = 0;
    bool spawned = false;

    public PenguinSpawnPump ()
	{
	}

    public override PUMP_STATE State { get { return PUMP_STATE.PENGUIN_SPAWN; } }

    public override GamePump Next()
    {
        if (spawnCount > 0)
            return this;

        if(spawned)
        {
            spawned = false;
            return GM.yetiPump;
        }

        if (!GM.IsAllBoardStable)
            return this;

		// climberSpawn holds x,y pairs, so an odd length would read past the end.
		if (GM.CurrentLevel.climberSpawn == null)
			return GM.yetiPump;
        
		int spawnableCount = GetSpawnableCountOfPenguin();

		// 스폰 가능한 개수가 0이하 라면 넘어간다.
		if (spawnableCount <= 0)
			return GM.yetiPump;

		List<Board> boardList = new List<Board>();

        // SpawnList를 보드로 변경
		for (int i = 0; i < GM.CurrentLevel.climberSpawn.Length; i += 2)
        {
			Point p = new Point(GM.CurrentLevel.climberSpawn[i], GM.CurrentLevel.climberSpawn[i + 1]);
            boardList.Add(GM[p]);
        }

        // 스폰 가능한 보드가 없다면 넘어간다.
        if (boardList.Count <= 0)
            return GM.yetiPump;

        // 보드 리스트에서 돌면서 스폰 시도
        while (boardList.Count > 0)
        {
            // 스폰 리스트에서 랜덤하게 하나를 빼낸다.
            int index = BMTool.Rand(0, boardList.Count);
            Board bd = boardList[index];
            boardList.RemoveAt(index);
            // 펭귄을 탑재할 수 있는 패널인지 확인
            if(!(bd.PND is BasicPanel || bd.PND is ConveyorPanel ))
                continue;
            
            // 펭귄을 추가하려는 보드가 펭귄을 가지고 있는지 확인
            if(bd.IsFilled && bd.PD is PenguinPiece)
                continue;
            // 탑재할 수 없는 위치인지 판단
            if(!bd.IsFilled || !(bd.IsStable))
                continue;
            
            // 생성한다.
            bd.State = Board.STATE.SWAP;
            bd.ResetPiece(GM.GetPieceType<PenguinPiece>(), GM.GetPieceType<PenguinPiece>().GetColorIndex());
            spawnCount ++;
            ShowPenguinSpawnEffect(bd, delegate(Board _bd)
            {
                spawnCount --;
                _bd.State = Board.STATE.STABLE;
                _bd.IsNeedMatchCheck = true;
            });
            BMSoundHelper.Play("mouse_jump", false);
            break; 
        }
        
        if (spawnCount > 0)
		{
            spawned = true;
            return this;
        }
        return GM.yetiPump;
    }

    public override void ResetPump()
    {
        spawnCount = 0;
        spawned = false;
    }

	void ShowPenguinSpawnEffect(Board bd, System.Action<Board> onComplete)
	{
		Vector3 originalScale = bd.Piece.GO.transform.localScale;
		bd.Piece.GO.transform.localScale = Vector3.zero;

		bd.Piece.GO.transform.DOScale (originalScale, 0.5f).SetEase (Ease.OutElastic).OnComplete (delegate() 
		{
			if (onComplete != null)
				onComplete (bd);
		});
	}

	#region Penguin Spawn
    // 스폰할 수 있는 펭귄 개수를 리턴
    private int GetSpawnableCountOfPenguin()
    {
		// Spawn chance as a percent: an interval of 30 spawns when a roll of 0..99 is under 30.
		if (GM.CurrentLevel.climberspawnInterval <= BMTool.Rand(0, 100))
			return 0;

		int _spawnableCount = Mathf.Max(0, GM.CurrentLevel.climberMaxOnScreen - Block.TotalCount_Climber);

        // 필요 펭귄 개수가 정해져 있다면 이 수치를 반영해서 생성한다.
        if (GM.CurrentLevel.isClearClimberGame)
		{
            // 임무 수행에 필요한 마리수 = 목표 펭귄 개수 - (화면에 있는 펭귄 개수 + 현재까지 매치 성공한 펭귄 개수)
            int remainingCount = Mathf.Max(0, GM.CurrentLevel.climberTargetCount - (Block.TotalCount_Climber + GM.PenguinMatchCount));
			
            // 최대 화면 펭귄 마리수 - 화면에 있는 펭귄 개수 == 생성가능한 펭귄 개수
            _spawnableCount = Mathf.Min(_spawnableCount, remainingCount);
        }

        return _spawnableCount;
    }
	#endregion
}
