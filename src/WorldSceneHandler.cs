/*
 * Runs the world map for one theme. On entry it reads a move type and theme index from the scene
 * parameter and lays out pooled level buttons along the theme's spline. It then finds the current
 * and newest opened levels and puts the ME object beside a level button. Other move types first
 * run start-up popups, then a coroutine chain: gold seed, jewel box, booster unlock, episode clear
 * and rating, then a walk to the next level that may open the ready popup. The static jewel box
 * list and level-to-button map are filled during layout and cleared on leaving. isMove blocks
 * level clicks while that chain runs, and Scene.Lock and Unlock bracket scene loads and timed
 * animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PriveLio.Diagnostics;

using PriveLio;
using PriveLio.UI;
using Holoville.HOTween;

using JPMosqWrapper;
using Data;

public class WorldSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	/// <summary>
	/// Holds one theme's data, its scene root, its spline and the level buttons built for it. Setup
	/// must run before Update or before anything indexes levelItems.
	/// </summary>
	private class ThemeItem {

		public Data.Theme theme;
		public Transform root;
		public BezierSpline path;
		public List<LevelItem> levelItems = new List<LevelItem>();

		public ThemeItem()
        {
			
		}

		/// <summary>
		/// Walks episodes in order and places one pooled button per level at evenly spaced spline
		/// distances. It stops at the first level whose 1-based position exceeds TotalLevelCount.
		/// Spacing is 1 / (levels.Length - 1): with 26 levels that is 0.04, so the fifth button
		/// placed (totalIndex 4) sits at distance 0.16, and the last level of a full theme sits at
		/// 1.
		/// </summary>
		public void Setup(Transform themeRoot, Data.Theme theme) {
			
			Debugger.Assert(theme != null);
			Debugger.Assert(themeRoot != null);

            this.theme = theme;
			root = themeRoot;
			// The theme root must have a child named path that carries a BezierSpline.
			path = themeRoot.Find("path").GetComponent<BezierSpline>();
			Debugger.Assert(path != null);

			var groupOffset = new Vector3(0, 0.2f, -3);
			int levelCount = theme.levels.Length;
			float staticVal = 1f / (levelCount - 1);

            int totalIndex = 0;
            bool isBreak = false;

			for (int i = 0; i < theme.episodes.Length; i++)
			{
				for (int j = 0; j < theme.episodes[i].levels.Count; j++) {
                    // baseIndex + Index + 1 turns the level into a 1-based overall count. For
                    // example, baseIndex 20 and Index 5 give 26, so the button is built only when
                    // TotalLevelCount is at least 26.
                    if (theme.baseIndex + theme.episodes[i].levels[j].Index + 1 > DataContainer<Data.Root>.Data.TotalLevelCount) {
                        isBreak = true;
                        // break only leaves the inner loop; isBreak carries the stop out to the
                        // episode loop below.
                        break;
                    }

					// totalIndex counts placed buttons across all episodes, so spacing continues
					// without a gap at episode boundaries.
					var position = path.GetPointByDistance(totalIndex * staticVal) + groupOffset;
					var item = BMPool.GetItem<LevelItem>("Level", themeRoot);
					item.splinePos = totalIndex * staticVal;
					item.gameObject.transform.position = position;
					var levelItem = item.GetComponent<LevelItem>();
                    // Dictionary.Add throws on a duplicate key, so episodeGateDic must be cleared
                    // (OnLeaveScene, InitWorldScene) before the same levels are laid out again.
                    episodeGateDic.Add(theme.episodes[i].levels[j], levelItem);
					Debugger.Assert(levelItem != null);
					levelItem.UpdateItem(theme, theme.episodes[i].levels[j], true, true);

					// Only the first level of each episode carries the gate. That episode is also
					// marked opened and saved once the player's total stars reach its requirement.
					if (j == 0) {
                        if (theme.episodes[i].requireStarCount <= DataContainer<Data.Root>.Data.TotalStarCount) {
                            theme.episodes[i].record.IsOpened = true;
                            theme.episodes[i].record.SaveContext();
                        }

						levelItem.SetEpisodeGate(theme.episodes[i]);
					}

					// A button gets a jewel box at the global indices IsItemUnlockLevel lists, at
					// the 25th level of an episode (j == 24), or at the episode's last level. Each
					// box is also recorded in jewelBoxList, which HasJewelBox searches later.
					if (IsItemUnlockLevel(levelItem.level.GlobalIndex) || j == 24 || j == theme.episodes[i].levels.Count - 1) {
						levelItem.SetJewelBox(theme.episodes[i], theme.episodes[i].levels[j]);

                        var info = new JewelBoxInfo();
                        info.episode = theme.episodes[i];
                        info.level = theme.episodes[i].levels[j];
                        info.levelItem = levelItem;
                        jewelBoxList.Add(info);
					}

					levelItems.Add(levelItem);
					totalIndex++;
				}
                
                if (isBreak) break;
			}
		}

		/// <summary>
		/// Refreshes every built button from the current level data.
		/// </summary>
		public void Update() {
			foreach (var item in levelItems)
			{
				item.UpdateItem(theme, item.level, true, true);
			}
		}

		/// <summary>
		/// Returns true for global indices 6, 9, 11, 14, 19 and 22. Indices 16 and 26 count only
		/// when isBoosterGaugeVersion is false. This is the same set of indices for which
		/// ShowUnlockedItemPopupAsPossible can grant a booster.
		/// </summary>
		private bool IsItemUnlockLevel(int lvGlobalIndex) {
            if (lvGlobalIndex == 6) {
                return true;
            }

            if (lvGlobalIndex == 9) {
                return true;
            }

            if (lvGlobalIndex == 11) {
                return true;
            }

            if (lvGlobalIndex == 14) {
                return true;
            }

            if (lvGlobalIndex == 16) {
                if (Director.isBoosterGaugeVersion) {
                    return false;
                }

                return true;
            }

            if (lvGlobalIndex == 19) {
                return true;
            }

            if (lvGlobalIndex == 22) {
                return true;
            }

            if (lvGlobalIndex == 26) {
                if (Director.isBoosterGaugeVersion) {
                    return false;
                }

                return true;
            }

            return false;
        }
    }

	/// <summary>
	/// Static, so it outlives the instance. Setup fills it; OnLeaveScene and InitWorldScene clear
	/// it.
	/// </summary>
	public static Dictionary<Data.Level, LevelItem> episodeGateDic = new Dictionary<Data.Level, LevelItem>();
    /// <summary>
    /// One entry per button that shows a jewel box. HasJewelBox and SetJewelBox read it.
    /// </summary>
    public static List<JewelBoxInfo> jewelBoxList = new List<JewelBoxInfo>();
    /// <summary>
    /// Set to currentLevel on entering the scene and reset to null on leaving.
    /// </summary>
    public static Data.Level clearedLevel = null;

	/// <summary>
	/// The last cleared level of currentTheme (its first level if none is cleared). MAIN moves and
	/// level clicks can change it.
	/// </summary>
	Data.Level currentLevel = null;
	Data.Level lastOpenedLevel = null;
	Data.Theme currentTheme = null;
	/// <summary>
	/// The level the scroll view centres on. It comes from the Director's just-cleared theme and
	/// level when those are set, and otherwise equals currentLevel.
	/// </summary>
	Data.Level currentLevelForScroll = null;
	Data.Theme currentThemeForScroll = null;

	/// <summary>
	/// True while a reward or walk coroutine runs; OnClickLevel ignores clicks while it is set.
	/// </summary>
	bool isMove = false;
    /// <summary>
    /// The looping bounce tween on ME. It is killed before a new one starts, before a walk and on
    /// leaving the scene.
    /// </summary>
    Sequence seq;

    public WorldOverlayHandler worldOverlayHandler;
	
    [SerializeField] private Camera cam;
    [SerializeField] private GameObject curtain;
    public GameObject ME;
    public GameObject themeRoot;
    private int scrollIndex = 0;
    /// <summary>
    /// Index of the shown theme, taken from the second element of the scene parameter.
    /// </summary>
    private int themeNum = 0;
    public tk2dUIScrollableArea scroll;
	private ThemeItem themeItem = null;

	void Awake () {
		Debugger.Assert(scroll != null);
		Debugger.Assert(ME != null);
	}

	public void DoDataExchange() {}

	/// <summary>
	/// param must be an object[] holding the move type string at [0] and the theme index int at
	/// [1], which is the shape ChangeTheme builds. currentTheme and currentThemeForScroll must be
	/// set before SetCurrentLevel, and both levels must be known before MakeThemeItems and the ME
	/// placement.
	/// </summary>
	public void OnEnterScene(object param) {
        PriveLio.Scene.Unlock();
        if (BMSoundHelper.EnableBGM) {
            string bgmName = "intro_bgm";
            // Starts the intro music only when it is not already playing, so re-entering the scene
            // does not restart it.
            if (BMSoundHelper.IsPlaying(bgmName)) {
            } else {
                BMSoundHelper.PlayBGM(bgmName, 0, true, true);
            }
        }

        var sceneParam = (object[])param;
		var moveType = (string)sceneParam[0];
		themeNum = (int)sceneParam[1];

        // -1 means the Director holds no just-cleared theme, so scrolling follows the shown theme.
        if (Director.currentClearedThemeIndex != -1) {
            currentThemeForScroll = DataContainer<Data.Root>.Data.themes[Director.currentClearedThemeIndex];
        } else {
            currentThemeForScroll = DataContainer<Data.Root>.Data.themes[themeNum];
        }

        currentTheme = DataContainer<Data.Root>.Data.themes[themeNum];

        // Paired with the unsubscribe in OnLeaveScene. Re-entering without that pairing would add
        // a second handler, and each click would run OnClickLevel twice.
        LevelItem.onClickLevel += OnClickLevel;
        PriveLio.Scene.ShowOverlay("WorldOverlay", null);

        SetCurrentLevel();
        SetLastOpenedLevel();
        clearedLevel = currentLevel;
        
        MakeThemeItems();

        // Only the gates to the neighbouring themes are updated, and each is bounds-checked
        // against the theme array.
        int preThemeNum = themeNum - 1;
        int nextThemeNum = themeNum + 1;

        
        if (preThemeNum >= 0) {
            SetGateStatus(preThemeNum);
        }

        if (nextThemeNum < DataContainer<Data.Root>.Data.themes.Length) {
            SetGateStatus(nextThemeNum);
        }

        // MINIMAP shows ME only when the current level and the newest opened level are in the same
        // theme. ME goes to the next level's button if that level is open, and otherwise to the
        // current one: current Index 4 with an open Next gives index 5. No reward chain runs in
        // this branch.
        if (moveType.Equals("MINIMAP")) {
            int curThemeIndex = DataContainer<Data.Root>.Data.GetThemeFromIndex(currentLevel.GlobalIndex).Index;
            int lastOpenedThemeIndex = DataContainer<Data.Root>.Data.GetThemeFromIndex(lastOpenedLevel.GlobalIndex).Index;
            if (curThemeIndex == lastOpenedThemeIndex) {
                if (currentTheme.record.IsOpened) {
                    Transform content = scroll.transform.Find("Contents");
                    ME.transform.parent = content;            
                }
                
                int index = 0;
                if (currentLevel.Next != null && currentLevel.Next.Opened) {
                    index = currentLevel.Index + 1;
                } else {
                    index = currentLevel.Index;
                }

                ME.SetActive(true);
                ME.transform.position = themeItem.levelItems[index].transform.position;
                    
                Vector3 pos = ME.transform.position;
                pos.x = pos.x + 0.3f;
                ME.transform.position = pos;

                ScrollMoveToCharacter();
                CharacterBounce();
            } else {
                ME.SetActive(false);
            }
        } else {
            // Every other move type shows the update popup first, then either the daily spin or
            // the seven-day reward, and only then starts MoveCharacter.
            ShowUpdatePopup(() => {
                if (JPMAlarm.IsExpiredSevenDaysDailyReward()) {
                    if (!Director.IsSawDailySpinPopup && Director.IsAvailableDailySpin()) {
                        // 아침에 앱을 처음 실행을 하고 오후 또는 밤에 왔다 갔다가 하는 경우에
                        // OnEnterScene 이 부르니까 다시 데일리 스핀을 보여주지 않기 위해 조건처리합.
                        Scene.QueuePopup("DailySpinPopup", string.Empty, (result) => {
                            MoveCharacter(moveType);
                            ScrollMoveToCharacter();
                        });
                    } else {
                        MoveCharacter(moveType);
                        ScrollMoveToCharacter();
                    }
                } else {
                    Day7Reward(() => {
                        MoveCharacter(moveType);
                        ScrollMoveToCharacter();
                    });
                }
            });
        }
	}

    /// <summary>
    /// Covers three cases. With no ThemeItem yet it builds one. With one already built it refreshes
    /// buttons only when the loaded theme object differs. After Director.IsDataSetChanged it
    /// returns every pooled button and rebuilds.
    /// </summary>
    private void MakeThemeItems() {
        int themeIndex = themeNum;

        if (!Director.IsDataSetChanged) {
            if (themeItem == null) {
                themeItem = new ThemeItem();

                // The theme root is named T plus the 1-based theme number in two digits: themeNum
                // 0 gives Contents/T01 and themeNum 11 gives Contents/T12. If it is missing, the
                // method logs a warning and returns early.
                var themeGo = scroll.gameObject.transform.Find("Contents/T" + (themeIndex + 1).ToString("00"));
                if (themeGo == null) {
                    Debug.LogWarning("theme root not found : T" + (themeIndex + 1).ToString("00"));
                    return;
                }

                var tItem = new ThemeItem();
                tItem.Setup(themeGo, currentTheme);
                themeItem = tItem;
                scroll.transform.parent.gameObject.SetActive(true);
            } else {
                // Buttons are only refreshed when the data's theme at this index is a different
                // object from the one they were built with.
                foreach (var item in themeItem.levelItems) {
                    if (DataContainer<Data.Root>.Data.themes[themeIndex] != themeItem.theme) {
                        item.UpdateItem(themeItem.theme, item.level, true, true);
                    }
                }
            }
        } else {
            InitWorldScene();
            var themeGo = scroll.gameObject.transform.Find("Contents/T" + (themeIndex + 1).ToString("00"));
            if (themeGo == null) {
                Debug.LogWarning("theme root not found : T" + (themeIndex + 1).ToString("00"));
                return;
            }

            var tItem = new ThemeItem();
            tItem.Setup(themeGo, currentTheme);
            themeItem = tItem;
            scroll.transform.parent.gameObject.SetActive(true);

            // Reset so that the next entry reuses the built buttons instead of rebuilding them.
            Director.IsDataSetChanged = false;
        }
    }

	/// <summary>
	/// Places ME and adjusts currentLevel for MAIN. It then handles the PORTAL2 arrival on its own,
	/// and for other types works out the target theme, target level and whether to walk along the
	/// spline. Last it starts the gold seed, jewel box and reward coroutine chain.
	/// </summary>
	private void MoveCharacter(string moveType) {
		Debugger.Assert(moveType != null, "WorldSceneHandler.MoveCharacter moveType is null");

		bool useSpline = true;

		if (currentTheme.record.IsOpened) {
			Transform content = scroll.transform.Find("Contents");
			ME.transform.parent = content;
		}

		int curThemeIndex = DataContainer<Data.Root>.Data.GetThemeFromIndex(currentLevel.GlobalIndex).Index;
		int lastOpenedThemeIndex = DataContainer<Data.Root>.Data.GetThemeFromIndex(lastOpenedLevel.GlobalIndex).Index;
		// NONE with the current and newest opened levels in different themes hides ME; every other
		// case shows it.
		if (moveType == "NONE" && curThemeIndex != lastOpenedThemeIndex) {
			ME.SetActive(false);
		} else {
			ME.SetActive(true);
		}

		// MAIN advances currentLevel to the next level only when that level is open.
		if (moveType.Equals("MAIN")) {
			if (currentLevel.Next != null && currentLevel.Next.Opened) {
				currentLevel = currentLevel.Next;
			} else {
			}
		} else {
			// IGNORE
		}

		// ME sits 0.3 units right of the current level's button. currentLevel.Index is used
		// directly as the position in levelItems.
		ME.transform.position = themeItem.levelItems[currentLevel.Index].transform.position;
		
        Vector3 pos = ME.transform.position;
		pos.x = pos.x + 0.3f;
		ME.transform.position = pos;

        ScrollMoveToCharacter();
		CharacterBounce();

		Data.Level starLevel = currentLevel;

		// READY and MOVE restyle the next level's button, or the current one if there is no next.
		// PORTAL2 restyles the current button.
		if (moveType.Equals("MOVE") || moveType.Equals("READY")) {
			if (currentLevel.Next != null) {
				starLevel = currentLevel.Next;
			} else {
				// IGNORE
			}
			themeItem.levelItems[starLevel.Index].SetButtonBackground(starLevel.GlobalIndex, starLevel.Opened, false);
		} else if (moveType.Equals("PORTAL2")) {
			themeItem.levelItems[currentLevel.Index].SetButtonBackground(currentLevel.GlobalIndex, currentLevel.Opened, false);
		} else {
			// IGNORE
		}

		// PORTAL2 is the arrival after a portal scene change: it plays the effect on the current
		// button, refreshes it and opens its ready popup, then ends without any reward chain.
		if (moveType.Equals("PORTAL2")) {
			ThemeItem fTheme = themeItem;
			var fItem = fTheme.levelItems[currentLevel.Index];
			var pp = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial_02", this.transform);
			pp.transform.position = fItem.transform.position;
			pp.Play();
			BMSoundHelper.Play("block_swap", false, 1);

			fItem.UpdateItem(currentTheme, currentLevel, true, true);
			OnClickLevel(fItem, currentTheme, currentLevel);
			return;
		}

		Data.Theme toTheme = null;
		Data.Level toLevel = null;

		// PORTAL and WARP aim at the next theme, which is null in the last theme. READY and MOVE
		// stay in this theme. Any other type leaves toTheme null, so CoNextLevel stops right after
		// showing stars.
		if (moveType.Equals("PORTAL") || moveType.Equals("WARP")) {
			if (currentTheme.Next != null) {
				toTheme = currentTheme.Next;
			} else {
				toTheme = null;
			}
		} else if (moveType.Equals("READY") || moveType.Equals("MOVE")) {
			toTheme = currentTheme;
		} else {
			// IGNORE
		}

		// NONE keeps the current level as the target, other types take the next level, and the
		// last level of a theme gives null.
		if (currentLevel.Next != null) {
			if (moveType.Equals("NONE")) {
				toLevel = currentLevel;
			} else {
				toLevel = currentLevel.Next;
			}
		} else {
			toLevel = null;
		}

		// Only READY and MOVE walk along the spline, and only when the target does not lie before
		// the current level. A target with a lower GlobalIndex jumps instead; every other type
		// always jumps.
		if (moveType.Equals("READY") || moveType.Equals("MOVE")) {
			if (toLevel != null && toLevel.GlobalIndex < currentLevel.GlobalIndex) { 
				useSpline = false;
			} else {
				useSpline = true;
			}
		} else {
			useSpline = false;
		}
		
		// A cleared level with a hidden game whose gold seed reward is still unclaimed pays that
		// reward first. The jewel box chain starts from its callback.
		if (currentLevel.isClearHiddenGame && currentLevel.record.Cleared && !currentLevel.record.GainedGoldSeedReward) {
            StartCoroutine(CoGetGoldSeed(currentLevel, () => {
                StartCoroutine(CoRewardJewelBox(currentTheme, toTheme, currentLevel, toLevel, useSpline, moveType));
            }));
        } else {
            StartCoroutine(CoRewardJewelBox(currentTheme, toTheme, currentLevel, toLevel, useSpline, moveType));
        }
	}

    /// <summary>
    /// Levels 0 to 4 of a theme reset the content to its start. If the newest opened level directly
    /// follows the scroll level, the view scrolls to ME; otherwise it scrolls to the scroll level's
    /// button. Value = |y - 7| / (ContentLength - VisibleAreaLength): y = -13 gives 20, and 20 /
    /// (60 - 10) = 0.4.
    /// </summary>
    private void ScrollMoveToCharacter() {
        if (currentLevel.Index >= 0 && currentLevel.Index < 5) {
            scroll.contentContainer.transform.localPosition = Vector3.zero;
        } else if (lastOpenedLevel.GlobalIndex == currentLevelForScroll.GlobalIndex + 1) {
            float amount = Mathf.Abs ((ME.transform.localPosition.y - 7));
            scroll.Value = amount / (scroll.ContentLength - scroll.VisibleAreaLength);
        } else {
            var fTheme = themeItem;
            var fItem = fTheme.levelItems[currentLevelForScroll.Index];
            float amount = Mathf.Abs ((fItem.transform.localPosition.y - 7));
            scroll.Value = amount / (scroll.ContentLength - scroll.VisibleAreaLength);
        }
    }

	/// <summary>
	/// Takes the last cleared level in array order, or level 0 if none is cleared. If levels 0 to 5
	/// are cleared, liveIndex ends at 5. The stored Index is used to index the levels array, so
	/// each level's Index must match its position.
	/// </summary>
	private void SetCurrentLevel() {
		int liveIndex = 0;
		for (int i = 0; i < currentTheme.levels.Length; i++) {
			if (currentTheme.levels[i].record.Cleared) {
				liveIndex = currentTheme.levels[i].Index;
			}
		}

		if (Director.currentClearedLevelIndex != -1) {
			// currentClearedLevelIndex indexes the levels of currentThemeForScroll, which can be a
			// different theme from currentTheme.
			currentLevelForScroll = currentThemeForScroll.levels[Director.currentClearedLevelIndex];
		} else {
			currentLevelForScroll = currentTheme.levels[liveIndex];
		}
		currentLevel = currentTheme.levels[liveIndex];

		Debugger.Assert(currentLevel != null);
	}

	/// <summary>
	/// Scans every theme in order and keeps the GlobalIndex of the last level that is Opened, so
	/// the newest opened level wins.
	/// </summary>
	private void SetLastOpenedLevel() {
		int liveIndex = 0;
		foreach (var theme in DataContainer<Data.Root>.Data.themes) {
			for (int i = 0; i < theme.levels.Length; i++)
			{
				if (theme.levels[i].Opened) {
					liveIndex = theme.levels[i].GlobalIndex;
				}
			}
		}
		
		// liveIndex is the 1-based GlobalIndex of the newest opened level; GetLevelFromIndex counts
		// from 0, so liveIndex - 1 gives that level.
		lastOpenedLevel = DataContainer<Data.Root>.Data.GetLevelFromIndex(liveIndex - 1);

		Debugger.Assert(currentLevel != null);
	}

    /// <summary>
    /// At the end of a theme (toLevel null), a cleared level whose episode reward is unclaimed
    /// shows the episode clear popup and then the rate choice before walking. In both branches the
    /// walk runs only when fromLevel is the scroll level; otherwise the chain ends here.
    /// </summary>
    private void RewardedJewelBox(Data.Theme fromTheme, Data.Theme toTheme, Data.Level fromLevel, Data.Level toLevel, bool useSpline, string moveType) {
		var fromEpisode = DataContainer<Data.Root>.Data.GetEpisode(fromTheme, fromLevel);

        if (fromLevel.record.Cleared && !fromEpisode.record.GainedReward && toLevel == null) {
            Scene.ShowPopup("EpisodeClearPopup", new object[] { fromEpisode, fromLevel, CLEAR_REWARD_TYPE.EPISODE_CLEAR}, (obj) => {
                ShowRateSelection(() => {
                    if (fromLevel.GlobalIndex == currentLevelForScroll.GlobalIndex) {
                        StartCoroutine(CoNextLevel(fromTheme, toTheme, fromLevel, toLevel, useSpline, moveType));
                    }
                });
            });
        } else if (fromLevel.GlobalIndex == currentLevelForScroll.GlobalIndex) {
            StartCoroutine(CoNextLevel(fromTheme, toTheme, fromLevel, toLevel, useSpline, moveType));
        }
    }

    /// <summary>
    /// Opens the jewel box only for a level that has one, is cleared and has not yet paid it.
    /// GainedReward is set and saved before the 2-second animation, so the box is paid only once.
    /// The booster unlock popup follows, then RewardedJewelBox.
    /// </summary>
    IEnumerator CoRewardJewelBox(Data.Theme fromTheme, Data.Theme toTheme, Data.Level fromLevel, Data.Level toLevel, bool useSpline, string moveType) {
        if (HasJewelBox(fromLevel.GlobalIndex) && fromLevel.record.Cleared && !fromLevel.record.GainedReward) {
            isMove = true;

            ThemeItem fTheme = themeItem;
            var fItem = fTheme.levelItems[fromLevel.Index];

            fromLevel.record.GainedReward = true;
            fromLevel.SaveContext();
            StartCoroutine(fItem.CoOpenJewelBox());
			yield return new WaitForSeconds(2);
        }

        ShowUnlockedItemPopupAsPossible(fromLevel, () => {
            RewardedJewelBox(fromTheme, toTheme, fromLevel, toLevel, useSpline, moveType);
        });

        yield return null;
    }

    /// <summary>
    /// For a cleared level, it first hides all three stars and shows the empty frame. Stars are
    /// then faded in one by one when this level directly precedes the newest opened level and the
    /// move is not NONE. Otherwise they are shown at once. Grade 2 fades stars[0] and stars[1] 0.3
    /// s apart and then waits 0.3 s more, about 0.9 s in all.
    /// </summary>
    IEnumerator CoSetStar(Data.Level fromLevel, string moveType) {
        ThemeItem fTheme = themeItem;
        var fItem = fTheme.levelItems[fromLevel.Index];

        if (fromLevel.record.Cleared) {
            fItem.emptyStars.SetActive(true);
            fItem.stars[0].gameObject.SetActive(false);
            fItem.stars[1].gameObject.SetActive(false);
            fItem.stars[2].gameObject.SetActive(false);
        } else {
            fItem.emptyStars.SetActive(false);
        }

        if (lastOpenedLevel.GlobalIndex == fromLevel.GlobalIndex + 1 && moveType != "NONE") {
            for (int i = 0; i < fItem.stars.Length; i++) {
                if (i < fromLevel.record.Grade) {
                    yield return new WaitForSeconds(0.3f);
                    BMCommon.GameObjectExt2.PopupFadeIn(fItem.stars[i].gameObject, 0.3f);
                }
            }

            yield return new WaitForSeconds(0.3f);
        } else { // 별표시된 레벨에서 시작하는 경우
            for (int i = 0; i < fItem.stars.Length; i++) {
                if (i < fromLevel.record.Grade) {
                    fItem.stars[i].gameObject.SetActive(true);
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Stops the bounce, snaps ME beside the from button and waits for the star display. It then
    /// either ends, changes scene through a portal, or walks or jumps ME to the target button and
    /// refreshes it.
    /// </summary>
    IEnumerator CoNextLevel(Data.Theme fromTheme, Data.Theme toTheme, Data.Level fromLevel, Data.Level toLevel, bool useSpline, string moveType) {
		Debugger.Assert(themeItem != null, "CoNextLevel.themeItem is null");
		Debugger.Assert(fromLevel != null, "CoNextLevel.fromLevel is null");

		isMove = true;

		ThemeItem fTheme = themeItem;
		var fItem = fTheme.levelItems[fromLevel.Index];

        if (seq != null) { seq.Kill(); }

        ME.transform.position = fItem.transform.position + new Vector3(0.3f, 0, 0);
		yield return CoSetStar(fromLevel, moveType);

		// READY and MOVE after a theme's last level have no next level to walk to.
		if (toTheme == null || moveType.Equals("NONE") || moveType.Equals("MAIN") || (toLevel == null && (moveType.Equals("READY") || moveType.Equals("MOVE")))) {
			// Ending here unlocks the scene and restarts the bounce, since no walk follows.
			isMove = false;
			Scene.Unlock();
			CharacterBounce();
			yield break;
		}

		// Current theme Index 0 builds the name Go02. ChangeTheme reads its last two digits as 2
		// and loads World02 with theme index 1 and move type PORTAL2.
		if (moveType.Equals("PORTAL") || moveType.Equals("WARP")) {
			ChangeTheme("Go" + (currentTheme.Index + 2).ToString("00"), "PORTAL2");
			yield break;
		}

		ThemeItem tTheme = themeItem;
		var tItem = tTheme.levelItems[toLevel.Index];
		// Moves the spline distance linearly from the from button to the target over 0.5 s: from
		// 0.12 to 0.16, a frame at time 0.25 sits at 0.14. The last frame can pass dur and
		// overshoot slightly, and the snap below fixes the resting spot.
		if (useSpline) {
			float dur = 0.5f;
			float time = 0f;
			float tVal = 0.0f;
			float tDelta = tItem.splinePos - fItem.splinePos;
			
			while (time < dur) {
				time += Time.deltaTime;
				tVal = fItem.splinePos + tDelta * (time / dur);
				Vector3 pos = fTheme.path.GetPointByDistance(tVal);
                pos.x = pos.x + 0.3f;
                ME.transform.position = pos;
				yield return null;
			}

            ME.transform.position = tItem.transform.position + new Vector3(0.3f, -0.2f, 0);
        } else {
            ME.transform.position = tItem.transform.position + new Vector3(0.3f, -0.2f, 0);
        }

        yield return new WaitForSeconds(0.5f);

        var pp = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial_02", this.transform);
        pp.transform.position = tItem.transform.position;
        pp.Play();
        BMSoundHelper.Play("block_swap", false, 1);
        yield return new WaitForSeconds(0.5f);

        // Refreshes the target button after the effect, so its new state appears only once ME has
        // arrived.
        tItem.UpdateItem(toTheme, toLevel, true, true);

        yield return new WaitForSeconds(0.5f);

        currentTheme = toTheme;
        isMove = false;
        
        // On READY, the ready popup for the reached level opens right away.
        if (moveType.Equals("READY") || moveType.Equals("PORTAL")) {
            OnClickLevel(tItem, toTheme, toLevel);
        }

        Scene.Unlock();
        yield return new WaitForSeconds(1);
        CharacterBounce();
    }

	/// <summary>
	/// Undoes what OnEnterScene set up: it clears the shared static collections, stops the tween,
	/// removes the click handler and closes the overlay.
	/// </summary>
	public void OnLeaveScene() {
		isMove = false;
		episodeGateDic.Clear();
        jewelBoxList.Clear();
        clearedLevel = null;

        if (seq != null) { seq.Kill(); }
		
		LevelItem.onClickLevel -= OnClickLevel;
		PriveLio.Scene.CloseOverlay("WorldOverlay");
	}

	/// <summary>
	/// Ignored while a move is in progress. The first level of an episode needs the episode opened,
	/// either by stars (which also saves it) or already. Otherwise the purchase popup opens, and a
	/// true result re-runs this method so the same checks apply again. Any other level goes
	/// straight to the ready popup.
	/// </summary>
	void OnClickLevel(LevelItem item, Data.Theme theme, Data.Level level) {
		if (isMove) return;

        if (PriveLio.Profile.IsEnableCheat) {
            theme.record.IsOpened = true;
            theme.record.SaveContext();    
        }

		Debugger.Assert(theme != null);
		Debugger.Assert(level != null);

        currentTheme = theme;
        currentLevel = level;

        Data.Episode episode = DataContainer<Data.Root>.Data.GetEpisode(theme, level);
        if (level == episode.levels[0]) {
            if (DataContainer<Data.Root>.Data.TotalStarCount >= episode.requireStarCount) {

                episode.record.IsOpened = true;
                episode.record.SaveContext();

                ShowReadyPopup(level);
            } else {
                if (episode.record.IsOpened) {
                    ShowReadyPopup(level);
                } else {
                    Scene.ShowPopup("EpisodePurchasePopup", episode, (isOpen) => {
                        if (((bool)isOpen)) {
                            OnClickLevel(item, theme, level);    
                        } else {
                            // IGNORE
                        }
                    });
                }
            }
            
        } else if (lastOpenedLevel.GlobalIndex == currentLevelForScroll.GlobalIndex + 1) {
			ShowReadyPopup(level);
		} else {
			ThemeItem fTheme = themeItem;
            Debug.Log("  테마  :: " + themeItem.theme.name);
            LevelItem fItem = fTheme.levelItems[currentLevelForScroll.Index];

            ShowReadyPopup(level);
		}
	}

    void OnClickGate(tk2dUIItem item) {
        // The gate's last two characters are its 1-based theme number: Go03 gives index 2. Go00
        // gives -1 and is ignored. Convert.ToInt32 throws on characters that are not digits.
        string gateNum = item.name.Substring(item.name.Length - 2, 2);
        int themeIndex = Convert.ToInt32(gateNum) - 1;
        if (themeIndex < 0) {
            return;
        }

        // A locked theme's gate does nothing unless the cheat profile flag is set.
        if (!Profile.IsEnableCheat) {
            if (DataContainer<Data.Root>.Data.themes[themeIndex].record.IsOpened == false) {
                return;
            }    
        } else {
            // IGNORE
        }
        PriveLio.Scene.Lock();
        BMSoundHelper.Play("button_click", false, 1);
        ChangeThemeWithAnimation(item.name);
    }

    private bool IsGateOpen(int index) {
        if (DataContainer<Data.Root>.Data.themes[index].record.IsOpened == false) {
            return false;
        }
        return true;
    }

    private void ChangeThemeWithAnimation(String name) {
        Debugger.Assert(name != null, "WorldSceneHandler.ChangeThemeWithAnimation name is null");
        
        ChangeTheme(name, "MINIMAP");
    }

    /// <summary>
    /// Go03 loads scene World03 with { moveType, 2, null }, the array shape OnEnterScene reads. The
    /// scene is locked before loading begins.
    /// </summary>
    private void ChangeTheme(String name, String moveType) {
        Debugger.Assert(name != null, "WorldSceneHandler.ChangeTheme name is null"); 

        PriveLio.Scene.Lock();

        string gateNum = name.Substring(name.Length - 2, 2);
        int themeIndex = Convert.ToInt32(gateNum);
        string sceneName = "World" + themeIndex.ToString("00");

        var param = new object[] { moveType, themeIndex - 1, null };
        PriveLio.Scene.ChangeUnityScene(sceneName, "WorldScene", param, "Loading");
    }

	/// <summary>
	/// Only a PLAY result locks the scene and loads the play scene with this level; any other
	/// result leaves the world map as it is.
	/// </summary>
	private void ShowReadyPopup(Data.Level level) {
		Debugger.Assert(level != null, "WorldSceneHandler.ShowReadyPopup level is null");
		PriveLio.Scene.ShowPopup("PlayReadyPopup", level, (param) => {
			var result = (READY_RESULT) param;
			if (result == READY_RESULT.PLAY) {
				Scene.Lock();
				Scene.ChangeUnityScene("Play", "PlayScene", level, "Loading");
			}
		});
	}

	/// <summary>
	/// Captures the current local position first, so ME must already be placed. After a 0.2 s delay
	/// ME moves 0.25 down over 0.3 s, then back over 0.6 s. Loops(-1) repeats this until the tween
	/// is killed.
	/// </summary>
	private void CharacterBounce() {
        if (seq != null) { seq.Kill(); }
        
        Vector3 dest = ME.transform.localPosition;
		seq = new Sequence(new SequenceParms().Loops(-1));
        seq.Insert(0.2f, HOTween.To(ME.transform, 0.3f, new TweenParms().Prop("localPosition", ME.transform.localPosition + new Vector3(0, -0.25f, 0)).Ease(EaseType.Linear)));
        seq.Append(HOTween.To(ME.transform, 0.6f, new TweenParms().Prop("localPosition", dest).Ease(EaseType.Linear)));
        seq.Play();
    }

    /// <summary>
    /// Re-applies the jewel box look to every button recorded during layout.
    /// </summary>
    void SetJewelBox() {
        for (int i = 0; i < jewelBoxList.Count; i++) {
            var info = jewelBoxList[i];
            info.levelItem.SetJewelBox(info.episode, info.level);
        }
    }

    void UpdateEpisodeSign() {
        // The episodeGateDic lookup below throws KeyNotFoundException if currentLevel has no built
        // button.
        var episode = DataContainer<Data.Root>.Data.GetEpisode(currentTheme, currentLevel);

        CheckUnlockedEpisode(episode);

        var levelItem = episodeGateDic[currentLevel];
    }

    void OnEscape() {
        Scene.Lock();
        PriveLio.Scene.ChangeUnityScene("Main", "MainScene", null, "Loading");
    }

    /// <summary>
    /// Only ever opens an episode, once total stars reach its requirement; it never closes one.
    /// </summary>
    void CheckUnlockedEpisode(Data.Episode episode) {
        if (episode.requireStarCount <= DataContainer<Data.Root>.Data.TotalStarCount) {
            episode.record.IsOpened = true;
            episode.record.SaveContext();
        }
    }

    # region Day7RewardPopup

    /// <summary>
    /// On first run it stores the start time and shows the popup at once. With no REWARD_TIME
    /// stored it queues the popup. Within 7 days of the start, it queues the popup only when at
    /// least one whole day has passed since REWARD_TIME. Every path calls callback exactly once.
    /// </summary>
    void Day7Reward(System.Action callback) {
        string REWARD_START = PlayerPrefs.GetString("REWARD_START", "NONE");
        string REWARD_TIME = PlayerPrefs.GetString("REWARD_TIME", "NONE");

        if (REWARD_START.Equals("NONE")) { //첫번째 실행
            PlayerPrefs.SetString("REWARD_START", DateTime.Now.ToString());
            PlayerPrefs.Save();
            Scene.ShowPopup("Day7RewardPopup", null, (result) => {
                JPMAlarm.RegisterDay7RewardAlarm();

                if (callback != null) {
                    callback();
                }
            });
        } else if (REWARD_TIME.Equals("NONE")) { //현재실행
            Scene.QueuePopup("Day7RewardPopup", null, (result) => {

                JPMAlarm.RegisterDay7RewardAlarm();

                if (callback != null) {
                    callback();
                }
            });
        } else if ((DateTime.Now - DateTime.Parse(REWARD_START)).Days < 7) {
            // TimeSpan.Days counts whole days: 30 hours since REWARD_TIME gives 1 and shows the
            // popup, while 20 hours gives 0 and skips it.
            if ((DateTime.Now - DateTime.Parse(REWARD_TIME)).Days > 0) {
                Scene.QueuePopup("Day7RewardPopup", null, (result) => {

                    JPMAlarm.RegisterDay7RewardAlarm();

                    if (callback != null) {
                        callback();
                    }
                });
            } else { //DONT SHOW
                if (callback != null) {
                    callback();
                }
            }
        } else {
            if (callback != null) {
                callback();
            }
        }
    }

    #endregion

    /// <summary>
    /// Turns the On child of the gate named Go plus the 1-based theme number on or off: themeIndex
    /// 2 uses Contents/Gate/Go03/On. That child must exist.
    /// </summary>
    void SetGateStatus(int themeIndex) {
        bool isOpen = IsGateOpen(themeIndex);
        string gateName = "Go" + (themeIndex + 1).ToString("00");
        var open = scroll.transform.Find("Contents/Gate/" + gateName + "/On").gameObject;
        if (isOpen) {
            open.SetActive(true);
        } else {
            open.SetActive(false);
        }
    }

    #region RateApp
    /// <summary>
    /// Shows the update popup only when a lastPlayed key exists and the stored count is below 6.
    /// The count is set to 6 on both paths, so the popup appears at most once.
    /// </summary>
    private void ShowUpdatePopup(Action callback) {
        if (PlayerPrefs.HasKey("lastPlayed") && PlayerPrefs.GetInt("UpdatePopupSaw", 0) < 6)
        {
            PlayerPrefs.SetInt("UpdatePopupSaw", 6);
            PlayerPrefs.Save();

            Scene.QueuePopup("UpdatePopup", string.Empty, (result) => {
                if (callback != null) {
                    callback();
                }
            });
        } else {
            PlayerPrefs.SetInt("UpdatePopupSaw", 6);
            PlayerPrefs.Save();

            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// True until the player has rated or sent feedback through the rate popup.
    /// </summary>
    private bool ShowRatePopupAsPossible() {
        if (DataContainer<Data.Root>.Data.gameData.record.Rated) {
            return false;
        }

        if (DataContainer<Data.Root>.Data.gameData.record.SentFeedbackByRatePopup) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// A true result from the choice popup leads to the rate popup, and false leads to feedback.
    /// callback runs after either one closes, or at once when the choice is not offered.
    /// </summary>
    private void ShowRateSelection(Action callback) {
        if (ShowRatePopupAsPossible()) {
            Scene.ShowPopup("RateSelectionPopup", null, (result) => {
                if ((bool)result) { // RATE
                    ShowRate(callback);
                } else { // FEEDBACK
                    ShowSendFeedback(callback);
                }
            });
        } else if (callback != null) {
            callback();
        }
    }

    private void ShowRate(Action callback) {
        Scene.ShowPopup("RatePopup", null, (result) => {
            if (callback != null) {
                callback();
            }
        });
    }

    private void ShowSendFeedback(Action callback) {
        Scene.ShowPopup("SendFeedbackPopup", null, (result) => {
            if (callback != null) {
                callback();
            }
        });
    }
    #endregion

    /// <summary>
    /// Returns every built button to the pool and empties the list, keeping the ThemeItem object.
    /// The -= before += leaves exactly one subscription, because removing a handler that is absent
    /// does nothing. Both static collections are cleared so that Setup's Add meets no duplicates.
    /// </summary>
    private void InitWorldScene() {
        LevelItem.onClickLevel -= OnClickLevel;
        if (themeItem != null) {
            foreach (var item in themeItem.levelItems) {
                BMPool.Abandon(item.gameObject);
            }
            themeItem.levelItems.Clear();
        } else {
            themeItem = new ThemeItem();
        }
        LevelItem.onClickLevel += OnClickLevel;

        if (episodeGateDic != null) {
            episodeGateDic.Clear();
        }

        if (jewelBoxList != null) {
            jewelBoxList.Clear();
        }
    }
    
    /// <summary>
    /// Uncleared levels and global indices above 27 skip straight to callback. At a listed index
    /// whose booster is still locked, the player gains 3 of it, it is marked unlocked, the record
    /// and wallet are saved, and the reward popup opens. callback runs once on every path, after
    /// the popup closes when one is shown.
    /// </summary>
    private void ShowUnlockedItemPopupAsPossible(Data.Level lv, Action callback) {
        if (lv.record.Cleared == false) {
            if (callback != null) {
                callback();
            }
            return;
        }

        int lvGlobalIndex = lv.GlobalIndex;
        if (lvGlobalIndex > 27) {
            if (callback != null) {
                callback();
            }
            return;
        }

        bool result = true;
        var reward = new RewardItem();
        reward.Count = 1;
        reward.Title = "BOOSTER UNLOCKED!";
        reward.Description = "Congratulations! You get\nthree items for a gift!";
        switch (lvGlobalIndex) {
            case 6:
                if (DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("hammer", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.HAMMER;
                    DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
                }
                break;
            case 9:
                if (DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("move", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.MOVE;
                    DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked = true;
                }
                break;
            case 11:
                if (DataContainer<Data.Root>.Data.gameData.record.HMissileUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("hmissile", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.H_MISSILE;
                    DataContainer<Data.Root>.Data.gameData.record.HMissileUnlocked = true;
                }
                break;
            case 14:
                if (DataContainer<Data.Root>.Data.gameData.record.VMissileUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("vmissile", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.V_MISSILE;
                    DataContainer<Data.Root>.Data.gameData.record.VMissileUnlocked = true;
                }
                break;
            case 16: {
                // With the booster gauge version on, 16 grants nothing; result false sends control
                // to the plain callback below.
                if (Director.isBoosterGaugeVersion == false) {
                    if (DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked) {
                        if (callback != null) {
                            callback();
                        }
                        return;
                    } else {
                        Wallet.Gain("magicwand", 3, "tutorial");
                        reward.Type = REWARD_ITEM_TYPE.MAGIC_WAND;
                        DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked = true;
                    }
                } else {
                    result = false;
                }
                break;
            }
            case 19:
                if (DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("rainbow", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.RAINBOW;
                    DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked = true;
                }
                break;
            case 22:
                if (DataContainer<Data.Root>.Data.gameData.record.BombUnlocked) {
                    if (callback != null) {
                        callback();
                    }
                    return;
                } else {
                    Wallet.Gain("bomb", 3, "tutorial");
                    reward.Type = REWARD_ITEM_TYPE.BOMB;
                    DataContainer<Data.Root>.Data.gameData.record.BombUnlocked = true;
                }
                break;
            case 26: {
                if (Director.isBoosterGaugeVersion == false) {
                    if (DataContainer<Data.Root>.Data.gameData.record.SwapUnlocked) {
                        if (callback != null) {
                            callback();
                        }
                        return;
                    } else {
                        Wallet.Gain("swap", 3, "tutorial");
                        reward.Type = REWARD_ITEM_TYPE.SWAP;
                        DataContainer<Data.Root>.Data.gameData.record.SwapUnlocked = true;
                    }
                } else {
                    result = false;
                }
                break;
            }
            default:
                result = false;
                break;
        }

        if (result) {
            DataContainer<Data.Root>.Data.gameData.record.SaveContext();
            Wallet.Save();
            Scene.ShowPopup("RewardPopup", reward, (result2) => {
                if (callback != null) {
                    callback();
                }
            });
        } else {
            if (callback != null) {
                callback();
            }
        }
    }

    /// <summary>
    /// Linear scan of the boxes recorded during layout.
    /// </summary>
    private bool HasJewelBox(int lvGlobalIndex) {
        for (int i = 0; i < jewelBoxList.Count; i++) {
            if (jewelBoxList[i].level.GlobalIndex == lvGlobalIndex) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Locks the scene and marks the reward as gained and saves it before animating, so the reward
    /// is paid once. It animates the level's GoldCount from ME's screen position through
    /// worldOverlayHandler, which must be assigned. It waits 3.3 s, then unlocks and calls back.
    /// </summary>
    private IEnumerator CoGetGoldSeed(Data.Level lv, Action callback) {
        Scene.Lock();
        int goldSeedCount = lv.GoldCount;
        lv.record.GainedGoldSeedReward = true;
        lv.SaveContext();
        
        worldOverlayHandler.AnimateGoldSeed(Scene.SceneCamera.WorldToScreenPoint(ME.transform.position), goldSeedCount);
        yield return new WaitForSeconds(3.3f);

        Scene.Unlock();
        if (callback != null) {
            callback();
        }
    }
}
