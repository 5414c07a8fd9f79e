/*
 * Runs one play session of a level. On entry it may first play an intro cut scene. It then
 * subscribes to game relay events, readies the game manager with the level and a per-level random
 * seed, and starts play once the mission ribbon popup closes. The game-over handler branches into
 * the clear, continue or fail popups, which update saved records, send analytics events and then
 * replay the level, load another one or return to the world scene through ChangeScene. The relay
 * subscriptions added in ReadyForStartGame are removed in OnLeaveScene, so the two must stay
 * paired.
 */
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;
using PriveLio;
using Data;

public class PlaySceneHandler : MonoBehaviour, IGameScene, IHandlerBase
{
    /// <summary>
    /// Reads JMFUtils.GM on each access, so GM and JMFUtils.GM in this class refer to the same
    /// manager object.
    /// </summary>
    private GameManager GM { get { return JMFUtils.GM; } }
    /// <summary>
    /// Awake stores this camera's starting local position, and Repositioning moves the camera from
    /// that base.
    /// </summary>
    public Camera cam;
    /// <summary>
    /// ReadyForStartGame places this object at board cell [0,0] with z set to 3.
    /// </summary>
    public GameObject shadowArea;
    /// <summary>
    /// ReadyForStartGame sets its y to 4.5 board cell sizes.
    /// </summary>
    public GameObject topMask;
    public tk2dSprite background;
    /// <summary>
    /// Played only for global level 1 while that level is still uncleared.
    /// </summary>
    public CutSceneAnimation cutSceneAnimation;

    /// <summary>
    /// Holds one goal's target and how much of it was reached. SendLevelQualityLog sums these to
    /// get a progress percentage for a failed game.
    /// </summary>
    public class MissionInfoForLog
    {
        public string missionName;
        public int targetCount;
        public int attainmentCount;
    }

    /// <summary>
    /// Set by ReadyGame and ResetGame; every later step reads and writes records through it.
    /// </summary>
    Data.Level currentLevel;
    /// <summary>
    /// Copied from the data container's current theme after ReadyGame has updated that theme.
    /// </summary>
    Data.Theme currentTheme;
    /// <summary>
    /// Fixed base for Repositioning, so repeated calls do not add their offsets on top of one
    /// another.
    /// </summary>
    Vector3 camOrgPos;
    /// <summary>
    /// Moves left when the bonus phase starts, written only in OnStartBonus and reported in the win
    /// logs.
    /// </summary>
    int remainMove;
    /// <summary>
    /// Cleared in OnGameReady, set by MarkOnUseItem, and reported as 1 or 0 in the clear log.
    /// </summary>
    bool didUseItem;
    /// <summary>
    /// Seed chosen by UpdateRandomSeed. On tutorial levels that method returns before assigning it,
    /// so the value from the previous level stays.
    /// </summary>
    int currentSeed;
    /// <summary>
    /// True only when the latest win was the level's first clear; GoToNextLevel uses it to pick
    /// between the world map and a direct level load.
    /// </summary>
    bool isWorldMove;

    void Awake()
    {
        Director.InspectPublicField(this);
        // Captured once, before any call to Repositioning changes the camera position.
        camOrgPos = cam.transform.localPosition;
    }

    //Data Binding
    public void DoDataExchange()
    {

    }

    //IGameScene Implements
    public void OnEnterScene(object param)
    {
        // The cast on the next lines needs a Data.Level; any other type makes that cast throw an
        // InvalidCastException.
        Debugger.Assert(param is Data.Level, "PlaySceneHandler.OnEnterScene : Param is wrong.");
        Scene.Unlock();

        Data.Level level = (Data.Level)param;
        // The first global level plays the cut scene until it has been cleared once. The game is
        // then readied in the cut scene's completion callback, and in every other case it is
        // readied at once.
        if (level.GlobalIndex == 1 && !level.record.Cleared)
        {
            // Width divided by height of the tk2d screen extents. For example, 720 by 1280 gives
            // 0.5625.
            float cameraAspect = cam.GetComponent<tk2dCamera>().ScreenExtents.width / cam.GetComponent<tk2dCamera>().ScreenExtents.height;
            cutSceneAnimation.StartCutScene(cameraAspect, () =>
            {
                ReadyForStartGame(param);
            });
        }
        else
        {
            ReadyForStartGame(param);
        }
    }

    //IGameScene Implements
    public void OnLeaveScene()
    {
        // Undoes the setup done in ReadyForStartGame.
        Scene.CloseOverlay("PlayOverlay");

        // Each += in ReadyForStartGame adds another handler. Without these removals, entering the
        // scene again would call OnGameOver and the others more than once.
        JMFRelay.OnGameOver -= OnGameOver;
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnStartBonus -= OnStartBonus;

        // Resets the continue counter so the next session starts without earlier continues counted
        // against the limit of three.
        JMFUtils.GM.CountinueCount = 0;
        TutorialOverlayHandler.Deactivate();

        if (Yeti.Current != null)
            Yeti.Current.Recycle();
    }

    void OnEscape()
    {
        // Escape does something only during active play, and not while a tutorial overlay is
        // showing.
        if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY)
            return;
        else if (TutorialOverlayHandler.IsActive())
            return;

