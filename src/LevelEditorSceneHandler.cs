/*
 * Sets up the in-game level editor board: on entering, it takes the Level passed as the scene
 * parameter and builds a 9 by 9 grid of LECell objects from cellMold. The cell list is static, so
 * cells made on an earlier entry are kept and only missing ones are created.
 * ShowSpecialOfferTargetCells is static too and marks special-offer target cells on that shared
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using PriveLio.Localization;
using PriveLio.Diagnostics;
using PriveLio;
using Data;

/* 인게임내 개발 레벨 에디터 연출을 총괄 하는 클래스 */
public class LevelEditorSceneHandler : SingletonMonoBehaviour<LevelEditorSceneHandler>, IGameScene, IHandlerBase {
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;

	#region 상수
	private const float CELL_GAP_DISTANCE = 66.6f;
	#endregion

	private Data.Level level;

	private int levelIdx;
	/// <summary>
	/// Setting the index also copies it into conditions.levelIndex and logs it.
	/// </summary>
	private int LevelIdx { get { return levelIdx; } set { levelIdx = value; conditions.levelIndex = levelIdx; Debug.Log("LevelIdx : " + value); } }

	public Transform cellContainer;
	public LECell cellMold;

	public Toggle[] defaultSpawnToggles;
	public Toggle[] chameleonSpawnToggles;
	public Toggle[] yetiballSpawnToggles;

	public LEItem[] pieces;
	public LEItem[] panels;

    public LEItem shade;
    public LEItem etc;
    public LEItem spreader;
    public LEItem[] portal;

	private List<LEItem> tools = new List<LEItem>();

	public EditLevelConditions conditions;
    public EditWinningConditions winningConditions;

	public Text levelInfoLabel;
	public Text modifedLabel;

	//아이템 선물 타겟 위치 표시 사용
	public static bool isShowSelectedCellMap = false; //이펙트용 눈표시 보여지는가?
	private static List<LECell> cells = new List<LECell>();//에디터에서 저장 셀에서 데이터 생성
	public List<Point> _specialOfferPositionList;

	readonly Point boardSize = new Point (9, 9);

	private bool needContinuousKey;
	private float inputHoldSec;
	private const float KEYBOARD_INPUT_DELAY = 0.4f;

	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
		level = (Data.Level)param;
		// Starts at cells.Count, so nothing is added once 81 cells exist. Index i fills column i %
		// 9 and row i / 9. For example, 10 gives (1,1), placed at (1 - 4) * 66.6 = -199.8 on both
		// axes, so cell (4,4) sits at the container's origin.
		for (int i = cells.Count; i < boardSize.x * boardSize.y; i++) {
			LECell cell = Instantiate(cellMold, cellContainer);
			cell.PT = new Point(i % boardSize.x, i / boardSize.x);
			cell.transform.localPosition = new Vector3((cell.PT.x - boardSize.x / 2) * CELL_GAP_DISTANCE, (cell.PT.y - boardSize.y / 2) * CELL_GAP_DISTANCE, 0);
			cells.Add(cell);
		}
	}

	public void OnLeaveScene()
	{
	}
    
	#region 연출에 필요한 함수
	public static void ShowSpecialOfferTargetCells(bool _isShow, List<int> _list){ //게임연출겸 &에디터에서 데이터 생성 검섹
		
		isShowSelectedCellMap = _isShow;

		List<Point> tempList = new List<Point>();
		
		// Reads the first 18 entries as 9 (x, y) pairs, so _list needs at least 18 values; a list
		// starting 3, 5 marks cell (3,5).
		for (int i=0; i<9*2; i+=2) {
			tempList.Add(new Point(_list[i+0] ,_list[i+1]));
		}

		foreach(var cell in cells){
			//선물 타겟에 해당되나?
			cell.isSelectedForSpecialOfferPosition = tempList.Contains(cell.PT) ? true : false;
		}
	}

#endregion


}
