/*
 * Holds a level's win conditions, move/time limits and spawn settings as a Unity component, and
 * copies them in both directions between itself and a Data.Level. Awake loads a JSON
 * editor-settings file into wcEditorSettings. SetConditionsInspector copies level values into the
 * fields. Before sharing several arrays, it resizes or fills them inside the level itself.
 * GetConditionsInspector writes the fields back into the same kind of level and returns it, and it
 * filters the special-offer cells to a 9x9 board. Get indexes into level.scoreToReach and
 * level.sinkers, so the level should first pass through Set, which gives those arrays their
 * expected slots when they are missing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using JsonFx.Json;
using PriveLio.Diagnostics;
using System.Linq;
using Data;

/// <summary>
/// Public fields are serialized by Unity and shown in the inspector. Edits made there reach a level
/// only through GetConditionsInspector.
/// </summary>
public class EditWinningConditions : MonoBehaviour
{
    public enum GAME_MODE
    {
        TIMER,
        MOVE,
        MAX
    }

    public string author;
    public bool effectAbsorberEnable = false;
    public bool moveBombEnable = false;
    public bool isTimerGame = false;

    [Space(20)]
    public bool isMaxMovesGame = false;
    [Tooltip("If enabled, obtaining the minimum score will trigger end-game.")]
    public bool scoreEndsGame;

    [Space(20)]
    public bool isClearUnderLayerGame = false;
    public bool isClearIncreaserGame = false;
    public bool isEffectAbsorberGame = false;
    public bool isClearCageGame = false;
    public bool isClearFixedMultiBlocker = false;
    public bool isClearBoosterEffectAbsorberGame = false;
    public bool isClearBigBlokcerGame = false;
    public bool isClearColorMatchningBlockerGame = false;
    public bool isClearBoosterAffectedBlockerGame = false;
    public bool isClearBoosterEffectAbsorber2Game = false;
    public bool isClearHiddenGame = false;
    public bool isClearBigBurstBlockerGame = false;
    public bool isSpreaderGame = false;
    public bool isClearPuzzleGame = false;
    public bool isClearNormalBlockGame = false;
    public bool isCollectSinkerGame = false;
    public bool sinkerEnable;
    public int sinker3;
    public int sinker4;
    public int sinker5;
    public int sinker6;
    public bool isCollectBoosterGame = false;
    public bool isClearClimberGame = false;
    public int climberTargetCount;
    public bool randomchangerEnable;
    [Range(1, 81)]
    public int randomchangerMinNumber;
    [Range(1, 81)]
    public int randomchangerMaxNumber;
    public bool chameleonEnable;
    [Range(1, 81)]
    public int chameleonMinNumber;
    [Range(1, 81)]
    public int chameleonMaxNumber;
    public bool iscaveBossGame;
    [Range(1, 81)]
    public int cavebossAttackerMinNumber;
    [Range(1, 81)]
    public int cavebossAttackerMaxNumber;
    public int effectAbsorberTargetCount;
    public int colorMatchBlockerTargetCount;
    public int boosterAffectedBlockerTargetNumber;
    public int effectAbsorber3TargetNumber;
    public bool effectAbsorber2Enable = false;
    public bool openerEnable;
    public bool effectAbsorber3Enable = false;
    public int puzzleTargetNumber;

    /// <summary>
    /// Filled once in Awake from editorSettings.txt. It is not written by either copy method.
    /// </summary>
    public WinningConditionsEditorSettings wcEditorSettings;
    /// <summary>
    /// Built in Awake from Application.dataPath, the folder "/Data/text/", the postfix returned by
    /// DataContainer and the file name.
    /// </summary>
    private string wcEditorSettingPath;

    // Special item offering game condition
    public bool isSpecialItemOfferGame = false;
    /// <summary>
    /// Its counterpart in the level is named collectedBlockForSpecialOffer. Both copy methods move
    /// it only while isSpecialItemOfferGame is true.
    /// </summary>
    public int collectedColorForSpecialOffer;
    public int howManyTargetBlockForSpecialOffer;
    public int specialOfferBlock;

    /// <summary>
    /// Normal Fruits Probability
    /// </summary>
    [Range(0, 100)]
    public List<int> normalProbability = new List<int> { 100, 100, 100, 100, 100, 100, 0 };

    public int effectAbsorberGenerateInterval = 5;
    [Range(1, 81)] public int effectAbsorberMinNumber = 1;
    [Range(1, 81)] public int effectAbsorberMaxNumber = 1;
    public int effectAbsorberGenerateCount = 1;
    public int moveBombGenerateInterval = 5;
    [Range(1, 81)] public int moveBombMinNumber = 1;
    [Range(1, 81)] public int moveBombMaxNumber = 1;
    public int moveBombGenerateCount = 1;

    public int defaultFallBackTime = 9;

    /// <summary>
    /// Target type for the JsonFx deserialization in Awake. A JSON array of arrays maps onto the
    /// jagged typeProbabilities array.
    /// </summary>
    public class WinningConditionsEditorSettings
    {
        public int[][] typeProbabilities;
    }

    /// <summary>
    /// Stored in the level under the name givenTime.
    /// </summary>
    public float TimeGiven = 120;
    public int allowedMoves = 40;
    [Tooltip("If enabled, player must obtain a minimum score of 'scoreToReach'")]
    public bool scoreRequiredWin = true;

    [Space(20)]
    public int scoreToReach = 10000;
    public int scoreMilestone2 = 20000;
    public int scoreMilestone3 = 30000;

    [Tooltip("If enabled, player must clear all the backlayers panels to win.")]
    public bool shadesRequiredWin = true;
    [Tooltip("If enabled, clearing all the backlayers panels will trigger end-game.")]
    public bool shadesEndsGame = true;

    [Tooltip("If enabled, player must clear all the chocolate panels to win.")]
    public bool chocolateRequiredWin = true;
    [Tooltip("If enabled, clearing all the chocolate panels will trigger end-game.")]
    public bool chocolateEndsGame = true;

    [Tooltip("If enabled, player must get all the specified types to win.")]
    public bool typesRequiredWin = true;
    [Tooltip("If enabled, getting all the specified types will trigger end-game.")]
    public bool typeEndsGame = true;

    /// <summary>
    /// After SetConditionsInspector this is the level's own seven-entry array, shared by reference.
    /// </summary>
    public int[] numToGet = new int[7];

    [Tooltip("If enabled, player must all the sinkers to win.")]
    public bool treasureRequiredWin = true;
    [Tooltip("If enabled, getting all the sinkers will trigger end-game.")]
    public bool treasureEndsGame = true;
    /// <summary>
    /// sinker1 to sinker6 are copied from the level's sinker1 to sinker6 fields.
    /// GetConditionsInspector also writes them into level.sinkers slots 0 to 5.
    /// </summary>
    public int sinker1 = 2;
    public int sinker2 = 2;

    public int sinkerMaxOnScreen = 1;
    public int sinkerGenerateCount = 1;

    // Special pieces to use in the level
    public int[] specialPieces = new int[14];

    public int climberMaxOnScreen = 4;
    [Range(0, 100)] public int climberspawnInterval = 10;

    public int randomchangerGenerateInterval = 5;
    public int randomChangerGenerateCount = 1;

    // randromchanger convert probability
    public int[] randomchangerConvertProbability = new int[19];

    public int chameleonGenerateInterval = 5;
    public int chameleonGenerateCount = 1;

    public int[] chameleonSpawnColumn = new int[9];


    public int cavebossHealth = 30;
    public int cavebossAttackInterval = 5;
    [Range(0, 100)] public int cavebossAttackerDropProbability = 20;
    [Range(1, 81)] public int cavebossAttackMinNumber = 1;
    [Range(1, 81)] public int cavebossAttackMaxNumber = 3;
    /// <summary>
    /// Once SetConditionsInspector runs, this is replaced by the level's array, which that method
    /// sizes to 13 entries.
    /// </summary>
    public int[] cavebossAttackProbability = new int[12];
    public int[] cavebossAttackerSpawnColumn = new int[9];
    // 보스 공격테이블
    public bool[] bossAttackBlocks = new bool[14];

    public int sinkerGenerateInterval = 3;

    public float magnification2 = 1.7f;
    public float magnification3 = 2.7f;

    public int effectAbsorber2GenerateInterval = 5;
    [Range(1, 81)] public int effectAbsorber2MinNumber = 1;
    [Range(1, 81)] public int effectAbsorber2MaxNumber = 1;
    public int effectAbsorber2GenerateCount = 1;

    public int bombJumperFillingCount = 12;

    public int openerGenerateInterval = 5;
    [Range(1, 81)] public int openerMinNumber = 1;
    [Range(1, 81)] public int openerMaxNumber = 1;
    public int openerGenerateCount = 1;

    public int effectAbsorber3Interval = 5;
    [Range(1, 81)] public int effectAbsorber3MinNumber = 1;
    [Range(1, 81)] public int effectAbsorber3MaxNumber = 1;
    public int effectAbsorber3GenerateCount = 1;

    public int blockSpreaderCount = 1;
    public bool[] isSelectedMice = new bool[6];
    /// <summary>
    /// Nine (x, y) pairs laid out as x0, y0, x1, y1, and so on. A pair of -1, -1 marks an empty
    /// slot, and GetConditionsInspector resets any off-board pair to that.
    /// </summary>
    public int[] specialOfferReceiveCells = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

    private void Awake()
    {
        // Application.dataPath points at the project's data folder, so the settings file is chosen
        // per postfix under Data/text.
        wcEditorSettingPath = Application.dataPath + "/Data/text/" + DataContainer<Data.Root>.GetPostfix() + "/editorSettings.txt";

        // File.ReadAllText throws if the file is missing, and that stops Awake before
        // wcEditorSettings is set.
        string getFile = File.ReadAllText(wcEditorSettingPath);

        wcEditorSettings = JsonReader.Deserialize<WinningConditionsEditorSettings>(getFile);
    }

    /// <summary>
    /// Copies every setting from the level into this component. Several level arrays are first
    /// brought to fixed lengths inside the level object, which changes the level passed in. Arrays
    /// are then shared by reference, except normalProbability, which is copied into a new list.
    /// </summary>
    public void SetConditionsInspector(Data.Level level)
    {
        // Every following line dereferences level, so a null level fails here or at the first copy
        // below.
        Debugger.Assert(level != null, "EditWinningConditions.SetConditionsInspector level is null");

        #region Winning Condition

        effectAbsorberEnable = level.effectAbsorberEnable;
        effectAbsorberGenerateInterval = level.effectAbsorberGenerateInterval;
        effectAbsorberMinNumber = level.effectAbsorberMinNumber;
        effectAbsorberMaxNumber = level.effectAbsorberMaxNumber;
        effectAbsorberGenerateCount = level.effectAbsorberGenerateCount;
        moveBombEnable = level.moveBombEnable;
        moveBombGenerateInterval = level.moveBombGenerateInterval;
        moveBombMinNumber = level.moveBombMinNumber;
        moveBombMaxNumber = level.moveBombMaxNumber;
        moveBombGenerateCount = level.moveBombGenerateCount;
        defaultFallBackTime = level.defaultFallBackTime;

        // The timer and move-limit flags are independent bools and are copied separately.
        isTimerGame = level.isTimerGame;
        isMaxMovesGame = level.isMaxMovesGame;

        effectAbsorber2Enable = level.effectAbsorber2Enable;
        effectAbsorber2GenerateInterval = level.effectAbsorber2GenerateInterval;
        effectAbsorber2MinNumber = level.effectAbsorber2MinNumber;
        effectAbsorber2MaxNumber = level.effectAbsorber2MaxNumber;
        effectAbsorber2GenerateCount = level.effectAbsorber2GenerateCount;


        effectAbsorber3Enable = level.effectAbsorber3Enable;
        effectAbsorber3Interval = level.effectAbsorber3Interval;
        effectAbsorber3MinNumber = level.effectAbsorber3MinNumber;
        effectAbsorber3MaxNumber = level.effectAbsorber3MaxNumber;
        effectAbsorber3GenerateCount = level.effectAbsorber3GenerateCount;


        isClearUnderLayerGame = level.isClearUnderLayerGame;
        isClearIncreaserGame = level.isClearIncreaserGame;
        isEffectAbsorberGame = level.isEffectAbsorberGame;
        isClearCageGame = level.isClearCageGame;
        isClearFixedMultiBlocker = level.isClearFixedMultiBlocker;
        isClearBoosterEffectAbsorberGame = level.isClearBoosterEffectAbsorberGame;
        isClearBigBlokcerGame = level.isClearBigBlokcerGame;
        isClearNormalBlockGame = level.isClearNormalBlockGame;
        isCollectSinkerGame = level.isCollectSinkerGame;
        isCollectBoosterGame = level.isCollectBoosterGame;
        isClearClimberGame = level.isClearClimberGame;
        iscaveBossGame = level.iscaveBossGame;
        isClearColorMatchningBlockerGame = level.isClearColorMatchningBlockerGame;
        isClearBoosterAffectedBlockerGame = level.isClearBoosterAffectedBlockerGame;
        isClearBoosterEffectAbsorber2Game = level.isClearBoosterEffectAbsorber2Game;
        isClearBigBurstBlockerGame = level.isClearBigBurstBlockerGame;
        isClearHiddenGame = level.isClearHiddenGame;
        isSpreaderGame = level.isSpreaderGame;
        isClearPuzzleGame = level.isClearPuzzleGame;

        #endregion

        #region Win Logic

        // Range attributes only constrain inspector editing, so values copied here are taken as
        // stored in the level, even outside 1 to 81.
        TimeGiven = level.givenTime;
        allowedMoves = level.allowedMoves;

        author = level.author;

        scoreRequiredWin = level.scoreRequiredWin;
        scoreEndsGame = level.scoreEndsGame;
        // Initilizing scoreToReach with 3 slots of values because 1st slot is score to reach, 2nd slot is score milestone 2, 3rd slot is score milestone 3
        if (level.scoreToReach == null)
        {
            // A new array is all zeros, so a level without scores loads targets of 0. A non-null
            // array must already hold at least three entries for the next line's reads.
            level.scoreToReach = new int[3];
        }
        scoreToReach = level.scoreToReach[0]; scoreMilestone2 = level.scoreToReach[1]; scoreMilestone3 = level.scoreToReach[2];

        shadesRequiredWin = level.shadesRequiredWin;
        shadesEndsGame = level.shadesEndsGame;

        chocolateRequiredWin = level.chocolateRequiredWin;
        chocolateEndsGame = level.chocolateEndsGame;

        typesRequiredWin = level.typesRequiredWin;
        // The level stores this flag as typesEndsGame, while this component calls it typeEndsGame.
        typeEndsGame = level.typesEndsGame;

        // numToGet Array always 7 routine.
        if (level.numToGet == null)
        {
            level.numToGet = new int[7];
        }
        else if (level.numToGet.Length != 7)
        {
            // Any other length is rebuilt at seven. Shorter arrays are padded with zeros and
            // longer ones are cut. For example, {3, 4, 0, 2, 1} becomes {3, 4, 0, 2, 1, 0, 0}, and
            // a nine-entry array keeps only its first seven.
            int[] prevNumToGets = level.numToGet;
            level.numToGet = new int[7];

            for (int i = 0; i < 7; i++)
            {
                if (i < prevNumToGets.Length)
                    level.numToGet[i] = prevNumToGets[i];
                else
                    level.numToGet[i] = 0;
            }
        }

        // This is a reference assignment, so inspector edits change level.numToGet directly.
        numToGet = level.numToGet;
        
        sinkerEnable = level.sinkerEnable;
        treasureRequiredWin = level.treasureRequiredWin;
        treasureEndsGame = level.treasureEndsGame;

        if (isCollectSinkerGame == true)
        {
        }
        // These come from the level's separate sinker fields, not from level.sinkers. That array
        // is only written, in GetConditionsInspector.
        sinker1 = level.sinker1;
        sinker2 = level.sinker2;
        sinker3 = level.sinker3;
        sinker4 = level.sinker4;
        sinker5 = level.sinker5;
        sinker6 = level.sinker6;

        sinkerMaxOnScreen = level.sinkerMaxOnScreen;
        sinkerGenerateCount = level.sinkerGenerateCount;

        // 잠수펭귄의 경우 여러가지 형태를 가지고 있어 다른 방식으로 초기화
        if (level.sinkers == null)
            level.sinkers = new int[6];

        // Only a five-entry array is widened to six. Any other non-null length is left unchanged.
        if (level.sinkers.Length == 5)
        {
            int[] prevSinkers = new int[5];
            prevSinkers = level.sinkers;
            level.sinkers = null;
            level.sinkers = new int[6];

            level.sinkers[0] = prevSinkers[0];
            level.sinkers[1] = prevSinkers[1];
            level.sinkers[2] = prevSinkers[2];
            level.sinkers[3] = prevSinkers[3];
            level.sinkers[4] = prevSinkers[4];
            level.sinkers[5] = 0; // Newly added slot is 0
        }

        if (level.specialPieces == null)
        {
            level.specialPieces = new int[14];
        }
        else if (level.specialPieces.Length != 14)
        {
            // Old entries keep their indices, and the new tail slots stay 0. The copy loops over
            // the old length, so it expects an array shorter than 14.
            int[] prevSpecialPieces = level.specialPieces;
            level.specialPieces = new int[14];

            for (int i = 0; i < prevSpecialPieces.Length; i++)
            {
                level.specialPieces[i] = prevSpecialPieces[i];
            }
        }
        // Shared by reference with the level, like most arrays here.
        specialPieces = level.specialPieces;

        climberMaxOnScreen = level.climberMaxOnScreen;
        climberTargetCount = level.climberTargetCount;
        climberspawnInterval = level.climberspawnInterval;

        randomchangerEnable = level.randomchangerEnable;
        randomchangerGenerateInterval = level.randomchangerGenerateInterval;
        randomchangerMinNumber = level.randomchangerMinNumber;
        randomchangerMaxNumber = level.randomchangerMaxNumber;
        randomChangerGenerateCount = level.randomChangerGenerateCount;

        if (level.randomchangerConvertProbability == null)
        {
            // A missing table gets this fixed 19-entry default.
            level.randomchangerConvertProbability = new int[]{100, 100, 30, 40, 40, 10, 80, 80, 60, 30,
                                                             10, 80, 0, 0, 80, 40, 0, 70, 30};
        }
        else if (level.randomchangerConvertProbability.Length != 19)
        {
            int[] prev = level.randomchangerConvertProbability;

            // Any length other than 19 is rebuilt from the first 18 old entries plus 30 in the
            // last slot. The old array therefore needs at least 18 entries. An 18-entry table
            // gains one slot, and a 20-entry table loses its last two.
            level.randomchangerConvertProbability
                = new int[]{prev[0], prev[1], prev[2], prev[3], prev[4], prev[5], prev[6], prev[7],
                              prev[8], prev[9], prev[10], prev[11], prev[12], prev[13], prev[14], prev[15], prev[16], prev[17],30 };
        }
        randomchangerConvertProbability = level.randomchangerConvertProbability;

        chameleonEnable = level.chameleonEnable;
        chameleonGenerateInterval = level.chameleonGenerateInterval;
        chameleonMinNumber = level.chameleonMinNumber;
        chameleonMaxNumber = level.chameleonMaxNumber;
        chameleonGenerateCount = level.chameleonGenerateCount;
        if (level.chameleonSpawnColumn == null)
            level.chameleonSpawnColumn = new int[9] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        chameleonSpawnColumn = level.chameleonSpawnColumn;


        cavebossHealth = level.cavebossHealth;
        cavebossAttackInterval = level.cavebossAttackInterval;
        cavebossAttackerDropProbability = level.cavebossAttackerDropProbability;
        cavebossAttackerMinNumber = level.cavebossAttackerMinNumber;
        cavebossAttackerMaxNumber = level.cavebossAttackerMaxNumber;
        cavebossAttackMinNumber = level.cavebossAttackMinNumber;
        cavebossAttackMaxNumber = level.cavebossAttackMaxNumber;

        if (level.bossAttackBlocks == null)
        {
            level.bossAttackBlocks = new bool[14];
        }
        else if (level.bossAttackBlocks.Length != 14)
        {
            // The array is padded or truncated to 14. Slots beyond the old length become false, so
            // an 8-entry array keeps its 8 flags and gains 6 false ones.
            bool[] prev = level.bossAttackBlocks;

            level.bossAttackBlocks = new bool[14];
            for (int i = 0; i < 14; i++)
            {
                if (i < prev.Length)
                {
                    level.bossAttackBlocks[i] = prev[i];
                }
                else
                {
                    level.bossAttackBlocks[i] = false;
                }
            }
        }
        bossAttackBlocks = level.bossAttackBlocks;


        if (level.cavebossAttackerSpawnColumn == null)
            level.cavebossAttackerSpawnColumn = new int[9] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        cavebossAttackerSpawnColumn = level.cavebossAttackerSpawnColumn;

        if (level.cavebossAttackProbability == null)
            level.cavebossAttackProbability = new int[13];
        else if (level.cavebossAttackProbability.Length != 13)
        {
            // Old values keep their indices in a 13-entry array, and the loop runs over the old
            // length, so a shorter source is expected. The array starts zeroed, so the last-slot
            // write below stores 0 where, for a 12-entry source, the slot was already 0.
            int[] prev = level.cavebossAttackProbability;
            level.cavebossAttackProbability = new int[13];

            for (int i = 0; i < prev.Length; i++)
            {
                level.cavebossAttackProbability[i] = prev[i];
            }
            level.cavebossAttackProbability[level.cavebossAttackProbability.Length - 1] = 0;
        }

        cavebossAttackProbability = level.cavebossAttackProbability;

        if (level.normalProbability == null)
        {
            // A missing table gets six entries of 100 followed by a 0.
            level.normalProbability = new int[] { 100, 100, 100, 100, 100, 100, 0 };
        }
        else if (level.normalProbability.Length != 7)
        {
            // Any other length keeps the first six entries and sets the seventh to 0. The source
            // must have at least six entries.
            int[] prevNormals = level.normalProbability;
            level.normalProbability = new int[] { prevNormals[0], prevNormals[1], prevNormals[2], prevNormals[3], prevNormals[4], prevNormals[5], 0 };
        }
        // Duplicating int[] to List of int value.
        normalProbability = new List<int>(level.normalProbability);

        sinkerGenerateInterval = level.sinkerGenerateInterval;
        effectAbsorberTargetCount = level.effectAbsorberTargetCount;

        colorMatchBlockerTargetCount = level.colorMatchBlockerTargetCount;

        boosterAffectedBlockerTargetNumber = level.boosterAffectedBlockerTargetNumber;

        effectAbsorber3TargetNumber = level.effectAbsorber3TargetNumber;

        bombJumperFillingCount = level.bombJumperFillingCount;

        openerEnable = level.openerEnable;
        openerGenerateInterval = level.openerGenerateInterval;
        openerMinNumber = level.openerMinNumber;
        openerMaxNumber = level.openerMaxNumber;
        openerGenerateCount = level.openerGenerateCount;

        blockSpreaderCount = level.blockSpreaderCount;
        // A missing selection becomes six false flags. An existing array is shared whatever its
        // length.
        if (level.isSelectedMice == null)
            level.isSelectedMice = new bool[6];
        else
        {
        }

        isSelectedMice = level.isSelectedMice;

        puzzleTargetNumber = level.puzzleTargetNumber;

        // special item offering game
        isSpecialItemOfferGame = level.isSpecialItemOfferGame;
        // When the flag is false, the three offer values and the cell list keep whatever this
        // component already held.
        if (isSpecialItemOfferGame)
        {
            collectedColorForSpecialOffer = level.collectedBlockForSpecialOffer;
            howManyTargetBlockForSpecialOffer = level.howManyTargetBlockForSpecialOffer;
            specialOfferBlock = level.specialOfferBlock;
            // A null cell list in the level leaves the current 18-entry array in place, either the
            // default of all -1 or one from an earlier level.
            if (level.specialOfferReceiveCells != null)
            {
                specialOfferReceiveCells = level.specialOfferReceiveCells;
            }
        }

        #endregion
    }

    /// <summary>
    /// Writes every field back into the given level and returns that same instance. Arrays are
    /// handed over by reference, so the level and this component share them afterwards. It indexes
    /// into level.scoreToReach and level.sinkers, so those must already have three and six slots.
    /// </summary>
    public Data.Level GetConditionsInspector(Data.Level level)
    {
        Debugger.Assert(level != null, "EditWinningConditions.GetConditionsInspector level is null");

        #region Winning Condition

        level.effectAbsorberEnable = effectAbsorberEnable;
        level.effectAbsorberGenerateInterval = effectAbsorberGenerateInterval;
        level.effectAbsorberMinNumber = effectAbsorberMinNumber;
        level.effectAbsorberMaxNumber = effectAbsorberMaxNumber;
        level.effectAbsorberGenerateCount = effectAbsorberGenerateCount;
        level.moveBombEnable = moveBombEnable;
        level.moveBombGenerateInterval = moveBombGenerateInterval;
        level.moveBombMinNumber = moveBombMinNumber;
        level.moveBombMaxNumber = moveBombMaxNumber;
        level.moveBombGenerateCount = moveBombGenerateCount;
        level.defaultFallBackTime = defaultFallBackTime;

        level.isTimerGame = isTimerGame;
        level.isMaxMovesGame = isMaxMovesGame;

        level.effectAbsorber2Enable = effectAbsorber2Enable;
        level.effectAbsorber2GenerateInterval = effectAbsorber2GenerateInterval;
        level.effectAbsorber2MinNumber = effectAbsorber2MinNumber;
        level.effectAbsorber2MaxNumber = effectAbsorber2MaxNumber;
        level.effectAbsorber2GenerateCount = effectAbsorber2GenerateCount;

        level.effectAbsorber3Enable = effectAbsorber3Enable;
        level.effectAbsorber3Interval = effectAbsorber3Interval;
        level.effectAbsorber3MinNumber = effectAbsorber3MinNumber;
        level.effectAbsorber3MaxNumber = effectAbsorber3MaxNumber;
        level.effectAbsorber3GenerateCount = effectAbsorber3GenerateCount;

        level.isClearUnderLayerGame = isClearUnderLayerGame;
        level.isClearIncreaserGame = isClearIncreaserGame;
        level.isEffectAbsorberGame = isEffectAbsorberGame;
        level.isClearCageGame = isClearCageGame;
        level.isClearFixedMultiBlocker = isClearFixedMultiBlocker;
        level.isClearBoosterEffectAbsorberGame = isClearBoosterEffectAbsorberGame;
        level.isClearBigBlokcerGame = isClearBigBlokcerGame;
        level.isClearNormalBlockGame = isClearNormalBlockGame;
        level.isCollectSinkerGame = isCollectSinkerGame;
        level.isCollectBoosterGame = isCollectBoosterGame;
        level.isClearClimberGame = isClearClimberGame;
        level.iscaveBossGame = iscaveBossGame;
        level.isClearColorMatchningBlockerGame = isClearColorMatchningBlockerGame;
        level.isClearBoosterAffectedBlockerGame = isClearBoosterAffectedBlockerGame;
        level.isClearBoosterEffectAbsorber2Game = isClearBoosterEffectAbsorber2Game;
        level.isClearBigBurstBlockerGame = isClearBigBurstBlockerGame;
        level.isClearHiddenGame = isClearHiddenGame;
        level.isSpreaderGame = isSpreaderGame;
        level.isClearPuzzleGame = isClearPuzzleGame;

        #endregion

        #region Win Logic

        level.givenTime = TimeGiven;
        level.allowedMoves = allowedMoves;
        level.author = author;

        level.scoreRequiredWin = scoreRequiredWin;
        level.scoreEndsGame = scoreEndsGame;
        // Writes into the existing scoreToReach array rather than replacing it. A null or shorter
        // array fails here.
        level.scoreToReach[0] = scoreToReach; level.scoreToReach[1] = scoreMilestone2; level.scoreToReach[2] = scoreMilestone3;

        level.shadesRequiredWin = shadesRequiredWin;
        level.shadesEndsGame = shadesEndsGame;

        level.chocolateRequiredWin = chocolateRequiredWin;
        level.chocolateEndsGame = chocolateEndsGame;

        level.typesRequiredWin = typesRequiredWin;
        level.typesEndsGame = typeEndsGame;
        // For a level that went through SetConditionsInspector, this is usually the same array
        // object already held by the level.
        level.numToGet = numToGet;

        level.sinkerEnable = sinkerEnable;
        level.treasureRequiredWin = treasureRequiredWin;
        level.treasureEndsGame = treasureEndsGame;
        level.sinker1 = sinker1;
        level.sinker2 = sinker2;
        level.sinker3 = sinker3;
        level.sinker4 = sinker4;
        level.sinker5 = sinker5;
        level.sinker6 = sinker6;

        // The six sinker fields are copied in order into the existing sinkers array, which needs
        // at least six slots. SetConditionsInspector guarantees this only when that array was null
        // or had five entries.
        level.sinkers[0] = sinker1;
        level.sinkers[1] = sinker2;
        level.sinkers[2] = sinker3;
        level.sinkers[3] = sinker4;
        level.sinkers[4] = sinker5;
        level.sinkers[5] = sinker6;

        level.sinkerMaxOnScreen = sinkerMaxOnScreen;
        level.sinkerGenerateCount = sinkerGenerateCount;

        level.specialPieces = specialPieces;

        level.climberMaxOnScreen = climberMaxOnScreen;
        level.climberTargetCount = climberTargetCount;
        level.climberspawnInterval = climberspawnInterval;

        level.randomchangerEnable = randomchangerEnable;
        level.randomchangerGenerateInterval = randomchangerGenerateInterval;
        level.randomchangerMinNumber = randomchangerMinNumber;
        level.randomchangerMaxNumber = randomchangerMaxNumber;
        level.randomChangerGenerateCount = randomChangerGenerateCount;
        level.randomchangerConvertProbability = randomchangerConvertProbability;

        level.chameleonEnable = chameleonEnable;
        level.chameleonGenerateInterval = chameleonGenerateInterval;
        level.chameleonMinNumber = chameleonMinNumber;
        level.chameleonMaxNumber = chameleonMaxNumber;
        level.chameleonGenerateCount = chameleonGenerateCount;
        level.chameleonSpawnColumn = chameleonSpawnColumn;

        level.cavebossHealth = cavebossHealth;
        level.cavebossAttackInterval = cavebossAttackInterval;

        level.cavebossAttackerDropProbability = cavebossAttackerDropProbability;
        level.cavebossAttackerMinNumber = cavebossAttackerMinNumber;
        level.cavebossAttackerMaxNumber = cavebossAttackerMaxNumber;
        level.cavebossAttackMinNumber = cavebossAttackMinNumber;
        level.cavebossAttackMaxNumber = cavebossAttackMaxNumber;

        level.cavebossAttackProbability = cavebossAttackProbability;

        level.cavebossAttackerSpawnColumn = cavebossAttackerSpawnColumn;
        level.bossAttackBlocks = bossAttackBlocks;

        // ToArray creates a new array each time. If the list is null, the level keeps its previous
        // normalProbability.
        if (normalProbability != null)
            level.normalProbability = normalProbability.ToArray();
        else
        {
        }

        level.sinkerGenerateInterval = sinkerGenerateInterval;
        level.effectAbsorberTargetCount = effectAbsorberTargetCount;

        level.colorMatchBlockerTargetCount = colorMatchBlockerTargetCount;

        level.boosterAffectedBlockerTargetNumber = boosterAffectedBlockerTargetNumber;

        level.effectAbsorber3TargetNumber = effectAbsorber3TargetNumber;

        level.bombJumperFillingCount = bombJumperFillingCount;

        level.openerEnable = openerEnable;
        level.openerGenerateInterval = openerGenerateInterval;
        level.openerMinNumber = openerMinNumber;
        level.openerMaxNumber = openerMaxNumber;
        level.openerGenerateCount = openerGenerateCount;

        level.blockSpreaderCount = blockSpreaderCount;
        level.puzzleTargetNumber = puzzleTargetNumber;

        level.isSelectedMice = isSelectedMice;

        // special item offering game
        level.isSpecialItemOfferGame = isSpecialItemOfferGame;
        // With the flag off, the level's previous special-offer values stay as they were.
        if (isSpecialItemOfferGame)
        {
            level.collectedBlockForSpecialOffer = collectedColorForSpecialOffer;
            level.howManyTargetBlockForSpecialOffer = howManyTargetBlockForSpecialOffer;
            level.specialOfferBlock = specialOfferBlock;
            // The level and this component now share one array, so the filtering below also
            // rewrites the component's own cells.
            level.specialOfferReceiveCells = specialOfferReceiveCells;
            
            // LocationData Filtering. Must ahve value of -1 or real cell on 9x9 board.
            int cellValue_x0 = 0; int cellValue_y0 = 8;
            for (int i = 0; i < 18; i += 2)
            {
                int x = specialOfferReceiveCells[i]; int y = specialOfferReceiveCells[i + 1];
                // A pair is cleared if either coordinate is off the board. For example, (3, 9)
                // becomes (-1, -1) because 9 > 8, (2, 5) is kept, and an empty pair (-1, -1) fails
                // the lower bound and is written back as -1, -1.
                if (x > cellValue_y0 || y > cellValue_y0 || x < cellValue_x0 || y < cellValue_x0)
                {
                    level.specialOfferReceiveCells[i] = -1; level.specialOfferReceiveCells[i + 1] = -1;
                }
                else
                {
                    // The in-range pair is written back unchanged.
                    level.specialOfferReceiveCells[i] = x; level.specialOfferReceiveCells[i + 1] = y;
                }
            }
        }
        #endregion

        // This is the same object that was passed in, now updated.
        return level;
    }
}
