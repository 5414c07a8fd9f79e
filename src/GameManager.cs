/*
 * Runs a 9×9 match-three board in Unity. Awake builds all 81 Board cells and registers the piece
 * and panel definition components, and Reset(level) lays out pieces, panels, portals, blockers and
 * fairies before re-coloring cells until no starting match remains. After StartGame, the CoPump
 * coroutine advances the current pump once per frame while the state is PLAY or BONUS. Player
 * drags go through DragFromHere to Switch or Merge, which tween pieces with DOTween and flag the
 * cells for a match check. Score, moves, time and per-goal counters live here and are announced
 * through JMFRelay, and the bonus, shuffle and fail paths all finish through EndGame; the expected
 * call order is Awake, Reset, StartGame, with ContinueGame only after OVER.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PriveLio;
using PriveLio.Diagnostics;

public class GameManager : MonoBehaviour 
{
	#region Define
	public int matchScore = 60;
	public int fairyScore = 10000;
	/// <summary>
	/// Points awarded by ConvertNormalToSpecial for each piece it converts during bonus time.
	/// </summary>
	public int bonusScore = 3000;
	public int timesPerBonus = 1;
	/// <summary>
	/// Moves consumed per bonus-time step in CoBonusTime; with 20 allowed, 17 used and a value of
	/// 1, bonus time runs three steps.
	/// </summary>
	public int movesPerBonus = 1;
	public int goldScore = 1000;
	/// <summary>
	/// Duration in seconds of each half of a swap or merge tween; a failed Switch takes twice this,
	/// going out and back.
	/// </summary>
	public float switchSpeed = 0.2f;
	public float suggestionTimer = 5.0f;

	public float gravity = 150;
	public float startVelocity = 10;
	public float maxVelocity = 30;
	public float delayBeforeMatch = 0.1f;

	public float bonusSpecialChangeTime = 0.4f;
	public float bonusSpecialCrashTime = 0.3f;
	public float bonusDropVelocity = 20;

	public float bounceDuration = 0.1f;
	[Range(0, 1f)] public float sloshingRatio = 0.1f;
	[Range(0, 1f)] public float bounceRatio = 0.05f;
	[Range(0, 100)] public List<int> probability = new List<int> { 100, 100, 100, 100, 100, 100, 0 };

	/// <summary>
	/// Per-color counters indexed like CurrentLevel.numToGet; IsCollectedAllJewel reads them by the
	/// same index, so numToGet may hold at most 7 entries. Reset zeroes the contents; the array
	/// reference itself is readonly.
	/// </summary>
	public readonly int[] blockMatchCounts = new int[7];
	/// <summary>
	/// Counterpart of blockMatchCounts for CurrentLevel.specialPieces, read by
	/// IsCollectedAllSpecialJewel and zeroed by Reset.
	/// </summary>
	public readonly int[] specialMatchCounts = new int[14];
	/// <summary>
	/// Cells are stored row-major, so cell (x, y) lives at boards[y * WIDTH + x]; for example, (3,
	/// 2) is index 21.
	/// </summary>
	public const int WIDTH = 9;
	public const int HEIGHT = 9;

	/// <summary>
	/// Raised by the ReadiedFrog setter on every assignment, with true while a frog is readied.
	/// </summary>
	public static Action<bool> OnEnableFrogJump;
	/// <summary>
	/// Raised when a SwapPiece tween finishes and the two pieces have traded cells.
	/// </summary>
	public static Action OnSwitchPiece;
	#endregion

	#region Field

	#region serialized
	public DashBound bound;
	public DashBound boundShadow;
	public PlayOverlayHandler playOverlayHandler;

	public GameObject pieceManager;
	public GameObject panelManager;
	public GameObject pieceDefField;
	public GameObject panelDefField;
	public bool useJellyBounce = false;
	#endregion

	/// <summary>
	/// Created once in Awake, 81 entries in index order y * WIDTH + x, and reused across levels;
	/// Reset only resets their contents.
	/// </summary>
	private List<Board> boards = new List<Board>();

	/// <summary>
	/// Colors allowed in the current level, produced by GetColorIndices; its count drives Difficult
	/// and ColorCount.
	/// </summary>
	private List<int> colorIndices = new List<int>();
	/// <summary>
	/// Pooled marker objects placed under sinker goal cells; ClearTreasureGoal returns them to the
	/// pool.
	/// </summary>
	private List<GameObject> triangles = new List<GameObject>();
	/// <summary>
	/// Maps each OUT portal to the IN portal with the same PortalIndex; built by UpdatePortals and
	/// searched in both directions by GetPortalOfTheOtherSide.
	/// </summary>
	private Dictionary<Board, Board> portalDict = new Dictionary<Board, Board>();
	/// <summary>
	/// Holds panel and piece definitions together, keyed by short class name, so two definitions
	/// with the same name would make InitTypeDictionary throw on Add.
	/// </summary>
	private Dictionary<string, MonoBehaviour> typeDict = new Dictionary<string, MonoBehaviour>();
	/// <summary>
	/// Editor-only debug color per cell, kept by OnChangeBoardState and drawn by OnDrawGizmos.
	/// </summary>
	private Dictionary<Board, Color> gizmoDict = new Dictionary<Board, Color>();
	/// <summary>
	/// Cells picked for the swap item, kept in step with colorSwitcherEffects so that the same
	/// index refers to the same selection.
	/// </summary>
	private List<Point> colorSwitcher = new List<Point>();
	private List<BMRecycler> colorSwitcherEffects = new List<BMRecycler>();

	/// <summary>
	/// Guards CoPump so only one pump loop runs at a time. StopAllCoroutines skips the loop's own
	/// reset, which is why ContinueGame clears this before restarting.
	/// </summary>
	private bool enabledPump = false;
	private bool isJumpingFrog = false;

	private Tween suggestTween;
	private GameObject suggestedPiece;
	private Vector3 pieceOriginalSize, pieceOriginalSizeFixed;

	public IdlePump idlePump = new IdlePump();
	public WaitStablePump waitStablePump = new WaitStablePump();
	public ShufflePump shufflePump = new ShufflePump();
	public DropPump dropPump = new DropPump();
	public MatchPump matchPump = new MatchPump();
	public CakePump cakePump = new CakePump();
	public TimebombPump timebombPump = new TimebombPump();
	public SnowmanPump snowmanPump = new SnowmanPump();
	public ConveyorPump conveyorPump = new ConveyorPump();
	public ChameleonPump chameleonPump = new ChameleonPump();
	public PenguinJumpPump penguinJumpPump = new PenguinJumpPump();
	public PenguinSpawnPump penguinSpawnPump = new PenguinSpawnPump();
	public YetiPump yetiPump = new YetiPump();
	public WellPump wellPump = new WellPump();
	public ClearPump clearPump = new ClearPump();
	public FailPump failPump = new FailPump();
	public SpecialOfferPump specialOfferpump = new SpecialOfferPump();

	/// <summary>
	/// The pump currently driving the board; CoPump replaces it each frame with whatever Next()
	/// returns.
	/// </summary>
	GamePump pump = null;
	bool playMoved = false;

	long score = 0;
	int moves = 0;
	bool canMove = false;
	JMF_GAMESTATE state = JMF_GAMESTATE.PENDING;
	bool isStable = false;
	int cavebossHealth = 0;
	Board readiedFrog = null;

	/// <summary>
	/// A shuffled bag of color indices in which each color appears as many times as its probability
	/// weight; GetRandomColorIndex walks it cyclically using regenColorIndex.
	/// </summary>
	int[] regenColors = null;
	int regenColorIndex = 0;
	int regenTotalCount = 0;
	#endregion

	#region Property
	private GamePump Pump { get { return pump; } set { pump = value; } }
	public bool PlayMoved { get { return playMoved; } set { playMoved = value; } }
	public int ComboCount { get; set; }
	public int Seed { get; private set; }
	public bool ExplodedBomb { get; set; }
	public int CountinueCount { get; set; }
	public bool EscapedPenguin { get; set; }
	public int PenguinMatchCount { get; set; }
	public float PlayTime { get; private set; }
	public int ExtraMoves { get; private set; }
	public float ExtraTimes { get; private set; }
	public FAIL_REASON FailReason { get; private set; }
	public int IcePopCollectCount { get; private set; }
	public Data.Level CurrentLevel { get; private set; }
	public int IcecreamConeCollectCount { get; private set; }
	public int TeddyBearCollectCount { get; private set; }
	public int TubeCollectCount { get; private set; }

	public PieceDefinition[] PieceTypes { get; private set; }
	public PanelDefinition[] PanelTypes { get; private set; }
	public GAMEOVER_REASON GameoverReason { get; private set; }

	#region trivial
	public int ColorCount { get { return colorIndices.Count; } }
	public IEnumerable<Board> Boards { get { return boards; } }
	/// <summary>
	/// Cell spacing in world units, taken from the camera aspect: above 0.66 it is 1.25, otherwise
	/// 1.455 (a 9:16 portrait screen, at about 0.56, gets 1.455). Awake uses it to place the cells,
	/// so a later aspect change does not move them.
	/// </summary>
	public float Size { get { return Camera.main.aspect > 0.66f ? 1.25f : 1.455f; } }
	public float GivenTime { get { return CurrentLevel.givenTime + ExtraTimes; } }
	public int AllowedMoves { get { return (CurrentLevel.allowedMoves + ExtraMoves); } }
	public System.Collections.ObjectModel.ReadOnlyCollection<int> ColorIndices { get { return colorIndices.AsReadOnly(); } }
	/// <summary>
	/// Sums the six sinker counters that IncreaseTreasure advances; IsClearedLevel compares the
	/// total with TotalRequireTreasureCount.
	/// </summary>
	public int TreasuresCollectCount { 
		get { 
			return IcePopCollectCount + IcecreamConeCollectCount + TeddyBearCollectCount + TubeCollectCount + SandboxCollectCount + ToyCarCollectCount; 
		} 
	}		
	public int TotalRequireTreasureCount { get { return CurrentLevel.sinker1 + CurrentLevel.sinker2 + CurrentLevel.sinker3 + CurrentLevel.sinker4 + CurrentLevel.sinker5 + CurrentLevel.sinker6; } }
	public int SpiralSnowCollectCount { get; private set; }
	public int BlueberryPuddingCollectCount { get; private set; }
	public int ColorBlockCollectCount { get; private set; }
	public int StarFruitTreeCollectCount { get; private set; }
	public int RaspberryMacaroonCollectCount { get; private set; }
	public int SandboxCollectCount { get; private set; }
	public int ToyCarCollectCount { get; private set; }
	public int GoldCollectCount { get; private set; }
	public int ShadedCount { // count of layer1 blocks to be cleared in underlay game
		get { int count = 0; for (int i = 0; i < boards.Count; i++) { if (this[i].ShadedDurability > -1) { count++; } } return count; }
	}

	public int FairyRescueCount { get; private set; }

	/// <summary>
	/// Goals of zero or less are skipped; any color still short fails the check. For example,
	/// numToGet[2] = 10 with 7 matched leaves 3, giving false. An empty goal array yields true.
	/// </summary>
	public bool IsCollectedAllJewel {
		get {
			Debugger.Assert(CurrentLevel != null, "GameManager.IsCollectedAllJewel : Level is null.");
			bool isCollectedAllJewel = true;
			for (int i = 0; i < CurrentLevel.numToGet.Length; i++)
			{
				if (CurrentLevel.numToGet[i] <= 0)
					continue;
				int count = CurrentLevel.numToGet[i] - blockMatchCounts[i];
				if (count > 0)
				{
					isCollectedAllJewel = false;
					break;
				}
			}
			return isCollectedAllJewel;
		}
	}

	/// <summary>
	/// Same rule as IsCollectedAllJewel, applied to CurrentLevel.specialPieces against
	/// specialMatchCounts.
	/// </summary>
	public bool IsCollectedAllSpecialJewel
	{
		get
		{
			Debugger.Assert(CurrentLevel != null, "GameManager.IsCollectedAllSpecialJewel : Level is null.");
			bool isCollectedAllSpecialJewel = true;
			for (int i = 0; i < CurrentLevel.specialPieces.Length; i++)
			{
				if (CurrentLevel.specialPieces[i] <= 0)
					continue;
				int count = CurrentLevel.specialPieces[i] - specialMatchCounts[i];
				if (count > 0)
				{
					isCollectedAllSpecialJewel = false;
					break;
				}
			}
			return isCollectedAllSpecialJewel;
		}
	}

	/// <summary>
	/// Stricter than IsAllBoardStable: every cell must also have no pending match or drop check.
	/// The bonus coroutines poll this to wait for cascades to end.
	/// </summary>
	public bool IsFinishDropAndMatch {
		get {
			for (int i = 0; i < boards.Count; i++) {
				if (this[i].State != Board.STATE.STABLE) {
					return false;
				}
				if (this[i].IsNeedMatchCheck) {
					return false;
				}
				if (this[i].IsNeedDropCheck) {
					return false;
				}
			}
			return true;
		}
	}

	public bool IsAllBoardStable {
		get {
			for (int i = 0; i < boards.Count; i++) {
				if (this[i].State != Board.STATE.STABLE) {
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Maps the number of level colors to a difficulty: 6 gives HARD, 5 gives NORMAL, and any other
	/// count gives EASY.
	/// </summary>
	public JMF_DIFFICULT Difficult { get {
			if (colorIndices.Count == 6) {
				return JMF_DIFFICULT.HARD;
			} else if (colorIndices.Count == 5) {
				return JMF_DIFFICULT.NORMAL;
			} else {
				return JMF_DIFFICULT.EASY;
			}
		}
	}
	#endregion

	#region syntactic
	public long Score
	{
		get { return score; }
		// Fires the change event only when the value differs, so Reset's Score = 0 announces only
		// if the previous level scored.
		private set
		{
			if (score == value)
				return;
			score = value;
			JMFRelay.FireOnChangeScore(score);
		}
	}

	public int Moves
	{
		get { return moves; }
		// Reads CurrentLevel, so it must not be assigned before Reset has stored the level.
		// Remaining moves are announced only in move-limited games.
		private set
		{
			if (moves == value)
				return;
			moves = value;
			if (!CurrentLevel.isTimerGame)
			{
				JMFRelay.FireOnChangeRemainMove(AllowedMoves - moves);
			}
		}
	}

    /// <summary>
    /// True only when the game is in PLAY, every cell is stable and the stored flag is set.
    /// </summary>
    public bool CanMove {
        get
        {
            if (State != JMF_GAMESTATE.PLAY)
                return false;
            if (!IsAllBoardStable)
                return false;
            return canMove;
        }

        set
        {
            if (canMove == value)
                return;
            canMove = value;
            // Turning moves off also cancels any hint pulse, so a hint never keeps running while
            // input is blocked.
            if (!canMove)
                StopSuggestPiece();
        }
    }

	public JMF_GAMESTATE State {
		get { return state; }
		set { 
			if (state == value) {
				return; 
			}
			Debug.Log(string.Format("STATE CHANGED : {0} => {1}", state, value));
			state = value;
		}
	}

	public bool IsStable
	{
		get { return isStable; }
		set
		{
			if (isStable == value)
				return;
			isStable = value;
		}
	}

	public int YetiHealth {
		get { return cavebossHealth; }
		// The second event argument tells listeners whether health equals the level's starting
		// value; SetupBoard sets that value at each level start.
		set {
            if (cavebossHealth == value)
                return;
			cavebossHealth = value;

			if (cavebossHealth == CurrentLevel.cavebossHealth)
				JMFRelay.FireOnChangeYetiHealth (cavebossHealth, true);
			else
				JMFRelay.FireOnChangeYetiHealth (cavebossHealth, false);
		}
	}

	public Board ReadiedFrog { 
		get { 
			return readiedFrog; 
		} 
		// Assigns even when the value is unchanged, so the frog event fires on every set. A
		// readied frog blocks normal moves until it is cleared.
		set { 
			readiedFrog = value;
			if (readiedFrog == null)
				CanMove = true;
			else
				CanMove = false;
			if (OnEnableFrogJump != null)
				OnEnableFrogJump (readiedFrog != null);
		}
	}
	#endregion

	public Board this[Point pt] {
		get { return this[pt.X, pt.Y]; }
	}

	public Board this[int x, int y] {
		// Returns null for coordinates outside the 9×9 grid instead of throwing, which lets
		// neighbour walks stop at the edge.
		get { return (x >= 0 && x < WIDTH && y >= 0 && y < HEIGHT) ? boards[y * WIDTH + x] : null; }
	}

	public Board this[int index] {
		get { 
			Debugger.Assert (index >= 0 && index < boards.Count, "GameManager : Out of range of board index.");
			return boards[index]; 
		}
	}

	/// <summary>
	/// Counts cells whose panel is none of the six excluded types; spreader games are cleared when
	/// HoneyCount reaches this number.
	/// </summary>
	public int FillableHoneyCount {
		get {
			int fillableHoneyCount = 0;
			for (int i = 0; i < boards.Count; i++) {
				if (!(this [i].PND is EmptyPanel) &&
					!(this [i].PND is CreatorPanel) &&
					!(this [i].PND is WellPanel) &&
					!(this [i].PND is SnowmanPanel) &&
					!(this [i].PND is ConveyorPanel) &&
					!(this [i].PND is InvisibleObstructionPanel)) {
					fillableHoneyCount++;					
				}
			}
			return fillableHoneyCount;
		}
	}

	public int HoneyCount {
		get {
			int honeyCount = 0;
			for (int i = 0; i < boards.Count; i++) {
				if (boards [i].IsHoney) {
					honeyCount++;
				}
			}
			return honeyCount;
		}
	}
	#endregion

	#region Unity Event Hook

	/// <summary>
	/// Cell positions are centered: x - 4.5 + 0.5 is x - 4, so columns run from -4 to +4 times
	/// Size. Both definition setups must run before InitTypeDictionary, which reads PieceTypes and
	/// PanelTypes.
	/// </summary>
	void Awake ()
	{
		Debugger.Assert(bound != null);
		Debugger.Assert(boundShadow != null);

		JMFUtils.GM = this;

		SetPieceDefField ();
		SetPanelDefField ();

		InitTypeDictionary();

		for (int y = 0; y < HEIGHT; ++y) {
			for (int x = 0; x < WIDTH; ++x) {
				Vector3 position = new Vector3 (x - 4.5f + 0.5f, y - 4.5f + 0.5f, 0);
				Board bd = new Board (this, new Point (x, y), position * Size);
				boards.Add (bd);
				gizmoDict.Add(bd, Color.blue);
			}
		}

		// Neighbour links are set only after all 81 cells exist, so every lookup finds its target.
		foreach (Board bd in boards) {
			bd.UpdateNeighbours ();
		}
	}

	/// <summary>
	/// Definitions already present on the GameObject are used as they are. Otherwise they are added
	/// in a fixed order, and GetComponents returns them in that order, so the add order fixes the
	/// index that SetupBoard reads from level.pieces. Inserting or reordering lines changes how
	/// level data is read.
	/// </summary>
	void SetPieceDefField () {		
		PieceTypes = pieceDefField.GetComponents<PieceDefinition>();
		if (PieceTypes.Length > 0) {
			return;
		}

		pieceDefField.AddComponent<NormalPiece>();
		pieceDefField.AddComponent<HorizontalPiece>();
		pieceDefField.AddComponent<VerticalPiece>();
		pieceDefField.AddComponent<BombPiece>();
		pieceDefField.AddComponent<SpecialFive>();
		pieceDefField.AddComponent<XPiece>();
		pieceDefField.AddComponent<TwotwoPiece>();
		pieceDefField.AddComponent<CocoaMarshmallowPiece>();
		pieceDefField.AddComponent<IcePopPiece>();
		pieceDefField.AddComponent<IcecreamConePiece>();
		pieceDefField.AddComponent<TeddyBearPiece>();
		pieceDefField.AddComponent<TubePiece>();
		pieceDefField.AddComponent<SandboxPiece>();
		pieceDefField.AddComponent<ToyCarPiece>();
		pieceDefField.AddComponent<TimeBombPiece>();
		pieceDefField.AddComponent<DummyPiece>();
		pieceDefField.AddComponent<SpiralSnowPiece>();
		pieceDefField.AddComponent<BlueberryPuddingPiece>();
		pieceDefField.AddComponent<RaspberryMacaroonPiece>();

		pieceDefField.AddComponent<PenguinPiece>();
		pieceDefField.AddComponent<MysteryPiece>();
		pieceDefField.AddComponent<ChameleonPiece>();
		pieceDefField.AddComponent<YetiBallPiece>();
		//jollyfish
		pieceDefField.AddComponent<GhostPiece>();
		pieceDefField.AddComponent<FrogPiece>();
		pieceDefField.AddComponent<FairyPiece>();
		pieceDefField.AddComponent<JollyfishPiece>();
		pieceDefField.AddComponent<Jollyfish2Piece>();
		//sinker
		pieceDefField.AddComponent<ChocolateCaramelPiece>();
		//sugar cookie
		pieceDefField.AddComponent<SugarCookiePiece>();
		//showstopper
		pieceDefField.AddComponent<GlazedPiece>();
		//Boss4Piece
		pieceDefField.AddComponent<Boss4Piece>();
		//stone block
		pieceDefField.AddComponent<StonePiece_X>();
		//chest key
		pieceDefField.AddComponent<ChestKeyPiece>();
		pieceDefField.AddComponent<GoldPiece>();

		pieceDefField.AddComponent<RainbowXPiece> ();
		pieceDefField.AddComponent<RainbowBombPiece> ();

		PieceTypes = pieceDefField.GetComponents<PieceDefinition>();

		// Default values are applied only to freshly added definitions; pre-existing components
		// keep their serialized values.
		foreach (PieceDefinition pd in PieceTypes) {
			DefaultValueSetter.SetPieceValue (pd);
		}
	}

	/// <summary>
	/// Follows the same pattern as SetPieceDefField. The add order fixes the PanelTypes index used
	/// by level.panels and by the direct slot lookup in SetupBoard.
	/// </summary>
	public void SetPanelDefField () { 
		PanelTypes = panelDefField.GetComponents<PanelDefinition>();
		if (PanelTypes.Length > 0) {
			return;
		}

		panelDefField.AddComponent<BasicPanel>();
		panelDefField.AddComponent<EmptyPanel>();
		panelDefField.AddComponent<InvisibleObstructionPanel>();
		panelDefField.AddComponent<CreatorPanel>();
		panelDefField.AddComponent<CreatorPiecePanel>();
		panelDefField.AddComponent<FrostPanel>();
		panelDefField.AddComponent<SnowPanel>();
		panelDefField.AddComponent<SnowmanPanel>();
		panelDefField.AddComponent<LockedPanel>();
		panelDefField.AddComponent<CagePanel>();
		panelDefField.AddComponent<FactoryPanel>();
		panelDefField.AddComponent<CavePanel>();
		//add creator panels for new pieces from cookie kingdom
		panelDefField.AddComponent<CreatorBombPanel>();
		panelDefField.AddComponent<CreatorSpiralPanel>();
		panelDefField.AddComponent<CreatorIcecreamPanel>();
		panelDefField.AddComponent<CreatorSpiralBombPanel>();
		panelDefField.AddComponent<CreatorIcecreamBombPanel>();
		panelDefField.AddComponent<CreatorIcecreamSpiralPanel>();

		panelDefField.AddComponent<CakePanelA>();
		panelDefField.AddComponent<CakePanelB>();
		panelDefField.AddComponent<CakePanelC>();
		panelDefField.AddComponent<CakePanelD>();
		panelDefField.AddComponent<BurstCakePanelA>();
		panelDefField.AddComponent<BurstCakePanelB>();
		panelDefField.AddComponent<BurstCakePanelC>();
		panelDefField.AddComponent<BurstCakePanelD>();

		panelDefField.AddComponent<ColorBlockPanel>();
		panelDefField.AddComponent<ColorChangerPanel>();
		panelDefField.AddComponent<ColorPie5>();
		panelDefField.AddComponent<ColorPie6>();
		panelDefField.AddComponent<LavaCakePlatePanel>();
		panelDefField.AddComponent<SwitchPanel>();
		panelDefField.AddComponent<CreatorPieceGlassPanel>();
		panelDefField.AddComponent<PancakeFountainPlatePanel>();
		panelDefField.AddComponent<GlazerPanel>();
		panelDefField.AddComponent<JamJarPanel>();
		panelDefField.AddComponent<LockedChestPanel>();
		panelDefField.AddComponent<StarFruitTreePanel>();
		panelDefField.AddComponent<DirtPanel>();

		//boss map
		panelDefField.AddComponent<BossWitchPanel>();
		panelDefField.AddComponent<Boss1Panel>();
		panelDefField.AddComponent<Boss2Panel>();
		panelDefField.AddComponent<Boss3Panel>();
		panelDefField.AddComponent<Boss4Panel>();
		panelDefField.AddComponent<Boss5Panel>();
		panelDefField.AddComponent<Boss6Panel>();

		//chest key
		panelDefField.AddComponent<CreatorChestKeyPanel>();
		panelDefField.AddComponent<CreatorIcecreamChestKeyPanel>();
		panelDefField.AddComponent<CreatorSpiralChestKeyPanel>();
		panelDefField.AddComponent<CreatorBombChestKeyPanel>();

		panelDefField.AddComponent<CreatorMacaroonPanel>();
		panelDefField.AddComponent<CreatorMacaroonIcecreamPanel>();
		panelDefField.AddComponent<CreatorMacaroonBombPanel>();
		panelDefField.AddComponent<CreatorMacaroonChestKeyPanel>();
		panelDefField.AddComponent<WellPanel>();
		panelDefField.AddComponent<CookieCutterPanel>();

		panelDefField.AddComponent<PortalA>();
		panelDefField.AddComponent<PortalB>();

		panelDefField.AddComponent<FruitsPizzaPanelA>();
		panelDefField.AddComponent<FruitsPizzaPanelB>();
		panelDefField.AddComponent<FruitsPizzaPanelC>();
		panelDefField.AddComponent<FruitsPizzaPanelD>();

		panelDefField.AddComponent<ConveyorPanel>();

		panelDefField.AddComponent<BlockerPanel>();
		panelDefField.AddComponent<PayDirtPanel>();

		PanelTypes = panelDefField.GetComponents<PanelDefinition>();

		foreach (PanelDefinition pd in PanelTypes) {
			DefaultValueSetter.SetPanelValue (pd);
		}
	}

	void OnDrawGizmos ()
	{
		foreach (Board board in gizmoDict.Keys) {
			Gizmos.color = gizmoDict[board];
			Gizmos.DrawWireCube (board.Position, Vector3.one * (Size - 0.1f));
            // Cells waiting for a match check get an extra red sphere on top of their state color.
            if (board.IsNeedMatchCheck) {
                Gizmos.color = Color.red;
                Gizmos.DrawWireSphere(board.Position, (Size - 0.1f) * 0.5f);
            }
        }
	}

	void OnEnable ()
	{
		// Paired with OnDisable so that a disabled manager stops receiving clicks.
		JMFRelay.OnClickPanel += OnClickPanel;
		JMFRelay.OnClickPiece += OnClickPiece;
	}

	void OnDisable ()
	{
		JMFRelay.OnClickPanel -= OnClickPanel;
		JMFRelay.OnClickPiece -= OnClickPiece;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// A screenshot reset leaves running coroutines alone. CurrentLevel is stored before anything
	/// else because the Moves setter and GetColorIndices read it.
	/// </summary>
	public void Reset(Data.Level level, bool forScreenShot = false)
	{
		if (!forScreenShot) {
			StopAllCoroutines ();
		}

		CurrentLevel = level;
		// Must precede SetupBoard, which draws start colors from the bag built here.
		colorIndices = GetColorIndices();

		Score = 0;
		Moves = 0;
		ExtraMoves = 0;
		ExtraTimes = 0;
		PlayTime = 0;
		ComboCount = 1;
		CanMove = false;
		IsStable = false;
		Seed = BMCommon.BMTool.Seed;

		enabledPump = false;

		IcePopCollectCount = 0;
		IcecreamConeCollectCount = 0;
		TeddyBearCollectCount = 0;
		TubeCollectCount = 0;
		SpiralSnowCollectCount = 0;
		BlueberryPuddingCollectCount = 0;
		ColorBlockCollectCount = 0;
		StarFruitTreeCollectCount = 0;
		RaspberryMacaroonCollectCount = 0;
		SandboxCollectCount = 0;
		ToyCarCollectCount = 0;
		GoldCollectCount = 0;
		FairyRescueCount = 0;

		for (int i = 0; i < blockMatchCounts.Length; i++)
		{
			blockMatchCounts[i] = 0;
		}
	
		for (int i = 0; i < specialMatchCounts.Length; i++)
		{
			specialMatchCounts[i] = 0;
		}

		ExplodedBomb = false;
		EscapedPenguin = false;
		PenguinMatchCount = 0;

		// Pumps are reset after the board is built; the first pump is dropPump, and StartGame
		// requires the PENDING state set at the end.
		SetupBoard(CurrentLevel);

		idlePump.ResetPump();
		waitStablePump.ResetPump();
		shufflePump.ResetPump();
		dropPump.ResetPump();
		matchPump.ResetPump();
		cakePump.ResetPump();
		timebombPump.ResetPump();
		snowmanPump.ResetPump();
		conveyorPump.ResetPump();
		chameleonPump.ResetPump();
		penguinJumpPump.ResetPump();
		penguinSpawnPump.ResetPump();
		yetiPump.ResetPump ();
		wellPump.ResetPump();
		clearPump.ResetPump();
		failPump.ResetPump();
		specialOfferpump.ResetPump();

		JMFRelay.FireOnGameReady();
		Pump = dropPump;
		State = JMF_GAMESTATE.PENDING;
	}

	public void StartGame()
	{
		Debugger.Assert(State == JMF_GAMESTATE.PENDING, "GameManager.StartGame : State is not 'PENDING'.");
		StartCoroutine(CoPump());
		if (CurrentLevel.isTimerGame)
		{
			// Calls Timer once per second, starting one second after the game starts; EndGame
			// cancels it.
			InvokeRepeating("Timer", 1.0f, 1.0f);
		}
		JMFRelay.FireOnGameStart();
		State = JMF_GAMESTATE.PLAY;
		CanMove = true;
	}


	public void EndGame(GAMEOVER_REASON reason)
	{
		CanMove = false;
		// Also stops CoPump and any bonus or shuffle coroutine, so nothing advances after OVER.
		StopAllCoroutines ();
		CancelInvoke("Timer");
		GameoverReason = reason;
		State = JMF_GAMESTATE.OVER;
	}

	void EndGame(GAMEOVER_REASON reason, bool isWin, int grade)
	{
		EndGame(reason);
		// Score is passed as an int, so a score beyond int range would not survive the cast.
		JMFRelay.FireOnGameOver(isWin, grade, (int)Score);
	}

	/// <summary>
	/// Starts a new pump loop after an OVER. The bomb and penguin fail flags are cleared so
	/// IsFailLevel does not fire at once, and any start items equipped since are placed without a
	/// fixed-cell map.
	/// </summary>
	public void ContinueGame ()
	{
		Debugger.Assert(State == JMF_GAMESTATE.OVER, "GameManager.ContinueGame : State is not 'OVER'.");
		enabledPump = false;
		ExplodedBomb = false;
		EscapedPenguin = false;
		if (CurrentLevel.isTimerGame)
			InvokeRepeating ("Timer", 1.0f, 1.0f);
		AllocateStartItems ();
		Pump = dropPump;
		State = JMF_GAMESTATE.PLAY;
		CanMove = true;
		StartCoroutine (CoPump ());
	}

	public void Pause()
	{
		// Timer returns early while paused, and CoPump stops advancing pumps in this state.
		State = JMF_GAMESTATE.PAUSE;
		CanMove = false;
	}

	public void Resume()
	{
		State = JMF_GAMESTATE.PLAY;
		CanMove = true;
	}

	/// <summary>
	/// Only pt2 is range-checked; this[pt1] returns null outside the grid, so callers must pass a
	/// cell on the board. The move is refused unless the idle pump is running, moves remain, and
	/// both cells are filled, stable, switchable and not separated by a blocker.
	/// </summary>
	public void DragFromHere (Point pt1, Point pt2)
	{		
		if (Pump != idlePump) {
			return;
		}
		if (!CanMove) {
			return;
		}
		if (!CurrentLevel.isTimerGame && Moves >= AllowedMoves) {
			return;
		}

		if (pt2.X < 0 || pt2.X >= WIDTH) {
			return;
		}
		if (pt2.Y < 0 || pt2.Y >= HEIGHT) {
			return;
		}

		Board bdA = this[pt1];
		Board bdB = this[pt2];

		if (!bdA.IsFilled || !bdB.IsFilled) {
			return;
		}

		if (!bdA.IsStable || !bdB.IsStable) {
			return;
		}

		if (!bdA.Panel.IsSwitchable() || !bdB.Panel.IsSwitchable()) {
			return;
		}

		if (IsBlocker(bdA, bdB)) {
			return;
		}

		StopSuggestPiece();

		// bdA's definition is asked first. In the second branch the arguments are flipped so that
		// the combining piece's definition performs the power. In both cases the waitStablePump
		// takes over only after the merge tween completes, with its minimum wait set to what the
		// power returned.
		if (bdA.PD.IsCombinable(bdA.Piece, bdB.Piece)) {
			Merge(bdA, bdB,() =>
				{
					waitStablePump.MinWaitTime = bdA.PD.PerformCombinationPower(bdA, bdB, bdA.Piece, bdB.Piece);					
					pump = waitStablePump;
				});
		}
		else if (bdB.PD.IsCombinable(bdB.Piece, bdA.Piece)) {
			Merge(bdA, bdB, ()=>
				{
					waitStablePump.MinWaitTime = bdB.PD.PerformCombinationPower(bdA, bdB, bdB.Piece, bdA.Piece);					
					pump = waitStablePump;
				});
		}
		else {
			Switch(bdA, bdB);
		}
	}

	public T GetPanelType<T>() where T : PanelDefinition
	{
		Type type = typeof(T);
		// Lookup is by short class name through typeDict; a type missing from both definition
		// arrays trips the assert.
		Debugger.Assert(typeDict.ContainsKey(type.Name));
		return typeDict[type.Name] as T;
	}

	public T GetPieceType<T>() where T : PieceDefinition
	{
		Type type = typeof(T);
		Debugger.Assert(typeDict.ContainsKey(type.Name));
		return typeDict[type.Name] as T;
	}

	public void IncreaseScore (int num, Point pt, int colorIndex) {
		IncreaseScore (num, this [pt].LocalPosition, colorIndex);
	}

	/// <summary>
	/// The popup is pushed to z = -10 so it draws in front of the board; colorIndex picks the
	/// popup's color.
	/// </summary>
	public void IncreaseScore (int num, Vector3 pos, int colorIndex) {		
		Score += num;
		pos.z = -10f;

		BlockPoint mp = BMPool.GetItem<BlockPoint> ("BlockPoint", transform);
		mp.transform.localPosition = pos;
		mp.ShowPoint (colorIndex, num);
	}

	/// <summary>
	/// The callback's true result continues the random walk, so this collects every filled,
	/// matchable cell not excluded from shuffling, in random order.
	/// </summary>
	public List<int> GetSwappableBoardIndices ()
	{
		List<int> res = new List<int> ();
		BMCommon.BMTool.ExecuteForEachRandomIndex (0, boards.Count - 1, (index) =>
			{
				if (!this [index].IsFilled) {
					return true;
				}
				if (!this [index].PD.isMatchable) {
					return true;
				}
				if (this [index].PD.ignoreShuffle) {
					return true;
				}
				res.Add (index);
				return true;
			});
		return res;
	}

	/// <summary>
	/// Outside bonus time, colors come from the regenColors bag, wrapping to the start when it runs
	/// out, so draws follow the level's probability weights. Values equal to except are drawn past.
	/// SetupBoard passes 6, which the 0–5 bag never holds; bonus time draws uniformly from 0–5.
	/// </summary>
	public int GetRandomColorIndex (int except = -1) {
		if (regenColorIndex >= regenTotalCount) {
			regenColorIndex = 0;
		}

		int result = -1;
		do {
			if (State == JMF_GAMESTATE.BONUS) 
				result = BMCommon.BMTool.Rand (0, 6);
			else
				result = regenColors [regenColorIndex++];

			if (regenColorIndex >= regenTotalCount) {
				regenColorIndex = 0;
			}
		} while(result == except);
		return result;
	}

	int GetColorIndex ()
	{
		if (State == JMF_GAMESTATE.BONUS) {
			return BMCommon.BMTool.Rand (0, 6);
		}
		return colorIndices [BMCommon.BMTool.Rand (0, colorIndices.Count)];
	}

	/// <summary>
	/// Returns false from the callback to stop at the first filled, matchable cell in random order
	/// and return its color; returns 0 when no such cell exists.
	/// </summary>
	public int GetExistColorIndex ()
	{
		int colorIndex = 0;
		BMCommon.BMTool.ExecuteForEachRandomIndex (0, boards.Count - 1, (index) =>
			{
				if (!this [index].IsFilled) {
					return true;
				}
				if (!this [index].PD.isMatchable) {
					return true;
				}
				colorIndex = this [index].Piece.ColorIndex;
				return false;
			});
		return colorIndex;
	}

	/// <summary>
	/// OUT portals are keys, so their partner is a direct lookup; for an IN portal the keys are
	/// scanned for the entry whose value is this cell.
	/// </summary>
	public Board GetPortalOfTheOtherSide (Board bd)
	{
		Debugger.Assert (bd.IsPortal, "GameManager.GetPortalOfTheOtherSide : Board is not portal.");
		Debugger.Assert (portalDict.ContainsKey (bd) || portalDict.ContainsValue (bd), "GameManager.GetPortalOfTheOtherSide : Can not find pair portal.");

		if (portalDict.ContainsKey (bd)) {
			return portalDict [bd];
		}

		foreach (Board board in portalDict.Keys) {
			if (portalDict [board] == bd) {
				return board;
			}
		}

		return null;
	}

	/// <summary>
	/// Uses `is T`, so subclasses of T also match, unlike GetBoards, which requires the exact type.
	/// </summary>
	public List<GamePiece> GetPieces<T> ()
	{
		List<GamePiece> pds = new List<GamePiece> ();
		for (int i = 0; i < boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (this [i].PD is T ==false) {
				continue;
			}
			pds.Add (this [i].Piece);
		}
		return pds;
	}

	public bool DidGameOverByTimeBomb ()
	{
		List<GamePiece> timeBombPieces = GetPieces<TimeBombPiece> ();
		for (int i = 0; i < timeBombPieces.Count; i++) {
			Block block = timeBombPieces [i].GO.GetComponent<Block> ();
			if (block.MoveBombFallBackTime <= 0) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Static, so equipped items survive level reloads until AllocateStartItems consumes them.
	/// Index 0 is extra moves, 1 is the rainbow piece and 2 is the bomb.
	/// </summary>
	static bool[] startItems = new bool[3];

	public static void EquipItems (bool move, bool rainbow, bool bomb) {
		startItems [0] = move;
		startItems [1] = rainbow;
		startItems [2] = bomb;
	}

	public void AddExtraMoves (int addMoves) {
		BMSoundHelper.Play ("item_extramoves", false);
		ExtraMoves += addMoves;
		JMFRelay.FireOnChangeRemainMove (AllowedMoves - Moves);
	}

	public void AddExtraTimes (float addTimes) {
		ExtraTimes += addTimes;
		JMFRelay.FireOnChangeRemainTime (Mathf.Max (0, GivenTime - PlayTime));
	}

	/// <summary>
	/// Walks filled NormalPiece cells in random order, placing a SpecialFive first and then a bomb
	/// in the next cell, and stops once neither is pending. Cells already in fixedDict are skipped.
	/// Placed cells are added to fixedDict as false, so EliminateStartMatch may recolor them but
	/// keeps their piece type.
	/// </summary>
	public void AllocateStartItems (Dictionary<Board, bool> fixedDict = null) {
		BMCommon.BMTool.ExecuteForEachRandomIndex (0, boards.Count - 1, (int i) => {
			if (boards [i].IsFilled == false) {
				return true;
			}
			if (boards [i].PD is NormalPiece == false) {
				return true;
			}
			if (fixedDict != null && fixedDict.ContainsKey (boards [i])) {
				return true;
			}
			if (startItems [1]) {
				boards [i].ResetPiece (GetPieceType<SpecialFive> (), 0, -1, 0);
				if (fixedDict != null) {
					fixedDict.Add (boards [i], false);
				}
				startItems [1] = false;
				return true;
			}
			if (startItems [2]) {
				boards [i].ResetPiece (GetPieceType<BombPiece> (), boards [i].ColorIndex, -1, 0);
				if (fixedDict != null) {
					fixedDict.Add (boards [i], false);
				}
				startItems [2] = false;
				return true;
			}
			return false;
		});
		// An equipped move item adds five moves once, whether or not a piece slot was found.
		if (startItems [0]) {
			AddExtraMoves (5);
			startItems [0] = false;
		}
	}

	public void OnChangeBoardState (Board bd, Board.STATE bState) {
		switch (bState) {
		case Board.STATE.STABLE:
			gizmoDict [bd] = Color.blue;
			break;
		case Board.STATE.SWAP:
			gizmoDict [bd] = Color.yellow;
			break;
		case Board.STATE.DROP:
			gizmoDict [bd] = Color.green;
			break;
		case Board.STATE.WAIT_DESTROY:
			gizmoDict [bd] = Color.red;
			break;
		default:
			gizmoDict [bd] = Color.white;
			break;
		}
	}

	/// <summary>
	/// Only cells with at least one candidate partner are included; an empty result means no legal
	/// move exists, which CoShuffle treats as game over.
	/// </summary>
	public Dictionary<Board, List<Board>> GetSuggestablePieces () {
		Dictionary<Board, List<Board>> candidatesDict = new Dictionary<Board, List<Board>> ();
		foreach (Board bd in boards) {
			List<Board> candidates = GetCandidatesOfMatch (bd);
			if (candidates.Count > 0) {			
				candidatesDict.Add (bd, candidates);
			}
		}
		return candidatesDict;
	}

	/// <summary>
	/// Matches the exact runtime type, not subclasses. Piece types skip empty cells. A T that is
	/// neither a panel nor a piece definition yields an empty list.
	/// </summary>
	public List<Board> GetBoards<T> ()
	{
		List<Board> boards = new List<Board> ();
		for (int i = 0; i < this.boards.Count; i++) {
			if (typeof(PanelDefinition).IsAssignableFrom (typeof(T))) {
				if (this.boards [i].PND.GetType ().Equals (typeof(T)) == false) {
					continue;
				}
				boards.Add (this.boards [i]);
			} else if (typeof(PieceDefinition).IsAssignableFrom (typeof(T))) {
				if (this.boards [i].IsFilled == false) {
					continue;
				}
				if (this.boards [i].PD.GetType ().Equals (typeof(T)) == false) {
					continue;
				}
				boards.Add (this.boards [i]);
			}
		}
		return boards;
	}
	#endregion

	#region Internal Methods
	void InitTypeDictionary ()
	{
		for (int i = 0; i < PanelTypes.Length; i++) {
			typeDict.Add(PanelTypes[i].GetType().Name, PanelTypes[i]);		
		}
		for (int i = 0; i < PieceTypes.Length; i++) {
			typeDict.Add(PieceTypes[i].GetType().Name, PieceTypes[i]);		
		}
	}

	/// <summary>
	/// Scans rows from the top (y = 8) down and, within a row, left to right, so level array index
	/// 0 is the top-left cell and index 9 is (0, 7). Strength values in level data are stored one
	/// higher than used, hence the -1. fixedDict records start pieces: true means the color must be
	/// kept, false means it may be re-rolled.
	/// </summary>
	void SetupBoard (Data.Level level)
	{		
		int index = 0;
		List<Point> pts = new List<Point> ();
		Dictionary<Board, bool> fixedDict = new Dictionary<Board, bool> ();
		Block.ResetTotalCount();
		for (int y = HEIGHT - 1; y >= 0; y--) {
			for (int x = 0; x < WIDTH; x++) {
				Board bd = this[x, y];
				bd.ResetBoard ();

				PieceDefinition pd = PieceTypes [level.pieces [index]];
				PanelDefinition pnd = PanelTypes [level.panels [index]];
				object pi = pnd.ConvertToPanelInfo (level.panelInfos [index]);

				int ci = GetRandomColorIndex(6);
				bd.ShadedDurability = level.backlayers [index]; // to cleared underlay block
				bd.IsHoney = ((level.spreader != null) && (level.spreader [index] >= 0)) ? true : false;

				//JMF Cookie 보물상자
				if(pnd is DirtPanel && pd is GoldPiece)
				{					
					// A gold piece on a dirt panel swaps in the panel definition at slot 64
					// (PayDirtPanel), reading this cell's own panel info.
					pnd = PanelTypes [64];
					pi = pnd.ConvertToPanelInfo(level.panelInfos [index]);
				}

				// Portal panels are replaced by BasicPanel, and the portal itself becomes a
				// property of the cell.
				if (pnd is PortalA) {
					pnd = GetPanelType<BasicPanel> ();
					bd.SetupPortal (PORTAL_TYPE.IN, level.strengths [index] - 1);
				}

				if (pnd is PortalB) {
					pnd = GetPanelType<BasicPanel> ();
					bd.SetupPortal (PORTAL_TYPE.OUT, level.strengths [index] - 1);
				}

				// Explicit portal data, when present and positive, is applied after the
				// PortalA/PortalB handling.
				if ((level.portalTypes != null) &&
				    (level.portalTypes [index] > 0) &&
				    (level.portalIndices != null) &&
				    (level.portalIndices [index] > 0)) {
					bd.SetupPortal ((PORTAL_TYPE)level.portalTypes [index], level.portalIndices [index]);
				}
					
				// For color-block panels, a stored color of 0 means a random level color;
				// otherwise the stored value is one above the color index.
				if (pnd is ColorBlockPanel) {
					int color = level.colors [index];
					if (color == 0)
					{
						color = colorIndices [BMCommon.BMTool.Rand (0, colorIndices.Count)];
					}
					else
					{
						color -= 1;
					}
					bd.ResetPanel (pnd, level.strengths [index] - 1, pi, color);					
				} else if (pnd is BasicPanel && level.conveyorInfos [index] != string.Empty) {
					PanelDefinition conveyorPnd = GetPanelType<ConveyorPanel> ();
					pi = conveyorPnd.ConvertToPanelInfo (level.conveyorInfos [index]);
					bd.ResetPanel (conveyorPnd, level.strengths [index] - 1, pi, level.colors [index] - 1);				
				} else {			
					bd.ResetPanel (pnd, level.strengths [index] - 1, pi, level.colors [index] - 1);					
				}
				// Every cell except empty, creator and invisible-obstruction panels feeds the
				// drawn boundary outline.
				if (pnd.GetType ().Equals (typeof(EmptyPanel)) == false && pnd.GetType ().Equals (typeof(CreatorPanel)) == false && pnd.GetType ().Equals (typeof(InvisibleObstructionPanel)) == false) {
					pts.Add (new Point (x, y));
				}
				if(bd.Panel.IsFillable() == true)
				{
					bool isFixed = false;
					// A positive stored color pins this cell's piece to that color (stored + 1)
					// and marks it as fixed.
					if(level.colors[index] > 0)
					{
						ci = level.colors [index] - 1;
						isFixed = true;
					}
					bool start = true;
					if(level.startPieces != null)
					{
						start = level.startPieces[index];
					}
					// Cells excluded from the start set stay empty and are flagged so the drop
					// pump fills them.
					if(start)
					{
						if (pd is NormalPiece)							
						{
							bd.ResetPiece(GetPieceType<NormalPiece>(), ci, -1, 0);
							if(isFixed)
							{
								fixedDict.Add (bd, isFixed);	
							}
						}
						else 
						{
							int fallBackTime = level.defaultFallBackTime;
							if (pd is TimeBombPiece) {
								// The per-cell fall-back table is created on demand with 81
								// entries (WIDTH × HEIGHT). A zero entry falls back to the level
								// default.
								if (level.fallBackTime == null) {
									level.fallBackTime = new int[81];
								}
								Debug.Log ("TimeBombPiece ::: " + level.defaultFallBackTime + " / " + level.fallBackTime [index]);
								if (level.fallBackTime [index] == 0) {
									fallBackTime = level.defaultFallBackTime;
								} else {
									fallBackTime = level.fallBackTime [index];
								}
							}
							if (pd is TimeBombPiece) {
								bd.ResetPiece (pd, ci, -1, fallBackTime);
							} else if (pd.isMatchable) {
								bd.ResetPiece(pd, ci, -1, fallBackTime);							
							}
							else if (pd is BlueberryPuddingPiece) {
								bd.ResetPiece(pd, 0, level.pieceStrengths[index], 0);
							}
							else {
								bd.ResetPiece(pd, 0, -1, 0);
								isFixed = true;
							}
							bd.Piece.FallBackTime = fallBackTime;
							fixedDict.Add (bd, isFixed);
						}
					}
					else {
						bd.IsNeedDropCheck = true;
					}
				}

				// The first cell of a group in this same scan order becomes the group root; see
				// FindFairyGroupRoot.
				if (level.puzzleTypes != null && level.puzzleTypes [index] > -1) {
					Board groupRootBoard = FindFairyGroupRoot (level, level.puzzleGroupNumbers [index]);
					if (bd == groupRootBoard) {
						bd.SetupFairy ((FAIRY_TYPE)level.puzzleTypes [index], level.puzzleGroupNumbers [index], true);
					} else {
						bd.SetupFairy ((FAIRY_TYPE)level.puzzleTypes [index], level.puzzleGroupNumbers [index], false);
					}	
				}
					
				// A direction of -1 or missing data means no blocker, stored as 0.
				if (level.blockerDirections != null && level.blockerDirections [index] > -1) {
					bd.SetupBlocker (level.blockerDirections [index]);
				} else {
					bd.BlockerDirection = 0;
				}

				if (bd.PD is FrogPiece) {
					bd.Piece.GO.GetComponent<Frog> ().EnableEating = true;
				}

				index++;
			}
		}

		// Start items are placed before match elimination so that their colors take part in it.
		// Portals are paired only after every cell has its portal data.
		AllocateStartItems (fixedDict);
		UpdatePortals();
		//new boundary
		bound.blockScale = Size;
		bound.SetBlockPositions(pts.ToArray());

		if (CurrentLevel.isCollectSinkerGame) {
			UpdateTreasureGoal ();			
		} else {
			ClearTreasureGoal ();
		}

		YetiHealth = CurrentLevel.cavebossHealth;

        EliminateStartMatch(fixedDict);

		if (level.isSpecialItemOfferGame) {
			SpecialOfferManager.SO.Init ();
		}
	}

	/// <summary>
	/// Each pass re-rolls one cell. The loop gives up after 20,000 passes and logs an error,
	/// leaving any remaining starting match in place.
	/// </summary>
	void EliminateStartMatch (Dictionary<Board, bool> fixedDict) {
		int count = 0;

		while (count < 20000) {
			if (FindMatchAndReplace(fixedDict)) {
				count++;
			}
			else {				
				break;
			}
		}

		if (count > 19999) {
			Debug.LogError ("Failed to eliminate pre-start match.");
		}
	}

	/// <summary>
	/// Scans bottom row first and stops at the first cell it changes, so every pass re-tests the
	/// board from the beginning.
	/// </summary>
	bool FindMatchAndReplace (Dictionary<Board, bool> fixedDict) {
		bool changed = false;
		for (int y = 0; y < HEIGHT; y++) {
			for (int x = 0; x < WIDTH; x++) {
				if (ReplaceMatch (this [x, y], fixedDict)) {
					changed = true;
					break;
				}
			}
			if (changed) {
				break;
			}
		}
		return changed;
	}

	/// <summary>
	/// A run count above 1 means at least two same-colored neighbours in line, which makes a line
	/// of three. Fixed cells are left alone. Cells listed as not fixed keep their piece type and
	/// get a new color. Unlisted cells become NormalPiece with a different color. For example, with
	/// x = 2, 3, 4 all color 1, the cell at x = 2 sees two to its right and is re-rolled away from
	/// 1.
	/// </summary>
	bool ReplaceMatch (Board bd, Dictionary<Board, bool> fixedDict) {		
		if (!bd.IsMatchable) {
			return false;
		}

		List<Board> rowMatchableBoards = GetRowMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);
		if (rowMatchableBoards.Count > 1) {
			if (fixedDict.ContainsKey(bd)) {			
				if (!fixedDict[bd]) {			
					bd.ResetPiece (bd.PD, GetRandomColorIndex (bd.ColorIndex), -1, 0);
					return true;
				}
			} else {
				bd.ResetPiece (GetPieceType<NormalPiece> (), GetRandomColorIndex (bd.ColorIndex), -1, 0);
				return true;
			}
		}

		List<Board> colMatchableBoards = GetColMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);
		if (colMatchableBoards.Count > 1) {
			if (fixedDict.ContainsKey(bd)) {
				if (!fixedDict[bd]) {				
					bd.ResetPiece (bd.PD, GetRandomColorIndex (bd.ColorIndex), -1, 0);
					return true;
				}
			} else {
				bd.ResetPiece (GetPieceType<NormalPiece> (), GetRandomColorIndex (bd.ColorIndex), -1, 0);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Pairs each OUT portal with the first IN portal in index order that shares its PortalIndex;
	/// an OUT with no partner is left out of the map.
	/// </summary>
	void UpdatePortals ()
	{
		portalDict.Clear ();
		for (int i = 0; i < boards.Count; i++) {
			if (!this [i].IsPortal) {
				continue;
			}
			if (this [i].PortalType != PORTAL_TYPE.OUT) {
				continue;
			}
			for (int j = 0; j < boards.Count; j++) {
				if (!this [j].IsPortal) {
					continue;
				}
				if (this [j].PortalType != PORTAL_TYPE.IN) {
					continue;
				}
				if (this [j].PortalIndex != this [i].PortalIndex) {
					continue;
				}
				portalDict.Add (this [i], this [j]);
				break;
			}
		}
	}

	void UpdateTreasureGoal ()
	{
		ClearTreasureGoal ();
		// sinkerGoal is a flat list of x, y pairs; each marker sits 0.8 cell below its goal cell
		// and in front at z = -10.
		for (int i = 0; i < CurrentLevel.sinkerGoal.Length; i += 2) {
			Point pt = new Point (CurrentLevel.sinkerGoal [i], CurrentLevel.sinkerGoal [i + 1]);
			GameObject go = BMPool.GetItem("Triangle", transform);
			Vector3 pos = this [pt].LocalPosition;
			pos.y -= Size * 0.8f;
			pos.z = -10f;
			go.transform.localPosition = pos;
			triangles.Add (go);
		}
	}

	void ClearTreasureGoal ()
	{
		foreach (var tri in triangles) {
			BMPool.Abandon (tri);
		}
		triangles.Clear ();
	}

	/// <summary>
	/// The early exit keeps a second StartCoroutine from doubling the pump rate. The yield comes
	/// first, so the first Next() runs a frame after start. In PENDING, PAUSE and SHUFFLE the
	/// current pump is held, not advanced.
	/// </summary>
	IEnumerator CoPump ()
	{
		if (enabledPump) {
			yield break;
		}
		enabledPump = true;
		while(State != JMF_GAMESTATE.OVER) {
			yield return null;
			if (State == JMF_GAMESTATE.PLAY || State == JMF_GAMESTATE.BONUS) {
				Pump = Pump.Next ();
			}
		}
		enabledPump = false;		
	}

	/// <summary>
	/// requiredCount is the number still missing after this collection; for example, with sinker1 =
	/// 3, the second collection reports 1. The score popup uses color index 6.
	/// </summary>
	public void IncreaseTreasure(Board bd, SINKER_TYPE tt)
	{

		int requiredCount = 0;		
		if (tt == SINKER_TYPE.SINKER_1) {
			IcePopCollectCount++;
			requiredCount = CurrentLevel.sinker1 - IcePopCollectCount;
		} else if (tt == SINKER_TYPE.SINKER_2) {
			IcecreamConeCollectCount++; 
			requiredCount = CurrentLevel.sinker2 - IcecreamConeCollectCount;
		} else if (tt == SINKER_TYPE.SINKER_3) {
			TeddyBearCollectCount++;
			requiredCount = CurrentLevel.sinker3 - TeddyBearCollectCount;
		} else if (tt == SINKER_TYPE.SINKER_4) {
			TubeCollectCount++;
			requiredCount = CurrentLevel.sinker4 - TubeCollectCount;
		} else if (tt == SINKER_TYPE.SINKER_5) {
			SandboxCollectCount++;
			requiredCount = CurrentLevel.sinker5 - SandboxCollectCount;
		} else if (tt == SINKER_TYPE.SINKER_6) {
			ToyCarCollectCount++;
			requiredCount = CurrentLevel.sinker6 - ToyCarCollectCount;
		} else {
			Debugger.Assert (true, "TREASURE_TYPE is invalid");
		}

		JMFRelay.FireOnCollectTreasure (tt, requiredCount);

		IncreaseScore (bd.PD.destroyScore, bd.PT, 6);

		MissionCollectManager.ins.CollectSinker(bd , tt , requiredCount);
	}

	public void IncreaseSpiralSnow(GamePiece gp)
	{
		SpiralSnowCollectCount++;
		MissionCollectManager.ins.AnimateCollectBoosterEffectAbsorber1(gp); // collect booster effect absorber 1
	}

	public void IncreaseBlueberryPudding(GamePiece gp)
	{
		BlueberryPuddingCollectCount++;
		MissionCollectManager.ins.AnimateCollectBoosterEffectAbsorber2(gp); // collect booster effect absorber 2
	}

	public void IncreaseColorBlock(BoardPanel bp, GameObject go)
	{
		ColorBlockCollectCount++;
		MissionCollectManager.ins.AnimateColorMatchBlockerCollectMission(bp, go); // color match blocker collect mission 
	}

	public void IncreaseStarFruitTree(BoardPanel bp, GameObject go)
	{
		StarFruitTreeCollectCount++;
		MissionCollectManager.ins.AnimateStarFruitTreeCollectMission(bp, go); // star fruit tree collect mission 
	}

	public void IncreaseRaspberryMacaroon(GamePiece gp)
	{
		RaspberryMacaroonCollectCount++;
		MissionCollectManager.ins.AnimateCollectBoosterEffectAbsorber3(gp); // collect booster effect absorber 3
	}

	public void IncreaseGold(BoardPanel bp, GameObject go)
	{
		GoldCollectCount++;
		MissionCollectManager.ins.AnimateGoldCollectMission(bp, go);
	}

	public void IncreaseFairyRescue(BoardPanel bp, GameObject go)
	{
		FairyRescueCount++;
		MissionCollectManager.ins.AnimateFairyRescueMission(bp, go);
	}

	/// <summary>
	/// Every goal the level enables must be met, and goals it does not enable are ignored, so a
	/// level with no goal flags counts as cleared at once.
	/// </summary>
	public bool IsClearedLevel (Data.Level level)
	{
		if (level.isClearUnderLayerGame && ShadedCount != 0) { // clear layer 1 blocks
			return false;
		}

		if (level.isClearIncreaserGame && Panel.TotalCount_Increaser != 0) {
			return false;
		}

		if (level.isEffectAbsorberGame && SpiralSnowCollectCount < level.effectAbsorberTargetCount) {
			return false;
		}

		if (level.isClearCageGame && CagePanel.TotalCount != 0) {
			return false;
		}

        if (level.isClearFixedMultiBlocker && SnowPanel.TotalCount != 0)
        {
            return false;
        }

		if (level.isClearNormalBlockGame && IsCollectedAllJewel == false) {
			return false;
		}

		if (level.isCollectSinkerGame && TreasuresCollectCount < TotalRequireTreasureCount) {
			return false;
		}

		if (level.isCollectBoosterGame && IsCollectedAllSpecialJewel == false) {
			return false;
		}

		if (level.isClearClimberGame && PenguinMatchCount < level.climberTargetCount) {
			return false;
		}

		if (level.iscaveBossGame) {
			if (YetiHealth > 0) {
				return false;
			}
		}

		if (level.isClearBoosterEffectAbsorberGame && BlueberryPuddingPiece.TotalCount != 0) {
			return false;
		}

		if (level.isClearBigBlokcerGame && CakePanel.TotalCount > 0) {
			return false;
		}

		if (level.isClearColorMatchningBlockerGame && ColorBlockCollectCount < level.colorMatchBlockerTargetCount) {
			return false;
		}

		if (level.isClearBoosterAffectedBlockerGame && StarFruitTreeCollectCount < level.boosterAffectedBlockerTargetNumber) {
			return false;
		}

		if (level.isClearBoosterEffectAbsorber2Game && RaspberryMacaroonCollectCount < level.effectAbsorber3TargetNumber) {
			return false;
		}

		if (level.isClearBigBurstBlockerGame && FruitsPizzaPanel.TotalCount > 0) {
			return false;
		}

		if (level.isClearHiddenGame && GoldCollectCount < level.GoldCount) {
			return false;
		}

		if (level.isSpreaderGame && FillableHoneyCount != HoneyCount) {
			return false;
		}

		if (level.isClearPuzzleGame && FairyRescueCount < level.puzzleTargetNumber) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns true if any of three conditions holds: the move or time limit is reached, a time
	/// bomb has exploded, or a penguin has escaped.
	/// </summary>
	public bool IsFailLevel ()
	{
		if (IsOverTimeOrMove()) {
			return true;
		}
		if (ExplodedBomb) {
			return true;
		}
		if (EscapedPenguin) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Causes are checked in the same order as IsFailLevel. A bomb fail first plays the explosions
	/// and ends the game only when they finish.
	/// </summary>
	public void ExecuteFail()
	{
		if (IsOverTimeOrMove()) {
			if (CurrentLevel.isTimerGame) {
				EndGame (GAMEOVER_REASON.TIMER, false, 0);
			} else {
				EndGame (GAMEOVER_REASON.MOVE, false, 0);
			}
		} else if (ExplodedBomb) {
			StartCoroutine (ShowExplosion (() => {
				EndGame (GAMEOVER_REASON.TIMEBOMB, false, 0);
			}));
		} else if (EscapedPenguin) {
			EndGame (GAMEOVER_REASON.PENGUIN, false, 0);
		}
	}

	/// <summary>
	/// A goal cell yields its treasure only when it holds a TreasurePiece that is stealable. The
	/// piece is counted, scored and removed in place, and the result reports whether anything was
	/// taken.
	/// </summary>
	public bool CollectTreasure ()
	{
		if (CurrentLevel.sinkerGoal == null) {
			return false;
		}
		bool isCollected = false;
		for (int i = 0; i < CurrentLevel.sinkerGoal.Length; i += 2) {
			Point pt = new Point (CurrentLevel.sinkerGoal [i], CurrentLevel.sinkerGoal [i + 1]);
			Board bd = this [pt];
			if (!bd.IsFilled) {
				continue;
			}
			if (this [pt].PD is TreasurePiece == false) {
				continue;
			}
			if (!bd.IsStealable) {
				continue;
			}

			isCollected = true;

			IncreaseTreasure (bd, (bd.PD as TreasurePiece).Type);
			bd.RemovePiece ();
		}
		return isCollected;
	}

	/// <summary>
	/// Timer games compare elapsed seconds with given time; other games compare moves used with
	/// allowed moves.
	/// </summary>
	private bool IsOverTimeOrMove()
	{
		if (CurrentLevel.isTimerGame)
		{
			return (PlayTime >= GivenTime);
		}

		return (Moves >= AllowedMoves);
	}

	public void ExecuteBonusTime ()
	{
		Debug.Log ("execute bonusTime pump state : " + Pump.State);
		StartCoroutine (CoBonusTime ());
	}

	/// <summary>
	/// Bonus time runs only if time or moves remain or a detonatable special exists. Each step
	/// converts one random normal piece for bonusScore, or detonates specials when none is left,
	/// and uses movesPerBonus. Any specials left are then set off, and the game waits for cascades
	/// before ending as a win with the star grade.
	/// </summary>
	IEnumerator CoBonusTime ()
	{
		if (ExistBonusTime ()) {
			State = JMF_GAMESTATE.BONUS;
			EffectManager.EM.TurnOffSpecialBlockHighlightEffect ();
			StopSuggestPiece ();
			yield return new WaitForSeconds (0.5f);
			JMFRelay.FireOnStartBonus ();
			yield return new WaitForSeconds (1.5f);
			while (AllowedMoves > Moves) {
				if (ConvertNormalToSpecial ()) {
					yield return new WaitForSeconds (bonusSpecialChangeTime);
				} else {
					yield return StartCoroutine (CoDestroyAllSpecialPiece ());
				}
				Moves += movesPerBonus;
				JMFRelay.FireOnChangeRemainMove (AllowedMoves - Moves);
			}
			yield return StartCoroutine (CoDestroyAllSpecialPiece ());
			while (!IsFinishDropAndMatch) {
				yield return new WaitForSeconds (1.0f);
			}
		}
		EndGame (GAMEOVER_REASON.NONE, true, GetStarGrade ());
	}

	/// <summary>
	/// A timer game with time left counts even if its moves are used up; in either mode, a
	/// detonatable special on the board also counts.
	/// </summary>
	bool ExistBonusTime ()
	{
		if (CurrentLevel.isTimerGame) {
			if (GivenTime > PlayTime) {
				return true;
			}
		} else if (AllowedMoves > Moves) {
			return true;
		}
		if (GetDestroyableSpecialPiece () != null) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Specials are hit one at a time, and the board is left to settle before the next search,
	/// because each hit can create or destroy other specials.
	/// </summary>
	IEnumerator CoDestroyAllSpecialPiece ()
	{
		Board sp = GetDestroyableSpecialPiece ();
		while (sp != null) {
			sp.Hit ();
			yield return new WaitForSeconds (bonusSpecialCrashTime);
			while (!IsFinishDropAndMatch) {
				yield return null;
			}
			sp = GetDestroyableSpecialPiece ();
		}
	}

	/// <summary>
	/// scoreToReach holds ascending thresholds; with [1000, 2000, 3000] and a score of 2500, the
	/// result is 2 stars.
	/// </summary>
	int GetStarGrade ()
	{
		if (Score >= CurrentLevel.scoreToReach [2]) {
			return 3;
		}
		if (Score >= CurrentLevel.scoreToReach [1]) {
			return 2;
		}
		if (Score >= CurrentLevel.scoreToReach [0]) {
			return 1;
		}
		return 0;
	}

	bool ConvertNormalToSpecial ()
	{
		Board bd = GetBonusTargetBoard ();
		if (bd == null) {
			return false;
		}
		// Rand(0, 4) yields 0–3, one case per special type; the converted piece keeps the cell's
		// color.
		switch (BMCommon.BMTool.Rand (0, 4)) {
		case 0: // Horizontal
			bd.ResetPiece (GetPieceType<HorizontalPiece> (), bd.ColorIndex, -1, 0);
			break;
		case 1: // Vertical
			bd.ResetPiece (GetPieceType<VerticalPiece> (), bd.ColorIndex, -1, 0);
			break;
		case 2: // Bomb
			bd.ResetPiece (GetPieceType<BombPiece> (), bd.ColorIndex, -1, 0);
			break;
		case 3: // X
			bd.ResetPiece (GetPieceType<XPiece> (), bd.ColorIndex, -1, 0);
			break;
		}
		IncreaseScore (bonusScore, bd.PT, 6);

		ParticlePlayer particlePlayer = BMPool.GetItem<ParticlePlayer> ("ConvertToSpecial", transform);
		particlePlayer.transform.localPosition = bd.LocalPosition;
		particlePlayer.Play ();
		BMSoundHelper.Play ("move_bonus", false);
		return true;
	}

	/// <summary>
	/// Chooses uniformly among filled normal pieces whose panel allows destruction; returns null
	/// when none remain, which switches bonus time to detonation.
	/// </summary>
	Board GetBonusTargetBoard ()
	{
		List<Board> res = new List<Board> ();
		foreach (Board bd in boards) {
			if (!bd.IsFilled) {
				continue;
			}
			if (bd.PD is NormalPiece == false) {
				continue;
			}
			if (!bd.Panel.IsDestroyablePiece ()) {
				continue;
			}
			res.Add (bd);
		}
		if (res.Count > 0) {
			return res [BMCommon.BMTool.Rand (0, res.Count)];
		}
		return null;
	}

	/// <summary>
	/// Returns the first such special in index order, or null, which ends CoDestroyAllSpecialPiece.
	/// </summary>
	Board GetDestroyableSpecialPiece ()
	{
		for (int i = 0; i < boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (!this [i].Panel.IsDestroyablePiece ()) {
				continue;
			}
			if (this [i].PD is HorizontalPiece || this [i].PD is VerticalPiece || this [i].PD is BombPiece || this [i].PD is SpecialFive || this [i].PD is XPiece) {
				return this [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Highlights a piece from the first key of the suggestion map; Dictionary does not define
	/// which key comes first. If the same piece is already pulsing, its tween is left running. The
	/// pulse scales to 1.3 times over 0.7 s and loops forever until StopSuggestPiece kills it.
	/// </summary>
	public bool SuggestPiece ()
	{
		Dictionary<Board, List<Board>> suggestablePieces = GetSuggestablePieces ();
		if (suggestablePieces.Count <= 0) {
			return false;
		}
		Board bd = null;
		foreach (var b in suggestablePieces.Keys) {
			bd = b;
			if (b != null) {
				break;
			}
		}
		if (suggestedPiece != bd.Piece.GO) {
			StopSuggestPiece ();
            if (TutorialOverlayHandler.IsActive() == false)
            {
                suggestedPiece = bd.Piece.GO;

                suggestTween = suggestedPiece.transform.DOScale(suggestedPiece.transform.localScale * 1.3f, 0.7f).SetLoops(-1, LoopType.Yoyo);
            }
		}
		return true;
	}

	/// <summary>
	/// The scale is restored to one and then re-fitted by autoScalePadded, so a tween killed
	/// mid-pulse leaves no enlarged piece.
	/// </summary>
	void StopSuggestPiece ()
	{
		if (suggestTween != null && suggestTween.IsPlaying()) {
			suggestTween.Kill (false);
			suggestTween = null;
		}
		if (suggestedPiece != null) {
			suggestedPiece.transform.localScale = Vector3.one;
			JMFUtils.autoScalePadded (suggestedPiece);
			suggestedPiece = null;
		}
	}
		
	void Timer ()
	{
		if (State == JMF_GAMESTATE.PAUSE) {
			return;
		}
		PlayTime += 1.0f;
		// For example, givenTime 60, ExtraTimes 10 and PlayTime 65 report 5 seconds; the display
		// never goes below zero.
		float time = CurrentLevel.givenTime + ExtraTimes;
		float sec = (time * 1.0f) - PlayTime;
		JMFRelay.FireOnChangeRemainTime(Mathf.Max(0, sec));
	}

	#region SHUFFLE
	public void Shuffle ()
	{
		StartCoroutine (CoShuffle ());
	}

	/// <summary>
	/// Counts matchable cells up to two steps away in each of four directions, whatever their
	/// color, from 0 to 8. ShuffleInternal treats a score above 1 as a spot where a line could
	/// form.
	/// </summary>
	int GetMatchScore (Board board) {
		int matchScore = 0;
		if (!board.IsMatchable) {
			return matchScore;
		}

		Board curBd = board;
		// Top
		curBd = board.Top;
		if (curBd != null && curBd.IsMatchable) {
			matchScore++;
			curBd = curBd.Top;
			if (curBd != null && curBd.IsMatchable) {
				matchScore++;
			}
		}

		// Bottom
		curBd = board.Bottom;
		if (curBd != null && curBd.IsMatchable) {
			matchScore++;
			curBd = curBd.Bottom;
			if (curBd != null && curBd.IsMatchable) {
				matchScore++;
			}
		}

		// Left
		curBd = board.Left;
		if (curBd != null && curBd.IsMatchable) {
			matchScore++;
			curBd = curBd.Left;
			if (curBd != null && curBd.IsMatchable) {
				matchScore++;
			}
		}

		// Right
		curBd = board.Right;
		if (curBd != null && curBd.IsMatchable) {
			matchScore++;
			curBd = curBd.Right;
			if (curBd != null && curBd.IsMatchable) {
				matchScore++;
			}
		}

		return matchScore;
	}

	/// <summary>
	/// Returns a map from cell index to its new color, starting from the current colors. With fewer
	/// than three promising cells, or when the most common color has fewer than three pieces, the
	/// map is returned unchanged. Otherwise the most common colors are permuted over the promising
	/// cells, written to the pieces, until a move exists, and the rest keep the sorted order.
	/// </summary>
	Dictionary<int, int> ShuffleInternal ()
	{
		Dictionary<int, int> replacedDict = new Dictionary<int, int> ();

		List<int> swappableIndices = GetSwappableBoardIndices ();
		List<int> colorIndices = swappableIndices.ConvertAll(x => this[x].ColorIndex);		

		for (int i = 0; i < swappableIndices.Count; i++) {
			replacedDict [swappableIndices [i]] = colorIndices [i];
		}

		List<int> matchablePoints = swappableIndices.Where (x => GetMatchScore (this [x]) > 1).ToList ();
		List<int> nonMatchablePoints = swappableIndices.Where (x => GetMatchScore (this [x]) <= 1).ToList ();

		if (matchablePoints.Count < 3) {
			return replacedDict;
		}

		// Groups by color, most frequent first; for example, [2, 0, 2, 1, 2] becomes [2, 2, 2, 0,
		// 1], so entry 0 equals entry 2 and the shuffle proceeds.
		colorIndices = colorIndices.GroupBy (i => i).OrderByDescending (x => x.Count ()).SelectMany (x => x).ToList ();
		if (colorIndices.Count > 2 && colorIndices [0] != colorIndices [2]) {
			return replacedDict;
		}

		int min = Mathf.Min (matchablePoints.Count, colorIndices.Count);
		foreach (IEnumerable<int> perm in Permutation.Permute<int> (colorIndices.GetRange (0, min).ToArray())) {
			replacedDict.Clear ();
			int count = 0;
			foreach (int a in perm) {
				this [matchablePoints [count]].Piece.ColorIndex = a;
				replacedDict [matchablePoints [count]] = a;
				count++;
			}
			if (GetSuggestablePieces ().Count > 0) {
				break;
			}
		}
		// Non-promising cells are appended so that position i in the cell list lines up with
		// position i in the sorted color list for the remaining assignments.
		matchablePoints.AddRange (nonMatchablePoints);
		for (int i = min; i < matchablePoints.Count; i++) {
			replacedDict [matchablePoints [i]] = colorIndices [i];
		}

		Debugger.Assert (matchablePoints.Count == colorIndices.Count);
		Debugger.Assert (replacedDict.Count == colorIndices.Count);

		return replacedDict;
	}

	/// <summary>
	/// The ten rounds of random colors, 0.05 s apart, are only a visual flicker; the final colors
	/// come from ShuffleInternal. Every shuffled cell comes back as a NormalPiece whatever it held
	/// before. If no move exists afterwards, the game ends with NO_MORE_TO_MATCH.
	/// </summary>
	IEnumerator CoShuffle ()
	{
		State = JMF_GAMESTATE.SHUFFLE;
		Debugger.Assert (GetSuggestablePieces ().Count == 0, "GetSuggestablePieces returns non-zero");
		JMFRelay.FireOnShuffle ();
		yield return new WaitForSeconds (1f);

		Dictionary<int, int> replacedDict = ShuffleInternal ();
		for (int i = 0; i < 10; i++) {
			foreach (int key in replacedDict.Keys) {
				this [key].ResetPiece (GetPieceType<NormalPiece> (), GetRandomColorIndex(), -1, 0);
			}
			yield return new WaitForSeconds (0.05f);
		}

		foreach (int key in replacedDict.Keys) {
			this [key].ResetPiece (GetPieceType<NormalPiece> (), replacedDict [key], -1, 0);
		}
			
		if (GetSuggestablePieces ().Count == 0) {			
			Debug.Log ("pump state : " + Pump.State);
			EndGame (GAMEOVER_REASON.NO_MORE_TO_MATCH, false, 0);
			yield break;
		}
		State = JMF_GAMESTATE.PLAY;
	}
	#endregion

	public void IncreaseCombo ()
	{
		ComboCount++;
		JMFRelay.FireOnIncreaseCombo (ComboCount);
		// The sound name's suffix is capped at 9, so combos beyond nine reuse the last clip.
		BMSoundHelper.Play ("block_combo" + Mathf.Min (ComboCount, 9), false);
	}

	/// <summary>
	/// Collects the orthogonal neighbours of the matched cells, excluding the matched cells
	/// themselves and duplicates, and hits each once. Color-block panels are skipped unless their
	/// color equals the matched color.
	/// </summary>
	public void SplashHit (List<Board> baseBoards, int matchColorIndex) {
		List <Board> boardsForSplashHit = new List<Board> ();
		for (int i = 0; i < baseBoards.Count; i++) {
			foreach (Board nei in baseBoards[i].Neighbours) {
                if (baseBoards.Contains(nei))
                {
                    continue;
                }

                if (boardsForSplashHit.Contains(nei))
                {
                    continue;
                }

                if (nei.Panel.PND is ColorBlockPanel && nei.Panel.ColorIndex != matchColorIndex)
                {
                    continue;
                }

                boardsForSplashHit.Add(nei);
            }
		}
		for (int i = 0; i < boardsForSplashHit.Count; i++) {
			boardsForSplashHit[i].SplashHit(matchColorIndex);
		}
	}

	bool CanBeMatched (Board bd, JMF_DIRECTION except)
	{
		return CanBeMatched (bd, bd.ColorIndex, except);
	}

	/// <summary>
	/// Tests whether colorIndex placed at bd would form a line of three. except drops the direction
	/// facing the swap partner, whose piece is about to leave. Each axis needs two or more
	/// same-colored cells.
	/// </summary>
	bool CanBeMatched (Board bd, int colorIndex, JMF_DIRECTION except)
	{
		List<Board> rowMathBds = new List<Board> ();
		List<Board> colMathBds = new List<Board> ();
		if (except != JMF_DIRECTION.LEFT) {
			rowMathBds.AddRange (GetSameColorBoards (bd, colorIndex, JMF_DIRECTION.LEFT));
		}
		if (except != JMF_DIRECTION.RIGHT) {
			rowMathBds.AddRange (GetSameColorBoards (bd, colorIndex, JMF_DIRECTION.RIGHT));
		}
		if (except != JMF_DIRECTION.UP) {
			colMathBds.AddRange (GetSameColorBoards (bd, colorIndex, JMF_DIRECTION.UP));
		}
		if (except != JMF_DIRECTION.DOWN) {
			colMathBds.AddRange (GetSameColorBoards (bd, colorIndex, JMF_DIRECTION.DOWN));
		}
		if (rowMathBds.Count < 2) {
			rowMathBds.Clear ();
		}
		if (colMathBds.Count < 2) {
			colMathBds.Clear ();
		}
		return rowMathBds.Count > 1 || colMathBds.Count > 1;
	}

	/// <summary>
	/// Returns the run of matching cells to the left and right, or an empty list when fewer than
	/// two, so a non-empty result means a line of three including bd.
	/// </summary>
	public List<Board> GetRowMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION except) {
		List<Board> rowMathBds = new List<Board> ();

		if (except != JMF_DIRECTION.LEFT) {
			rowMathBds.AddRange (GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.LEFT));
		}
		if (except != JMF_DIRECTION.RIGHT) {
			rowMathBds.AddRange (GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.RIGHT));
		}
		if (rowMathBds.Count < 2) {
			rowMathBds.Clear ();
		}

		return rowMathBds;
	}

	public List<Board> GetColMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION except) {
		List<Board> colMathBds = new List<Board> ();

		if (except != JMF_DIRECTION.DOWN) {
			colMathBds.AddRange (GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.DOWN));
		}
		if (except != JMF_DIRECTION.UP) {
			colMathBds.AddRange (GetMatchableBoards (bd, colorIndex, JMF_DIRECTION.UP));
		}
		if (colMathBds.Count < 2) {
			colMathBds.Clear ();
		}

		return colMathBds;
	}

	#region T_T
	/// <summary>
	/// Swaps used by the swap item always commit, even without a match, and do not call
	/// OnPlayerMove, so no move is counted.
	/// </summary>
	public void SwapPiece (Point ptA, Point ptB) {
		Board bdA = this[ptA];
		Board bdB = this[ptB];

		bdA.State = Board.STATE.SWAP;
		bdB.State = Board.STATE.SWAP;

		Sequence seq = DOTween.Sequence ();
		seq.Append (bdA.Piece.GO.transform.DOMove (bdB.Position, switchSpeed));
		seq.Insert (0.0f, bdB.Piece.GO.transform.DOMove (bdA.Position, switchSpeed));


		seq.OnComplete (() =>  {
			bdA.State = Board.STATE.STABLE;
			bdB.State = Board.STATE.STABLE;

			GamePiece tempPiece = bdA.Piece;
			bdA.Piece = bdB.Piece;
			bdB.Piece = tempPiece;

			bdA.IsNeedMatchCheck = true;
			bdB.IsNeedMatchCheck = true;

			playOverlayHandler.UseSwapFruit ();				

			if (OnSwitchPiece != null) {
				OnSwitchPiece ();
			}
		});
	}
	#endregion

	/// <summary>
	/// Walks from the cell next to bd in one direction, stopping at the first cell that is not
	/// matchable in colorIndex or at the grid edge; bd itself is not included.
	/// </summary>
	List<Board> GetMatchableBoards (Board bd, int colorIndex, JMF_DIRECTION direction)
	{
		Debugger.Assert (bd != null, "GameManager.GetMatchableBoards : Board is null.");
		List<Board> matchableBoards = new List<Board> ();
		Board nextBoard = bd [direction];
		while (nextBoard != null) {
			if (IsMatchableBoard (nextBoard, colorIndex)) {
				matchableBoards.Add (nextBoard);
				nextBoard = nextBoard [direction];
			} else {
				break;
			}
		}
		return matchableBoards;
	}

	bool IsMatchableBoard (Board bd, int colorIndex)
	{
		if (!bd.IsMatchable) {
			return false;
		}
		if (bd.ColorIndex != colorIndex) {
			return false;
		}
		return true;
	}

	List<Board> GetSameColorBoards (Board bd, JMF_DIRECTION direction) {
		return GetSameColorBoards (bd, bd.ColorIndex, direction);
	}

	List<Board> GetSameColorBoards (Board bd, int colorIndex, JMF_DIRECTION direction) {
		Debugger.Assert (bd != null, "GameManager.GetSameColorBoards : Board is null.");
		List<Board> sameColorBoards = new List<Board> ();
		Board curBd = bd;
		while (curBd != null) {
			if (curBd [direction] == null || !curBd [direction].IsMatchable || curBd [direction].ColorIndex != colorIndex) {
				break;
			} else {
				sameColorBoards.Add (curBd [direction]);
				curBd = curBd [direction];
			}
		}
		return sameColorBoards;
	}

	/// <summary>
	/// Chooses weight tables by failure streak: a streak of five or more, or a cleared level,
	/// prefers easy, then normal, then hard. A streak of three or four prefers normal, then hard,
	/// and otherwise normal is used. Colors with weight 0 are removed. For example, [20, 20, 0, 20,
	/// 20, 20] gives colors {0, 1, 3, 4, 5} and a 100-entry bag with each color 20 times.
	/// </summary>
	List<int> GetColorIndices ()
	{
		List<int> probality = new List<int>() { 20, 20, 20, 20, 20, 20 };
		if (CurrentLevel.StraightFailCount >= 5 || CurrentLevel.record.Cleared) {
			//Cleared Test 5 fail , Other record test 5 fail(cleared 제외)
			if (CurrentLevel.easyProbability != null) {
				probality = new List<int>(CurrentLevel.easyProbability);
			} else if (CurrentLevel.normalProbability != null) {
				probality = new List<int>(CurrentLevel.normalProbability);
			} else {
				probality = new List<int>(CurrentLevel.hardProbability);
			}
		} else if (3 <= CurrentLevel.StraightFailCount && CurrentLevel.StraightFailCount <= 4) {
			if (CurrentLevel.normalProbability != null) {
				probality = new List<int>(CurrentLevel.normalProbability);
			} else {
				probality = new List<int>(CurrentLevel.hardProbability);
			}
		} else {
			probality = new List<int>(CurrentLevel.normalProbability);
		}

		List<int> indices = new List<int>() { 0, 1, 2, 3, 4, 5 };

		regenTotalCount = 0;
		for (int i = 0; i < probality.Count; i++) {
			if (probality [i] == 0) {
				indices.Remove (i);
			}
			regenTotalCount += probality [i];
		}

		regenColorIndex = 0;
		regenColors = new int[regenTotalCount];

		int count = 0;
		int index = 0;
		// Fills random bag positions with consecutive runs of each allowed color, so each color
		// lands exactly as many times as its weight.
		BMCommon.BMTool.ExecuteForEachRandomIndex(0, regenTotalCount - 1, (i) => {
			if (probality[indices[index]] <= count) {
				index++;
				count = 0;
			}
			regenColors[i] = indices[index];
			count++;
			return true;
		});

		return indices;
	}

	/// <summary>
	/// A neighbour is a candidate if moving bd's piece into it completes a line, or if the two
	/// pieces can combine. The direction passed back toward bd excludes bd's own cell from the line
	/// test. A neighbour can appear twice when both tests pass.
	/// </summary>
	public List<Board> GetCandidatesOfMatch (Board bd)
	{
		List<Board> candidates = new List<Board> ();
		if (bd.IsMatchable) {
			if(! bd.Panel.IsSwitchable()) {
				return candidates;
			}
			if (IsMatchableBoardByColor (bd, bd.Top, bd.ColorIndex, JMF_DIRECTION.DOWN)) {
				candidates.Add (bd.Top);
			}
			if (IsMatchableBoardByColor (bd, bd.Bottom, bd.ColorIndex, JMF_DIRECTION.UP)) {
				candidates.Add (bd.Bottom);
			}
			if (IsMatchableBoardByColor (bd, bd.Left, bd.ColorIndex, JMF_DIRECTION.RIGHT)) {
				candidates.Add (bd.Left);
			}
			if (IsMatchableBoardByColor (bd, bd.Right, bd.ColorIndex, JMF_DIRECTION.LEFT)) {
				candidates.Add (bd.Right);
			}
		}

		if (IsCombinable(bd, bd.Top, JMF_DIRECTION.DOWN)) {
			candidates.Add (bd.Top);
		}
		if (IsCombinable(bd, bd.Bottom, JMF_DIRECTION.UP)) {
			candidates.Add (bd.Bottom);
		}
		if (IsCombinable(bd, bd.Left, JMF_DIRECTION.RIGHT)) {
			candidates.Add (bd.Left);
		}
		if (IsCombinable(bd, bd.Right, JMF_DIRECTION.LEFT)) {
			candidates.Add (bd.Right);
		}

		return candidates;
	}

	/// <summary>
	/// Both cells must be filled, stable and switchable, with no blocker edge between them in the
	/// given direction; either piece's definition may accept the combination.
	/// </summary>
	public bool IsCombinable(Board bdA, Board bdB, JMF_DIRECTION except) {
		if (bdA == null || bdB == null) {
			return false;
		}
		if (!bdA.IsFilled || !bdB.IsFilled) {
			return false;
		}
		if (!bdA.IsStable || !bdB.IsStable) {
			return false;
		}
		if (!bdA.Panel.IsSwitchable() || !bdB.Panel.IsSwitchable()) {
			return false;
		}
		if (!IsSwitchableByBlocker(bdA, bdB, except)) {
			return false;
		}
		return bdA.PD.IsCombinable(bdA.Piece, bdB.Piece) || bdB.PD.IsCombinable(bdB.Piece, bdA.Piece);
	}

	/// <summary>
	/// Tests bd2's lines with bd1's color, leaving out the side facing bd1, so the result is
	/// whether moving bd1's piece into bd2 makes a line of three.
	/// </summary>
	bool IsMatchableBoardByColor (Board bd1, Board bd2, int colorIndex, JMF_DIRECTION except) {
		if (bd2 == null) {
			return false;
		}
		if (!bd2.IsFilled) {
			return false;
		}
		if (!bd2.Panel.IsSwitchable()) {
			return false;
		}
		if (!IsSwitchableByBlocker (bd1, bd2, except)) {
			return false;
		}
		List<Board> rowMathBds = GetRowMatchableBoards (bd2, colorIndex, except);
		List<Board> colMathBds = GetColMatchableBoards (bd2, colorIndex, except);
		return rowMathBds.Count > 1 || colMathBds.Count > 1;
	}

	/// <summary>
	/// Whether either moved piece would form a line is decided before the tween, using each
	/// partner's color at the other position. A swap that matches commits the piece exchange and
	/// counts a move when the tween ends. One that does not animates out and back over twice
	/// switchSpeed, and the pieces never change cells.
	/// </summary>
	void Switch (Board bdA, Board bdB)
	{
		BMSoundHelper.Play ("block_change", false);
		bool canBeMatched = false;
		if (bdB.Piece.IsMatchable () && CanBeMatched (bdA, bdB.ColorIndex, bdA.GetNeighborDirection (bdB))) {
			canBeMatched = true;
		}
		if (bdA.Piece.IsMatchable () && CanBeMatched (bdB, bdA.ColorIndex, bdB.GetNeighborDirection (bdA))) {
			canBeMatched = true;
		}

		bdA.State = Board.STATE.SWAP;
		bdB.State = Board.STATE.SWAP;

		Sequence seq = DOTween.Sequence ();
		seq.Append (bdA.Piece.GO.transform.DOMove (bdB.Position, switchSpeed));
		seq.Insert (0.0f, bdB.Piece.GO.transform.DOMove (bdA.Position, switchSpeed));
		if (canBeMatched) {
			
		} else {
			seq.Insert (switchSpeed, bdA.Piece.GO.transform.DOMove (bdA.Position, switchSpeed).SetEase (Ease.Linear));
			seq.Insert (switchSpeed, bdB.Piece.GO.transform.DOMove (bdB.Position, switchSpeed).SetEase (Ease.Linear));
		}

		seq.OnComplete (() =>  {
			bdA.State = Board.STATE.STABLE;
			bdB.State = Board.STATE.STABLE;

			if (canBeMatched) {
				GamePiece tempPiece = bdA.Piece;
				bdA.Piece = bdB.Piece;
				bdB.Piece = tempPiece;
				bdA.IsNeedMatchCheck = true;
				bdB.IsNeedMatchCheck = true;

				OnPlayerMove ();
			}
		});
	}

	/// <summary>
	/// Only the moving piece is animated; both cells are flagged for a match check. The move is
	/// counted before onComplete, so a combination power always runs after Moves has advanced.
	/// </summary>
	void Merge (Board from, Board to, Action onComplete)
	{
		from.State = Board.STATE.SWAP;
		to.State = Board.STATE.SWAP;

		Sequence seq = DOTween.Sequence ();
		seq.Append (from.Piece.GO.transform.DOMove (to.Position, switchSpeed));

		seq.OnComplete (() =>  {
			from.State = Board.STATE.STABLE;
			to.State = Board.STATE.STABLE;

			from.IsNeedMatchCheck = true;
			to.IsNeedMatchCheck = true;

			OnPlayerMove ();

			if(onComplete != null)
				onComplete();
		});
	}

	/// <summary>
	/// Clears any hint, counts the move and raises the player-move event; Switch and Merge call it
	/// after their tweens, and SwapPiece does not.
	/// </summary>
	void OnPlayerMove ()
	{
		StopSuggestPiece ();
		Moves++;
		PlayMoved = true;
		JMFRelay.FireOnPlayerMove ();
	}

	/// <summary>
	/// Explodes every time bomb whose fall-back time reached zero: the first gets the large effect,
	/// the rest small ones. The one-second wait happens only if something exploded, and onComplete
	/// runs either way.
	/// </summary>
	IEnumerator ShowExplosion (Action onComplete)
	{
		bool explodedFirst = false;
		for (int i = 0; i < boards.Count; i++) {
			if (!this [i].IsFilled) {
				continue;
			}
			if (!(this[i].PD is TimeBombPiece)) {
				continue;
			}
			Block block = this [i].Piece.GO.GetComponent<Block> ();
			if (block.MoveBombFallBackTime > 0) {
				continue;
			}
			if (explodedFirst) {
				block.SmallExplosion ();
			} else {
				explodedFirst = true;
				block.LargeExplosion ();
			}
		}
		if (explodedFirst) {
			yield return new WaitForSeconds (1.0f);
		}
		if (onComplete != null)
			onComplete ();
	}

	/// <summary>
	/// A tap only sends the readied frog during PLAY on a stable board. The target must be
	/// destroyable and must not be multi-hit pudding, a mystery piece, or a cake or pizza panel.
	/// Moves and the scene stay locked until the jump finishes.
	/// </summary>
	void OnClickPanel (Point pt)
	{
		if (State != JMF_GAMESTATE.PLAY) {
			return;
		}
		if (ReadiedFrog == null) {
			return;
		}
		if (!IsStable) {
			return;
		}
		if (!this [pt].Panel.IsDestroyablePiece ()) {
			return;
		}
		if (this [pt].IsFilled && !this [pt].Piece.IsDestroyable ()) {
			return;
		}
		if (this [pt].PD is BlueberryPuddingPiece && this [pt].Piece.Durability > 1) {
			return;
		}
		if (this [pt].PD is MysteryPiece) {
			return;
		}
		if (this [pt].PND is CakePanel) {
			return;
		}
		if (this [pt].PND is FruitsPizzaPanel) {
			return;
		}
		CanMove = false;
		ReadiedFrog.Piece.GO.GetComponent<Frog>().EnableEating = false;
		Scene.Lock();
		JumpFrog(this[pt], () => {
			Scene.Unlock();
			CanMove = true;
		});
	}

	void OnClickPiece (Point pt)
	{
		if (playOverlayHandler.equipment == GAME_ITEM.SWAP) {
			ColorSwitcher (pt);
		} else {
		}
	}

	/// <summary>
	/// The timeline moves the frog and doubles its scale over 0.3 s, pauses until 0.4 s, then
	/// shrinks it back over 0.2 s. On landing it hits the target and the area around it, takes over
	/// the target cell, and is re-created with a new color different from its previous one.
	/// Clearing ReadiedFrog restores moves and raises the frog event.
	/// </summary>
	void JumpFrog (Board destination, Action onComplete)
	{
		Debugger.Assert (destination != null, "GameManager.JumpFrog : Board is null.");
		Debugger.Assert (ReadiedFrog != null, "GameManager.JumpFrog : Frog is null.");
		Debugger.Assert (ReadiedFrog.Piece != null, "GameManager.JumpFrog : Frog is null.");
		Debugger.Assert (ReadiedFrog.Piece.GO != null, "GameManager.JumpFrog : Frog is null.");
		ReadiedFrog.Piece.GO.GetComponent<Frog> ().EatingCount = 0;
		Transform frogTF = ReadiedFrog.Piece.GO.transform;
		Vector3 frogScale = frogTF.localScale;
		Vector3 frogDest = destination.Position;
		frogDest.z -= 10.0f;

		Sequence seq = DOTween.Sequence ();
		seq.Append (frogTF.DOMove (frogDest, 0.3f).SetEase (Ease.OutQuad));
		seq.Insert (0.0f, frogTF.DOScale (frogScale * 2f, 0.3f).SetEase (Ease.OutQuad));
		seq.AppendInterval (0.1f);
		seq.Insert (0.4f, frogTF.DOScale (frogScale, 0.2f).SetEase (Ease.InQuad));
		seq.OnComplete (() =>  {
			frogTF.position = destination.Position;
			destination.Hit ();

			List<Board> spotted = destination.GetBoardsFromArea(0, 1);
			for (int i = 0; i < spotted.Count; i++) {
				spotted[i].Hit();
			}
			int colorIndex = ReadiedFrog.Piece.ColorIndex;

			destination.Piece = ReadiedFrog.Piece;

			ReadiedFrog.Piece = null;
			ReadiedFrog = null;

			destination.ResetPiece (GetPieceType<FrogPiece> (), GetRandomColorIndex (colorIndex), -1, 0);
			destination.Piece.GO.GetComponent<Frog> ().EnableEating = true;
			BMSoundHelper.Play ("bird_landing", false);

			if(onComplete != null)
				onComplete();
		});
	}

	#region Mission System
	bool IsBasicMode ()
	{
		if (JMFUtils.GM.CurrentLevel.isClearUnderLayerGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearIncreaserGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isEffectAbsorberGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearCageGame) {
			return false;
		}
        if (JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker) {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearNormalBlockGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isCollectSinkerGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isCollectBoosterGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearClimberGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.iscaveBossGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearBoosterEffectAbsorberGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearColorMatchningBlockerGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearBoosterAffectedBlockerGame) {
			return false;
		}
		if (JMFUtils.GM.CurrentLevel.isClearBigBurstBlockerGame) {
			return false;
		}
		return true;
	}

	string GetJewelSpriteName (SJ_COMBINE_TYPE type)
	{
		string jewelString = string.Empty;

		switch (type) {
		case SJ_COMBINE_TYPE.L:
			jewelString = "mission_l";
			break;
		case SJ_COMBINE_TYPE.LL:
			jewelString = "mission_l_l";
			break;
		case SJ_COMBINE_TYPE.LB:
			jewelString = "mission_b_l";
			break;
		case SJ_COMBINE_TYPE.LR:
			jewelString = "mission_l";
			break;
		case SJ_COMBINE_TYPE.B:
			jewelString = "mission_b";
			break;
		case SJ_COMBINE_TYPE.BB:
			jewelString = "mission_b_b";
			break;
		case SJ_COMBINE_TYPE.BR:
			jewelString = "mission_b";
			 break;
		case SJ_COMBINE_TYPE.R:
			jewelString = "rainbow";
			break;
		case SJ_COMBINE_TYPE.RR:
			jewelString = "mission_rb_rb";
			break;
		default:
			break;
		}

		return jewelString;
	}
	#endregion

	/// <summary>
	/// Tapping a selected cell deselects it and removes its effect at the same index. A third cell
	/// cannot be added. Two selections trigger SwapPiece and clear the selection.
	/// </summary>
	void ColorSwitcher (Point pt)
	{
		if (colorSwitcher.Contains (pt)) {
			int index = colorSwitcher.IndexOf (pt);
			colorSwitcher.Remove (pt);
			BMPool.Abandon (colorSwitcherEffects [index].gameObject);
			colorSwitcherEffects.RemoveAt (index);
		} else if (!colorSwitcher.Contains (pt) && colorSwitcher.Count < 2) {
			colorSwitcher.Add (pt);
			BMRecycler item = BMPool.GetItem<BMRecycler> ("fx_item_switcher");
			item.transform.position = JMFUtils.GM [pt].Position;
			colorSwitcherEffects.Add (item);
		}
		if (colorSwitcher.Count == 2) {
			SwapPiece (colorSwitcher [0], colorSwitcher [1]);
			RemoveColorSwitcher ();
		} else {
			
		}
	}

	/// <summary>
	/// Returns every selection effect to the pool and starts both lists empty.
	/// </summary>
	public void RemoveColorSwitcher ()
	{
		for (int i = 0, Length = colorSwitcherEffects.Count; i < Length; i++) {
			BMPool.Abandon (colorSwitcherEffects [i].gameObject);
		}
		colorSwitcher = new List<Point> ();
		colorSwitcherEffects = new List<BMRecycler> ();
	}

	/// <summary>
	/// Writes rows from the top; an empty panel is written as 9 and a filled cell as its color
	/// index. Unfilled cells write nothing, so a row can be shorter than nine characters.
	/// </summary>
	public override string ToString ()
	{
		string str = string.Empty;
		for (int y = HEIGHT - 1; y >= 0; y--) {
			for (int x = 0; x < WIDTH; x++) {
				if (this [x, y].Panel.PND is EmptyPanel) {
					str += 9;
				} else if (this [x, y].IsFilled) {
					str += this [x, y].Piece.ColorIndex;
				}
			}
			str += "\n";
		}
		return str;
	}

	/// <summary>
	/// Blocker directions are bit flags; a negative value on either cell means no blocking. When
	/// bdA is below bdB, the move is blocked if bdA has the UP bit or bdB has the DOWN bit, and the
	/// other three relative positions mirror this.
	/// </summary>
	bool IsBlocker (Board bdA, Board bdB) {
		if (bdA.BlockerDirection < 0 || bdB.BlockerDirection < 0) {
			return false;
		}
		if (bdA.Y - bdB.Y < 0) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.UP) == (int)JMF_DIRECTION.UP) {
				return true;
			}
			if ((bdB.BlockerDirection & (int)JMF_DIRECTION.DOWN) == (int)JMF_DIRECTION.DOWN) {
				return true;
			}
		}
		if (bdA.X - bdB.X < 0) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.RIGHT) == (int)JMF_DIRECTION.RIGHT) {
				return true;
			}
			if ((bdB.BlockerDirection & (int)JMF_DIRECTION.LEFT) == (int)JMF_DIRECTION.LEFT) {
				return true;
			}
		}
		if (bdA.Y - bdB.Y > 0) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.DOWN) == (int)JMF_DIRECTION.DOWN) {
				return true;
			}
			if ((bdB.BlockerDirection & (int)JMF_DIRECTION.UP) == (int)JMF_DIRECTION.UP) {
				return true;
			}
		}
		if (bdA.X - bdB.X > 0) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.LEFT) == (int)JMF_DIRECTION.LEFT) {
				return true;
			}
			if ((bdB.BlockerDirection & (int)JMF_DIRECTION.RIGHT) == (int)JMF_DIRECTION.RIGHT) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// except names the side of bdB that faces bdA. For example, DOWN means bdB sits above bdA, so
	/// the check is for bdA's UP bit or bdB's DOWN bit, the same rule IsBlocker applies.
	/// </summary>
	bool IsSwitchableByBlocker (Board bdA, Board bdB, JMF_DIRECTION except) {
		if (except == JMF_DIRECTION.DOWN) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.UP) == (int)JMF_DIRECTION.UP || (bdB.BlockerDirection & (int)JMF_DIRECTION.DOWN) == (int)JMF_DIRECTION.DOWN) {
				return false;
			}
		} else if (except == JMF_DIRECTION.UP) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.DOWN) == (int)JMF_DIRECTION.DOWN || (bdB.BlockerDirection & (int)JMF_DIRECTION.UP) == (int)JMF_DIRECTION.UP) {
				return false;
			}
		} else if (except == JMF_DIRECTION.RIGHT) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.LEFT) == (int)JMF_DIRECTION.LEFT || (bdB.BlockerDirection & (int)JMF_DIRECTION.RIGHT) == (int)JMF_DIRECTION.RIGHT) {
				return false;
			}
		} else if (except == JMF_DIRECTION.LEFT) {
			if ((bdA.BlockerDirection & (int)JMF_DIRECTION.RIGHT) == (int)JMF_DIRECTION.RIGHT || (bdB.BlockerDirection & (int)JMF_DIRECTION.LEFT) == (int)JMF_DIRECTION.LEFT) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Scans in SetupBoard's order (top row first, left to right) and returns the first cell with
	/// the given group number, so the root is that group's top-left-most cell; returns null when no
	/// cell has that group number.
	/// </summary>
	Board FindFairyGroupRoot (Data.Level level, int fairyGroupNumber) {
		int index = 0;
		for (int y = HEIGHT - 1; y >= 0; y--) {
			for (int x = 0; x < WIDTH; x++) {
				Board bd = this[x, y];

				if (level.puzzleTypes != null && level.puzzleGroupNumbers [index] == fairyGroupNumber) {
					return bd;
				}

				index++;
			}
		}
		return null;
	}
	#endregion
}