        // The game is paused before the quit popup opens. The popup result then either resumes
        // play or quits.
        PauseGame();
        Scene.ShowPopup("QuitPopup", null, (param) => {
            QUIT_RESULT result = (QUIT_RESULT)param;
            //게임 재시작
            if (result == QUIT_RESULT.CONTINUE)
                ResumeGame();
            //게임 종료
            else
                QuitGame();
        });
    }


    /// <summary>
    /// Shows the play overlay, subscribes to the relay events and readies the level before anything
    /// reads currentLevel. Play itself begins only when the mission ribbon popup closes.
    /// </summary>
    void ReadyForStartGame(object param)
    {
        Scene.ShowOverlay("PlayOverlay", null);
        JMFRelay.OnGameOver += OnGameOver;
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnStartBonus += OnStartBonus;

        // ReadyGame sets currentLevel and the container's current theme, so this call has to come
        // before the ribbon info and currentTheme are filled in below.
        ReadyGame(param as Data.Level);

        RibbonInfo info = new RibbonInfo();
        info.type = RIBBON_TYPE.MISSION;
        info.level = currentLevel;
        currentTheme = DataContainer<Data.Root>.Data.currentTheme;

        Scene.ShowPopup("RibbonPopup", info, (param2) =>
        {
            StartGame();
        });

        // Takes the position of board cell [0,0] from the manager after ReadyGame has reset the
        // board.
        Vector3 shadowPos = JMFUtils.GM[0, 0].LocalPosition;
        shadowPos.z = 3;
        shadowArea.transform.localPosition = shadowPos;
        Vector3 topMaskPos = topMask.transform.localPosition;
        // For example, a cell size of 1 puts the mask at y = 4.5.
        topMaskPos.y = JMFUtils.GM.Size * 4.5f;
        topMask.transform.localPosition = topMaskPos;

        // Hidden levels use the second track. The IsPlaying checks keep a track that is already
        // playing from restarting.
        if (BMSoundHelper.EnableBGM)
        {
            if (currentLevel.Type == Data.LEVEL_TYPE.HIDDEN)
            {
                if (!BMSoundHelper.IsPlaying("play_bgm2"))
                {
                    BMSoundHelper.PlayBGM("play_bgm2", 0, true, true);
                }
            }
            else
            {
                if (!BMSoundHelper.IsPlaying("play_bgm"))
                {
                    BMSoundHelper.PlayBGM("play_bgm", 0, true, true);
                }
            }
        }

        // Stores the level and theme indices on Director when play begins, before any result is
        // known.
        Director.currentClearedLevelIndex = currentLevel.Index;
        Director.currentClearedThemeIndex = currentTheme.Index;

        Scene.SendMessage<PlayOverlayHandler>("CheckUnlockItem");
    }
    void PauseGame()
    {
        JMFUtils.GM.Pause();
    }
    void ResumeGame()
    {
        JMFUtils.GM.Resume();
    }
    /// <summary>
    /// Ends the stage event, ends the game with the QUIT reason, counts a failure, sends the fail
    /// logs and returns to the world scene with "NONE".
    /// </summary>
    void QuitGame()
    {
        DWATTHelper.endStageEvent(false, 0, 0f);
        GM.EndGame(GAMEOVER_REASON.QUIT);
        IncreaseFailCount();

        SendClearLog(false);
        SendLevelQualityLog(false);

        ChangeScene("WorldScene", "NONE");
    }


    /// <summary>
    /// Coins for each grade step: the first entry is for grade 1, the second for grade 2 and the
    /// third for grade 3.
    /// </summary>
    readonly static int[] ACHIEVE_COIN = new int[] { 2, 4, 8 };

    /// <summary>
    /// Handles a relay game-over for both wins and losses, and always returns 0.
    /// </summary>
    int OnGameOver(bool isWin, int grade, int score)
    {
        if (isWin)
        {
            // Read before Cleared is set to true below; after that assignment both this flag and
            // isWorldMove could no longer tell a first clear from a repeat.
            bool isFirstClear = !currentLevel.record.Cleared;

            if (currentLevel.record.Cleared)
                isWorldMove = false;
            else
                isWorldMove = true;

            currentLevel.record.Cleared = true;

            int gainCoin = 0;
            // The previous best grade, taken before the record is raised, so the clear popup can
            // show the old grade next to the new one.
            int prevGrade = currentLevel.record.Grade;
            string missionName = string.Format("Stage_{0}", currentLevel.GlobalIndex);

            // When the last level of a theme is cleared and another theme follows, that next theme
            // is opened and saved.
            if (currentLevel.Next == null && DataContainer<Data.Root>.Data.currentTheme.Next != null)
            {
                DataContainer<Data.Root>.Data.currentTheme.Next.record.IsOpened = true;
                DataContainer<Data.Root>.Data.currentTheme.Next.SaveContext();
            }

            //1회성 획득보상
            for (int i = 0; i < ACHIEVE_COIN.Length; i++)
            {
                if (i < grade)
                    gainCoin += ACHIEVE_COIN[i];

                if (i < currentLevel.record.Grade)
                    gainCoin -= ACHIEVE_COIN[i];
            }

            // Stored grade and score only ever rise, and the cleared-level event fires only when
            // the grade improves.
            if (grade > currentLevel.record.Grade)
            {
                currentLevel.record.Grade = grade;
                JMFRelay.FireOnClearedLevel(currentLevel);
            }
            if (score > currentLevel.record.Score)
                currentLevel.record.Score = score;
            // The saved total of cleared levels only grows, up to the container's computed count.
            if (DataContainer<Data.Root>.Data.TotalClearedLevelCount > DataContainer<Data.Root>.Data.gameData.record.TotalClearedLevelCount)
            {
                DataContainer<Data.Root>.Data.gameData.record.TotalClearedLevelCount = DataContainer<Data.Root>.Data.TotalClearedLevelCount;
            }

            DWATTHelper.logEvent("RemainMove", remainMove.ToString(), missionName);
            DWATTHelper.logEvent("Score", score.ToString(), missionName);

            // Saves the level record after all its fields above have been updated.
            currentLevel.SaveContext();

            RibbonInfo info = new RibbonInfo();
            info.type = RIBBON_TYPE.COMPLETE;

            ShowClearPopup(prevGrade, grade, score);

            // Sent before IncreaseWinCount resets StraightFailCount, so a first-clear log still
            // carries the number of failures that led up to this win.
            SendClearLog(isWin, isFirstClear);
            SendLevelQualityLog(isWin);

            IncreaseWinCount();

            JMFUtils.GM.CountinueCount = 0;
        }
        else
        {
            isWorldMove = false;

            // Up to three continues are offered. A game that ended with no more matches possible
            // goes straight to the fail popup, as does a fourth loss, when CountinueCount is
            // already 3.
            if(JMFUtils.GM.CountinueCount < 3 && JMFUtils.GM.GameoverReason != GAMEOVER_REASON.NO_MORE_TO_MATCH)
                ShowContinuePopup(score);
            else
                ShowFailPopup(score);

            // Runs on every loss here, even if the player then accepts a continue.
            IncreaseFailCount();
        }

        // Saved for wins and losses alike.
        PlayerPrefs.SetInt("LastPlayedGlobalIndex", currentLevel.GlobalIndex);

        return 0;
    }
    /// <summary>
    /// Sends the "ClearState" or "FailState" event. The mission type is the first matching flag in
    /// the fixed order below, so a level with several goal flags reports only the first one. Levels
    /// with none report "MOVE".
    /// </summary>
    void SendClearLog(bool isWin, bool isFirstClear = false)
    {
        string missionName = string.Empty;
        string missionAttainment = string.Empty;
        if (GM.CurrentLevel.isClearUnderLayerGame)
        {
            missionName = "ICE";
            missionAttainment = string.Format("{0}:{1}", currentLevel.backlayersCount, GM.ShadedCount);
        }
        else if (GM.CurrentLevel.isClearIncreaserGame)
        {
            missionName = "SNOWMAN";
            missionAttainment = string.Format("{0}:{1}", currentLevel.SnowmanCount, Mathf.Min(currentLevel.SnowmanCount, Panel.TotalCount_Increaser));
        }
        else if (GM.CurrentLevel.isEffectAbsorberGame)
        {
            missionName = "SPIRALSNOW";
            missionAttainment = string.Format("{0}:{1}", currentLevel.DefaultBlockerCount, SpiralSnow.TotalCount);
        }
        else if (GM.CurrentLevel.isClearCageGame)
        {
            missionName = "CAGE";
            missionAttainment = string.Format("{0}:{1}", currentLevel.CageCount, CagePanel.TotalCount);
        }
        else if (GM.CurrentLevel.isClearFixedMultiBlocker)
        {
            missionName = "SNOW";
            missionAttainment = string.Format("{0}:{1}", currentLevel.SnowCount, SnowPanel.TotalCount);
        }
        else if (GM.CurrentLevel.isClearNormalBlockGame)
        {
            missionName = "JEWEL";
            // One "target:count" pair per block color, joined by commas. For example, targets
            // {10,0} with counts {4,2} give "10:4,0:2".
            for (int i = 0; i < currentLevel.numToGet.Length; i++)
            {
                if (i > 0)
                    missionAttainment += ",";
                missionAttainment += string.Format("{0}:{1}", currentLevel.numToGet[i], GM.blockMatchCounts[i]);
            }
        }
        else if (GM.CurrentLevel.isCollectSinkerGame)
        {
            missionName = "INGREDIENT";
            missionAttainment = string.Format("{0}:{1},{2}:{3}",
                currentLevel.sinker1, currentLevel.sinker1 - GM.IcePopCollectCount,
                currentLevel.sinker2, currentLevel.sinker2 - GM.IcecreamConeCollectCount);
        }
        else if (GM.CurrentLevel.isCollectBoosterGame)
        {
            missionName = "SPECIAL_JEWEL";
            for (int i = 0; i < currentLevel.specialPieces.Length; i++)
            {
                if (i > 0)
                    missionAttainment += ",";
            }
        }
        else if (GM.CurrentLevel.isClearClimberGame)
        {
            missionName = "PENGUIN";
            missionAttainment = string.Format("{0}:{1}",
                currentLevel.climberTargetCount, JMFUtils.GM.PenguinMatchCount);
        }
        else if (GM.CurrentLevel.iscaveBossGame)
        {
            missionName = "YETI";
            missionAttainment = string.Format("{0}:{1}",
                currentLevel.cavebossHealth, currentLevel.cavebossHealth - GM.YetiHealth);
        }
        else if (GM.CurrentLevel.isClearBoosterEffectAbsorberGame)
        {
            missionName = "BLUEBERRYPUDDING";
            missionAttainment = string.Format("{0}:{1}",
                currentLevel.BlueberryPuddingCount, BlueberryPuddingPiece.TotalCount);
        }
        else
        {
            missionName = "MOVE";
        }

        // For example, global level 12 with seed 37 on a jewel mission gives "Stage_12_37_JEWEL_"
        // followed by the manager's difficulty value.
        string V1 = string.Format("Stage_{0}_{1}_{2}_{3}", currentLevel.GlobalIndex, currentSeed, missionName, JMFUtils.GM.Difficult);
        string V2 = JMFUtils.GM.Score.ToString();       //V: 점수

        if (isWin)
        {
            string V3 = string.Empty;
            V3 = string.Format("{0:}:{1}", currentLevel.allowedMoves, remainMove);  //사용 가능한 턴(이동가능수)
            // The fail count is written only on a first clear, and -1 otherwise. For example, an
            // item used on a first clear after three failures gives "1,3".
            string V4 = string.Format("{0},{1}",
                didUseItem == true ? 1 : 0, isFirstClear == true ? currentLevel.StraightFailCount : -1);    //V: 0=모바일아이템, 부스터, 1=실패회수
            string V5 = JMFUtils.GM.CountinueCount.ToString();

            DWATTHelper.logEvent("ClearState", V1, V2, V3, V4, V5);
        }
        else
        {
            string V3 = string.Empty;
            // Allowed moves and moves left. For example, 25 allowed with 20 used gives "25:5".
            V3 = string.Format("{0}:{1}", currentLevel.allowedMoves, currentLevel.allowedMoves - GM.Moves);    //사용 가능한 턴(이동가능수)
            string V4 = missionAttainment;  //미션 달성 조건
            string V5 = GM.GameoverReason.ToString();
            DWATTHelper.logEvent("FailState", V1, V2, V3, V4, V5);
        }
    }
    /// <summary>
    /// Sends the "LevelQuality" event. Wins score by how few moves were used, and losses by how
    /// much of the goals was reached. The sign of the quality value tells the two cases apart.
    /// </summary>
    void SendLevelQualityLog(bool isWin)
    {
        List<MissionInfoForLog> missionInfoList = GetMissionInfoLog();

        string V1 = currentLevel.GlobalIndex.ToString();      //문제의 레벨      예) stage_1910 = 910      
        string V2 = string.Empty;       //성공유무   예) 1 or 0
        string V3 = string.Empty;       //퀄리티 데이터
        string V4 = string.Empty;       //어느정도의 난이도인지 표시 0~100%   예) 잔여턴 25/25 = 0%, 잔여턴 25/25 = 50%      

        float quality = 0f;

        if (isWin)
        {
            V2 = "1";
            int usedMove = currentLevel.allowedMoves - remainMove;
            // For example, 25 allowed moves with 5 left means 20 used, which is 80%, so the
            // quality is 101 - 80 = 21 and V4 is "80". The Min caps the percentage at 100, so a
            // win's quality never falls below 1.
            quality = 101 - Mathf.Min(((float)usedMove / (float)currentLevel.allowedMoves) * 100, 100);
            V4 = string.Format("{0}", ((float)usedMove / (float)currentLevel.allowedMoves) * 100);
            Debug.Log("UseMove_Succ:" + usedMove + "allowedMoves :" + currentLevel.allowedMoves);
        }
        else
        {
            V2 = "0";

            int totalArray = 0;
            int attainment = 0;
            for (int i = 0; i < missionInfoList.Count; i++)
            {
                totalArray += missionInfoList[i].targetCount;
                attainment += missionInfoList[i].attainmentCount;
            }

            // For example, with targets totalling 20 and 5 reached, that is 25%, so the quality is
            // -(101 - 25) = -76. Progress comes only from the mission list, not from moves.
            // With no listed goal, the target total is 0 and the progress counts as 0%.
            float percent = totalArray > 0 ? ((float)attainment / (float)totalArray) * 100 : 0f;
            // Losses give values from -101 up to -1 while attainment stays within the target, so
            // they never overlap the positive values of wins.
            quality = (101 - percent) * -1;
            V4 = string.Format("{0}", percent);
            Debug.Log("UseMove_Falied:" + attainment + "allowedMoves :" + totalArray);
        }

        // Two decimal places, for example "21.00" or "-76.00".
        V3 = string.Format("{0:F2}", quality);

        DWATTHelper.logEvent("LevelQuality", V1, V2, V3, V4);
        Debug.Log("LevelQuality : V1:" + V1 + "V2:" + V2 + "V3:" + V3 + "V4:" + V4);
    }

    //미션 달성 카운트를 구한다..
    List<MissionInfoForLog> GetMissionInfoLog()
    {
        List<MissionInfoForLog> getMissionInfoLastList = new List<MissionInfoForLog>();

        if (GM.CurrentLevel.isClearUnderLayerGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "ICE";
            info.targetCount = currentLevel.backlayersCount;
            info.attainmentCount = currentLevel.backlayersCount - GM.ShadedCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearIncreaserGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "SNOWMAN";
            info.targetCount = currentLevel.SnowmanCount;
            info.attainmentCount = currentLevel.SnowmanCount - Panel.TotalCount_Increaser;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isEffectAbsorberGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "SPIRALSNOW";
            info.targetCount = currentLevel.effectAbsorberTargetCount;
            info.attainmentCount = currentLevel.effectAbsorberTargetCount - SpiralSnow.TotalCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearCageGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "CAGE";
            info.targetCount = currentLevel.CageCount;
            info.attainmentCount = currentLevel.CageCount - CagePanel.TotalCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearFixedMultiBlocker)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "SNOW";
            info.targetCount = currentLevel.SnowCount;
            info.attainmentCount = currentLevel.SnowCount - SnowPanel.TotalCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearNormalBlockGame)
        {
            // Colors with a target of zero are skipped. Matches beyond the target are capped, so
            // one color cannot raise the failure percentage past its share.
            for (int i = 0; i < currentLevel.numToGet.Length; i++)
            {
                if (currentLevel.numToGet[i] > 0)
                {
                    MissionInfoForLog info = new MissionInfoForLog();
                    info.missionName = string.Format("JEWEL{0}", i);
                    info.targetCount = currentLevel.numToGet[i];
                    info.attainmentCount = JMFUtils.GM.blockMatchCounts[i];

                    if (info.attainmentCount > currentLevel.numToGet[i])
                    {
                        info.attainmentCount = currentLevel.numToGet[i];
                    }

                    getMissionInfoLastList.Add(info);
                }
            }
        }
        if (GM.CurrentLevel.isCollectSinkerGame)
        {
            // Always adds six ingredient entries, one per sinker slot, including slots whose
            // target is zero.
            for (int i = 0; i < 6; i++)
            {
                MissionInfoForLog info = new MissionInfoForLog();
                info.missionName = string.Format("INGREDIENT{0}", i);
                if (i == 0)
                {
                    info.targetCount = currentLevel.sinker1;
                    info.attainmentCount = currentLevel.sinker1 - GM.IcePopCollectCount;
                }
                else if (i == 1)
                {
                    info.targetCount = currentLevel.sinker2;
                    info.attainmentCount = currentLevel.sinker2 - GM.IcecreamConeCollectCount;
                }
                else if (i == 2)
                {
                    info.targetCount = currentLevel.sinker3;
                    info.attainmentCount = currentLevel.sinker3 - GM.TeddyBearCollectCount;
                }
                else if (i == 3)
                {
                    info.targetCount = currentLevel.sinker4;
                    info.attainmentCount = currentLevel.sinker4 - GM.TubeCollectCount;
                }
                else if (i == 4)
                {
                    info.targetCount = currentLevel.sinker5;
                    info.attainmentCount = currentLevel.sinker5 - GM.SandboxCollectCount;
                }
                else if (i == 5)
                {
                    info.targetCount = currentLevel.sinker6;
                    info.attainmentCount = currentLevel.sinker6 - GM.ToyCarCollectCount;
                }
                getMissionInfoLastList.Add(info);
            }
        }
        if (GM.CurrentLevel.isCollectBoosterGame)
        {
            // Only special pieces with a positive target are listed, and their match counts are
            // taken as they are, with no cap.
            for (int i = 0; i < currentLevel.specialPieces.Length; i++)
            {
                if (currentLevel.specialPieces[i] > 0)
                {
                    MissionInfoForLog info = new MissionInfoForLog();
                    info.missionName = string.Format("SPECIAL_JEWEL{0}", i);
                    info.targetCount = currentLevel.specialPieces[i];
                    info.attainmentCount = GM.specialMatchCounts[i];
                    getMissionInfoLastList.Add(info);
                }
            }
        }
        if (GM.CurrentLevel.isClearClimberGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "PENGUIN";
            info.targetCount = currentLevel.climberTargetCount;
            info.attainmentCount = GM.PenguinMatchCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.iscaveBossGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "YETI";
            info.targetCount = currentLevel.cavebossHealth;
            info.attainmentCount = currentLevel.cavebossHealth - GM.YetiHealth;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearBoosterEffectAbsorberGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "BLUEBERRYPUDDING";
            info.targetCount = currentLevel.BlueberryPuddingCount;
            info.attainmentCount = currentLevel.BlueberryPuddingCount - BlueberryPuddingPiece.TotalCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearColorMatchningBlockerGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "COLORBLOCK";
            info.targetCount = currentLevel.colorMatchBlockerTargetCount;
            info.attainmentCount = currentLevel.colorMatchBlockerTargetCount - GM.ColorBlockCollectCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isSpreaderGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "HONEY";
            // Both numbers here come from the game manager, not from the level data.
            info.targetCount = GM.FillableHoneyCount;
            info.attainmentCount = GM.FillableHoneyCount - GM.HoneyCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearPuzzleGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "CLEARPUZZLE";
            info.targetCount = currentLevel.puzzleTargetNumber;
            info.attainmentCount = currentLevel.puzzleTargetNumber - GM.FairyRescueCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearHiddenGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "CLEARHIDDEN";
            info.targetCount = currentLevel.GoldCount;
            info.attainmentCount = currentLevel.GoldCount - GM.GoldCollectCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearBoosterEffectAbsorber2Game)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "CLEARBOOSTER";
            info.targetCount = currentLevel.effectAbsorber3TargetNumber;
            info.attainmentCount = currentLevel.effectAbsorber3TargetNumber - GM.RaspberryMacaroonCollectCount;
            getMissionInfoLastList.Add(info);
        }
        if (GM.CurrentLevel.isClearBoosterAffectedBlockerGame)
        {
            MissionInfoForLog info = new MissionInfoForLog();
            info.missionName = "CLEARBOOSTER2";
            info.targetCount = currentLevel.boosterAffectedBlockerTargetNumber;
            info.attainmentCount = currentLevel.boosterAffectedBlockerTargetNumber - GM.StarFruitTreeCollectCount;
            getMissionInfoLastList.Add(info);
        }

        return getMissionInfoLastList;
    }

    /// <summary>
    /// Runs on the relay's ready event. It clears the item flag for the new attempt and positions
    /// the camera for the current board.
    /// </summary>
    void OnGameReady()
    {
        didUseItem = false;
        Repositioning();
    }

    void OnStartBonus()
    {
        // Clamped so the value is never negative.
        remainMove = Mathf.Max(0, GM.CurrentLevel.allowedMoves - GM.Moves);
    }

    void OnEnableFrogJump(bool enable)
    {
        // Passes the flag on to the play overlay as a board-mask toggle.
        Scene.SendMessage<PlayOverlayHandler>("ShowBoardMask", enable);
    }

    /// <summary>
    /// Shows the clear popup with the previous and new grade and the score, then ends the stage
    /// event as a success.
    /// </summary>
    void ShowClearPopup(int prevGrade, int grade, int score)
    {
        ClearInfo info = new ClearInfo();
        info.level = currentLevel;
        info.prevGrade = prevGrade;
        info.currGrade = grade;
        info.score = score;

        Scene.ShowPopup("ClearPopup", info, ClearCallback);
        DWATTHelper.endStageEvent(true, grade, 0f);
    }

    void ClearCallback(object param)
    {
        Debugger.Assert(param != null, "PlaySceneHandler.ClearCallback param is null");

        // Close returns to the map, next moves on and replay restarts the same level. Any other
        // result does nothing.
        CLEAR_RESULT result = (CLEAR_RESULT)param;
        switch (result)
        {
            case CLEAR_RESULT.CLOSE:
                {
                    GoToWorldMap();
                }
                break;
            case CLEAR_RESULT.NEXT_LEVEL:
                {
                    GoToNextLevel();
                }
                break;
            case CLEAR_RESULT.REPLAY:
                {
                    ResetGame(currentLevel);
                }
                break;
        }
    }
    /// <summary>
    /// After a first clear, control goes through the world scene. It uses "READY", or for a theme's
    /// last level on a multiple of 25 it uses "PORTAL", unless this is the final theme or level,
    /// which uses "NONE". After a repeat clear, the next level loads directly.
    /// </summary>
    void GoToNextLevel()
    {
        int globalIndex = currentLevel.GlobalIndex;
        if (isWorldMove)
        {
            // For example, global level 50 with no next level and more themes after it leads to
            // "PORTAL".
            if (currentLevel.Next == null && currentLevel.GlobalIndex % 25 == 0)
            {
                if (DataContainer<Data.Root>.Data.themes.Length - 1 == DataContainer<Data.Root>.Data.currentTheme.Index || globalIndex >= DataContainer<Data.Root>.Data.TotalLevelCount)
                    ChangeScene("WorldScene", "NONE");
                else
                    ChangeScene("WorldScene", "PORTAL");
            }
            else
            {
                ChangeScene("WorldScene", "READY");
            }
        }
        else
        {
            if ((currentLevel.Next == null && DataContainer<Data.Root>.Data.themes.Length - 1 == DataContainer<Data.Root>.Data.currentTheme.Index) || globalIndex >= DataContainer<Data.Root>.Data.TotalLevelCount)
            {
                ChangeScene("WorldScene", "NONE");
            }
            else
            {
                var maxStartLevelIndex = 0;
                for (int i = 0; i < DataContainer<Data.Root>.Data.themes.Length; i++)
                {
                    for (int j = 0; j < DataContainer<Data.Root>.Data.themes[i].levels.Length; j++)
                    {
                        if (DataContainer<Data.Root>.Data.themes[i].levels[j].Opened)
                        {
                            maxStartLevelIndex = DataContainer<Data.Root>.Data.themes[i].levels[j].Index + DataContainer<Data.Root>.Data.themes[i].baseIndex;
                        }
                    }
                }

                // At the end of a theme, the first level of the next theme loads only if its
                // episode is unlocked by total stars or was already opened. Otherwise control
                // returns to the world scene.
                if (currentLevel.Next == null)
                {
                    // The theme is chosen by the global index that follows the current one.
                    DataContainer<Data.Root>.Data.currentTheme = DataContainer<Data.Root>.Data.GetThemeFromIndex(currentLevel.GlobalIndex + 1);
                    Data.Episode episode = DataContainer<Data.Root>.Data.GetEpisode(DataContainer<Data.Root>.Data.currentTheme, DataContainer<Data.Root>.Data.currentTheme.levels[0]);
                    if (DataContainer<Data.Root>.Data.TotalStarCount >= episode.requireStarCount || episode.record.IsOpened)
                    {
                        ResetGame(DataContainer<Data.Root>.Data.currentTheme.levels[0]);
                    }
                    else
                    {
                        ChangeScene("WorldScene", "NONE");
                    }
                }
                else
                {
                    ResetGame(currentLevel.Next);
                }
            }
        }
    }
    /// <summary>
    /// Picks the world scene's entry mode after the clear popup closes. On a theme-ending level
    /// that is a multiple of 25, the mode is "NONE" for the final theme or level, "NONE" once the
    /// first episode's reward has been taken, and "WARP" otherwise. Other levels use "NONE" if the
    /// next level is already cleared and "MOVE" otherwise.
    /// </summary>
    void GoToWorldMap()
    {
        if (currentLevel.Next == null && currentLevel.GlobalIndex % 25 == 0)
        {
            if (DataContainer<Data.Root>.Data.themes.Length - 1 == DataContainer<Data.Root>.Data.currentTheme.Index || currentLevel.GlobalIndex >= DataContainer<Data.Root>.Data.TotalLevelCount)
            {
                ChangeScene("WorldScene", "NONE");
                return;
            }
            else
            {
                if (currentTheme.episodes[0].record.GainedReward)
                {
                    ChangeScene("WorldScene", "NONE");
                    return;
                }
                else
                {
                    ChangeScene("WorldScene", "WARP");
                    return;
                }
            }
        }
        else if (currentLevel.Next != null && currentLevel.Next.record.Cleared)
        {
            ChangeScene("WorldScene", "NONE");
            return;
        }
        else
            ChangeScene("WorldScene", "MOVE");
    }
    /// <summary>
    /// On continue, the counter goes up before ContinueGame logs it, so the first continue is
    /// logged as "Continue_1". Declining falls through to the fail popup.
    /// </summary>
    void ShowContinuePopup(int score)
    {
        Scene.ShowPopup("ContinuePopup", currentLevel, (param) =>
        {
            CONTINUE_RESULT result = (CONTINUE_RESULT)param;
            if (result == CONTINUE_RESULT.CONTINUE)
            {
                JMFUtils.GM.CountinueCount++;
                ContinueGame();
                Scene.SendMessage<PlayOverlayHandler>("UpdateItems");
            }
            else
                ShowFailPopup(score);
        });
    }
    /// <summary>
    /// Resets the continue counter and sends the fail logs. The fail count was already raised in
    /// OnGameOver.
    /// </summary>
    void ShowFailPopup(int score)
    {
        JMFUtils.GM.CountinueCount = 0;

        FailInfo info = new FailInfo();
        info.level = currentLevel;
        info.score = score;

        Scene.ShowPopup("FailPopup", info, OnCloseFailPopup);
        DWATTHelper.endStageEvent(false, score, 0f);

        SendClearLog(false);
        SendLevelQualityLog(false);
    }

    /// <summary>
    /// Replay restarts the level without the ready popup, and any other result returns to the world
    /// scene.
    /// </summary>
    void OnCloseFailPopup(object param)
    {
        Debugger.Assert(param is FAIL_RESULT, "PlaySceneHandler.PlayReadyCallback : Param is wrong.");
        FAIL_RESULT result = (FAIL_RESULT)param;
        if (result == FAIL_RESULT.REPLAY)
        {
            ResetGame(currentLevel, false);
        }
        else
        {
            ChangeScene("WorldScene", "NONE");
        }
    }

    /// <summary>
    /// Makes the level current, records it as the most recently played, and resolves its theme from
    /// the global index. If no theme matches, it logs a warning and falls back to the first theme.
    /// </summary>
    void ReadyGame(Data.Level level)
    {
        Debugger.Assert(level != null, "PlaySceneHandler.ReadyGame : Level is null.");

        currentLevel = level;
        DataContainer<Data.Root>.Data.gameData.record.RecentPlayedLevel = currentLevel.GlobalIndex;
        DataContainer<Data.Root>.Data.currentTheme = DataContainer<Data.Root>.Data.GetThemeFromIndex(currentLevel.GlobalIndex);

        if (DataContainer<Data.Root>.Data.currentTheme == null)
        {
            Debug.LogWarning("PlaySceneHandler.ReadyGame currentTheme is null : " + level.GlobalIndex);
            DataContainer<Data.Root>.Data.currentTheme = DataContainer<Data.Root>.Data.themes[0];
        }

        // UpdateRandomSeed reads currentLevel and the container's current theme, so it has to
        // follow both assignments above.
        UpdateRandomSeed();

        GM.Reset(currentLevel, false);
    }

    /// <summary>
    /// Finds currentTheme in the theme array by reference, and returns 0 when it is not there.
    /// </summary>
    int GetThemeIdx()
    {
        for (int i = 0; i < DataContainer<Data.Root>.Data.themes.Length; i++)
        {
            if (DataContainer<Data.Root>.Data.themes[i] == currentTheme)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Starts the manager, then opens the analytics stage with a label of theme number, theme id,
    /// global index and author, written as "n_id/index@author" with the spaces removed. A tutorial
    /// is activated if one is available for this level.
    /// </summary>
    void StartGame()
    {
        GM.StartGame();

        string missionName = (GetThemeIdx() + 1) + "_" + currentTheme.id;

        string difficult = string.Format("{0}/{1}@{2}", missionName, currentLevel.GlobalIndex, currentLevel.author);
        DWATTHelper.startStageEvent(difficult.Replace(" ", string.Empty));

        string tutorialKey = TutorialOverlayHandler.GetAvailable(currentLevel.GlobalIndex);
        if (tutorialKey != null)
            TutorialOverlayHandler.Activate(tutorialKey);
    }
    /// <summary>
    /// Checks the argument and then only calls StartGame, which works on currentLevel.
    /// </summary>
    void ReadyAndStartGame(Data.Level level)
    {
        Debugger.Assert(level != null, "PlaySceneHandler.ReadyAndStartGame : Level is null.");
        StartGame();
    }
    /// <summary>
    /// In move-limited games, 5 moves are added only when the moves are used up. If a time bomb
    /// ended the game, each bomb's fallback time also gets 5 more. Other games get 15 more seconds.
    /// The continue is logged before the manager resumes play.
    /// </summary>
    void ContinueGame()
    {
        bool didGameoverByTimeBomb = GM.DidGameOverByTimeBomb();
        List<GamePiece> timeBombList = GM.GetPieces<TimeBombPiece>();
        if (GM.CurrentLevel.isMaxMovesGame)
        {
            if (JMFUtils.GM.Moves >= GM.CurrentLevel.allowedMoves)
            {
                JMFUtils.GM.AddExtraMoves(5);
            }
            if (didGameoverByTimeBomb)
            {
                for (int i = 0; i < timeBombList.Count; i++)
                {
                    Block block = timeBombList[i].GO.GetComponent<Block>();
                    if (block != null)
                    {
                        block.MoveBombFallBackTime += 5;
                    }
                }
            }
        }
        else
        {
            JMFUtils.GM.AddExtraTimes(15f);
        }
        string missionName = string.Format("Stage_{0}", currentLevel.GlobalIndex);
        DWATTHelper.logEvent("Use_Item", "Continue_" + JMFUtils.GM.CountinueCount, missionName);
        GM.ContinueGame();
    }

    void RetryGame()
    {
        ResetGame(currentLevel);
    }


    /// <summary>
    /// Readies the given level and refreshes currentTheme. By default it shows the ready popup and
    /// makes sure background music is playing; with isReadyPopup false it goes straight on as if
    /// PLAY had been chosen.
    /// </summary>
    void ResetGame(Data.Level level, bool isReadyPopup = true)
    {
        Debugger.Assert(level != null, "PlaySceneHandler.ResetGame : Level is null.");
        currentLevel = level;
        ReadyGame(currentLevel);
        currentTheme = DataContainer<Data.Root>.Data.currentTheme;

        if (isReadyPopup)
        {
            Scene.ShowPopup("PlayReadyPopup", currentLevel, PlayReadyCallback);

            if (BMSoundHelper.EnableBGM)
            {
                if (currentLevel.Type == Data.LEVEL_TYPE.HIDDEN)
                {
                    if (!BMSoundHelper.IsPlaying("play_bgm2"))
                    {
                        BMSoundHelper.PlayBGM("play_bgm2", 0, true, true);
                    }
                }
                else
                {
                    if (!BMSoundHelper.IsPlaying("play_bgm"))
                    {
                        BMSoundHelper.PlayBGM("play_bgm", 0, true, true);
                    }
                }
            }
        }
        else
        {
            PlayReadyCallback(READY_RESULT.PLAY);
        }
    }

    /// <summary>
    /// PLAY hands out start items and then shows the mission ribbon, and the game starts when the
    /// ribbon closes. Any other result returns to the world scene.
    /// </summary>
    void PlayReadyCallback(object param)
    {
        Debugger.Assert(param is READY_RESULT, "PlaySceneHandler.PlayReadyCallback : Param is wrong.");
        READY_RESULT result = (READY_RESULT)param;
        if (result == READY_RESULT.PLAY)
        {
            RibbonInfo info = new RibbonInfo();
            info.type = RIBBON_TYPE.MISSION;
            info.level = currentLevel;

            GM.AllocateStartItems(null);

            Scene.ShowPopup("RibbonPopup", info, (param2) =>
            {
                StartGame();
            });
        }
        else
        {
            ChangeScene("WorldScene", "NONE");
        }
    }

    /// <summary>
    /// Marks that an item was used, which feeds the clear log, and logs the item's use for this
    /// stage.
    /// </summary>
    void MarkOnUseItem(string itemName)
    {
        Debugger.Assert(itemName != null, "PlaySceneHandler.MarkOnUseItem itemName is null");
        didUseItem = true;
        SendLog(itemName);
    }

    void SendLog(string itemName)
    {
        Debugger.Assert(itemName != null, "PlaySceneHandler.SendLog itemName is null");

        string missionName = string.Format("Stage_{0}", currentLevel.GlobalIndex);
        DWATTHelper.logEvent("Use_Item", itemName, missionName);
    }

    /// <summary>
    /// Rebuilds the camera position from camOrgPos each time. A banner lowers it by half the
    /// banner's height in world units, and screens wider than an aspect of 0.66 raise it by 0.5.
    /// The overlay then gets the mask offset, and the camera is shifted so the board's non-empty
    /// part is centered.
    /// </summary>
    void Repositioning()
    {
        // 카메라 전체 포지셔닝
        Vector3 pos = camOrgPos;
        if (BannerAnchor.BannerActive)
        {
            float h = AdManager.GetBannerHeightInPixel();
            float H = BMCommon.BMTool.ConvertPixelToWorldLength(cam, h);
            pos.y -= H * 0.5f;
        }

        if (Camera.main.aspect > 0.66f)
        {
            pos.y += 0.5f;
        }

        cam.transform.localPosition = pos;
        Scene.SendMessage<PlayOverlayHandler>("UpdateMaskPositionAndSize", -pos.y);

        //보드판의 중심과 설정된 카메라의 disParallax가 달라 수정해준다
        int top = 0;
        int bottom = 0;
        int left = 0;
        int right = 0;

        // Scans the 9x9 board by first index from 0 upward. top ends at the first index with a
        // non-empty panel, or at 8 if the whole board is empty.
        for (int i = 0; i < 9; i++)
        {
            bool isEmptyLine = true;
            for (int j = 0; j < 9; j++)
            {
                if (GM[i, j].PND is EmptyPanel)
                    continue;

                isEmptyLine = false;
                break;
            }
            top = i;
            if (!isEmptyLine)
                break;

        }

        // The same scan from index 8 downward; bottom counts the empty lines on that side.
        for (int i = 8; i >= 0; i--)
        {
            bool isEmptyLine = true;
            for (int j = 0; j < 9; j++)
            {
                if (GM[i, j].PND is EmptyPanel)
                    continue;

                isEmptyLine = false;
                break;
            }
            bottom = 8 - i;
            if (!isEmptyLine)
                break;
        }

        // The same counting on the second index, from 8 downward, and the next loop does it from 0
        // upward.
        for (int i = 8; i >= 0; i--)
        {
            bool isEmptyLine = true;
            for (int j = 0; j < 9; j++)
            {
                if (GM[j, i].PND is EmptyPanel)
                    continue;

                isEmptyLine = false;
                break;
            }
            left = 8 - i;
            if (!isEmptyLine)
                break;
        }

        for (int i = 0; i < 9; i++)
        {
            bool isEmptyLine = true;
            for (int j = 0; j < 9; j++)
            {
                if (GM[j, i].PND is EmptyPanel)
                    continue;

                isEmptyLine = false;
                break;
            }

            right = i;
            if (!isEmptyLine)
                break;
        }

        int x = top - bottom;
        int y = right - left;

        Vector3 camPos = cam.transform.localPosition;
        camPos.x += x * JMFUtils.GM.Size * 0.5f;
        camPos.y += y * JMFUtils.GM.Size * 0.5f;
        cam.transform.localPosition = camPos;
        TutorialOverlayHandler.camPos = camPos;
    }

    void IncreaseFailCount()
    {
        // A loss ends the global win streak and adds one to this level's run of failures.
        DataContainer<Data.Root>.Data.StraightWinCount = 0;
        currentLevel.StraightFailCount++;
    }

    void IncreaseWinCount()
    {
        // A win clears this level's failure run and extends the global win streak.
        currentLevel.StraightFailCount = 0;
        DataContainer<Data.Root>.Data.StraightWinCount++;
    }

    /// <summary>
    /// Tutorial levels, or a forced call, use seed 0 and return without recording anything.
    /// Otherwise it draws a seed from 0 to 99 that has not yet been used for this theme-and-level
    /// key, and remembers it.
    /// </summary>
    void UpdateRandomSeed(bool useForceSeed = false)
    {
        if (useForceSeed || CheckTutorialLevel())
        {
            BMCommon.BMTool.Seed = 0;
            return;
        }

        string key = DataContainer<Data.Root>.Data.currentTheme.name + currentLevel.Index;
        List<int> seedList = null;
        BMCommon.BMTool.Seed = Random.Range(0, 100);

        if (usedSeedDict.ContainsKey(key))
        {
            seedList = usedSeedDict[key];
            // With all 100 seeds used, the loop below could never find a free one. Clearing the
            // list here lets it always finish.
            if (seedList.Count >= 100)
            {
                seedList.Clear();
            }

            while (seedList.Contains(BMCommon.BMTool.Seed))
            {
                BMCommon.BMTool.Seed = Random.Range(0, 100);
            }
        }
        else
        {
            seedList = new List<int>();
            usedSeedDict.Add(key, seedList);
        }

        currentSeed = BMCommon.BMTool.Seed;
        seedList.Add(BMCommon.BMTool.Seed);
    }

    bool CheckTutorialLevel()
    {
        // Only the first theme has tutorial levels, and within it only level indices 0, 2, 3 and
        // 5.
        if (DataContainer<Data.Root>.Data.currentTheme.Index > 0)
            return false;

        //튜토리얼 레벨 체크
        if (currentLevel.Index == 0)
            return true;
        else if (currentLevel.Index == 2)
            return true;
        else if (currentLevel.Index == 3)
            return true;
        else if (currentLevel.Index == 5)
            return true;

        return false;
    }

    /// <summary>
    /// Seeds already drawn, keyed by theme name joined with the level index. The dictionary lasts
    /// as long as this component does.
    /// </summary>
    Dictionary<string, List<int>> usedSeedDict = new Dictionary<string, List<int>>();

    /// <summary>
    /// Ends the stage event as a failure, then opens the level editor with the current level.
    /// </summary>
    void CallEditScene()
    {
        DWATTHelper.endStageEvent(false, 0, 0f);
        Scene.ChangeTo("LevelEditorScene", currentLevel);
    }


    /// <summary>
    /// The scene argument is passed on as the target inside the world scene, together with the
    /// entry mode and the theme index. The Unity scene to load is looked up by the current theme
    /// index.
    /// </summary>
    void ChangeScene(string scene, object param)
    {
        Debugger.Assert(scene != null, "PlaySceneHandler.ChangeScene scene is null");
        Debugger.Assert(param != null, "PlaySceneHandler.ChangeScene param is null");

        // Locks scene changes while the load runs; OnEnterScene calls Scene.Unlock.
        Scene.Lock();

        int themeIndex = 0;
        themeIndex = DataContainer<Data.Root>.Data.currentTheme.Index;
        string worldSceneName = Director.GetWorldSceneName(themeIndex);

        Scene.ChangeUnityScene(worldSceneName, scene, new object[] { param, themeIndex }, "Loading");
    }
}
