/*
 * Keeps the in-game overlay in step with the match: OnEnterUIOveray subscribes handlers to
 * JMFRelay, GameManager and Wallet events, and OnLeaveUIOveray removes the same handlers and
 * unequips any item. Clicking a booster toggle goes through SelectItem into the Equipment
 * property, which lifts the chosen button, shows the board mask and arms OnClickPanel. The next
 * panel click then routes to the hammer, missile or magic wand routine, each of which hits boards
 * on the JMFUtils.GM grid and spends the item from the Wallet unless a tutorial is active. With no
 * item left, the game pauses behind the buy popup, whose callback refreshes the buttons and
 * resumes; MessageBuyAndSelectChk can then re-select the bought booster. It also shows combo
 * words, the score, move gains and mission items flying to their targets with HOTween sequences.
 */
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using Data;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
///   Mediates events from the PlayScene to maintain the PlayOverlay.
/// </summary>
public class PlayOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase
{
	////////////////////////////////////////////////////////////////////////////////
	#region EXPORTED_PROPERTY
	////////////////////////////////////////////////////////////////////////////////
	public Camera cam;
	/// <summary>
	/// Parent for the pooled WordEffect objects shown on combos, shuffles and bonus start.
	/// </summary>
	public Transform effects;
	/// <summary>
	/// Its size is rebuilt by UpdateMaskSize from the board's non-empty extent, and its y position
	/// and height decide where the warning message sits.
	/// </summary>
	public tk2dUIMask mask;
	/// <summary>
	/// Shown while any item is equipped or frog jump is enabled; its starting local position is
	/// stored in Awake as the base for UpdateMaskPosition.
	/// </summary>
	public GameObject boardMask;

	/// <summary>
	/// OnGameReady moves this root to x 5 in the booster-gauge version and to x 0.95 otherwise.
	/// </summary>
	public GameObject itemButtonRoot;
	/// <summary>
	/// The Equipment setter moves these five toggles: the equipped one goes to z -10, in front of
	/// the board mask, and the NONE case returns all of them to z 0.
	/// </summary>
	public tk2dUIToggleButton hammerItem;
	public tk2dUIToggleButton h_boomItem;
	public tk2dUIToggleButton v_boomItem;
	public tk2dUIToggleButton magicWandItem;
	public tk2dUIToggleButton swapItem;
	/// <summary>
	/// SetBoosterGaugeUI re-points this at the "Count" mesh under normalGameMove; AnimateGain
	/// clones it for the "+n" label.
	/// </summary>
	public tk2dTextMesh winningConditionLabel;
	/// <summary>
	/// Index order matches the reward index handled in UpdateItems: 0 hammer, 1 H missile, 2 V
	/// missile, 3 magic wand, 4 swap.
	/// </summary>
	public ItemButton[] itemButtons;
	/// <summary>
	/// Placed by UpdateWarningMesssgePosition just above the top edge of mask.
	/// </summary>
	public GameObject warningMessage;
	/// <summary>
	/// Activated and updated in OnGameReady; AnimateGainMissionItem asks it for target keys and
	/// target positions.
	/// </summary>
	public MultiMission multiMission;
	public TMPro.TextMeshPro scoreText;

	public SettingButtonAnimation settingButtonAnimation;
	/// <summary>
	/// Hidden whenever the overlay is entered.
	/// </summary>
	public GameObject testItemButton;

    // Threes
    public GameObject normalGameMove;
    /// <summary>
    /// Active only on levels flagged as special item offer games.
    /// </summary>
    public GameObject boosterGauge;
    #endregion

	////////////////////////////////////////////////////////////////////////////////
	#region IMPLEMENT_INTERFACE
	////////////////////////////////////////////////////////////////////////////////
	#endregion
	public BUY_ITEM_TYPE SelectBuyItemType;

	/// <summary>
	/// The toggle clicked last, kept so MessageBuyAndSelectChk can switch it on again after a
	/// purchase.
	/// </summary>
	private tk2dUIToggleButton SelectTogle;

	/// <summary>
	/// True only during the re-selection calls inside MessageBuyAndSelectChk.
	/// </summary>
	bool bFirceflag = false;

	/// <summary>
	/// Every change of the equipped item goes through this setter, so button depth and the board
	/// mask always follow the current value.
	/// </summary>
	GAME_ITEM Equipment {
		get {
			return equipment;
		}
		set {
			// Setting the value it already has does nothing, so assigning NONE while already NONE
			// neither hides the mask nor resets the buttons.
			if (equipment == value) {
				return;
			}
			equipment = value;
			// The mask is shown for every item other than NONE, before the buttons are moved.
			ShowBoardMask (equipment != GAME_ITEM.NONE);
			// Only the NONE case switches toggles off and returns buttons to z 0; choosing an item
			// lifts just that item's button.
			switch (equipment) {
			case GAME_ITEM.NONE:
				Vector3 pos = hammerItem.transform.localPosition; pos.z = 0F; hammerItem.transform.localPosition = pos;
				hammerItem.IsOn = false;
				pos = h_boomItem.transform.localPosition; pos.z = 0F; h_boomItem.transform.localPosition = pos;
				h_boomItem.IsOn = false;
				pos = v_boomItem.transform.localPosition; pos.z = 0F; v_boomItem.transform.localPosition = pos;
				v_boomItem.IsOn = false;
				pos = magicWandItem.transform.localPosition; pos.z = 0F; magicWandItem.transform.localPosition = pos;
				magicWandItem.IsOn = false;
				pos = swapItem.transform.localPosition; pos.z = 0F; swapItem.transform.localPosition = pos;
				swapItem.IsOn = false;
				break;
			case GAME_ITEM.HAMMER: {
					pos = hammerItem.transform.localPosition; pos.z = -10F; hammerItem.transform.localPosition = pos;
				} break;
			case GAME_ITEM.H_MISSILE: {
					pos = h_boomItem.transform.localPosition; pos.z = -10F; h_boomItem.transform.localPosition = pos;
				} break;
			case GAME_ITEM.V_MISSILE: {
					pos = v_boomItem.transform.localPosition; pos.z = -10F; v_boomItem.transform.localPosition = pos;
				} break;
			case GAME_ITEM.MAGIC_WAND: {
					pos = magicWandItem.transform.localPosition; pos.z = -10F; magicWandItem.transform.localPosition = pos;
				} break;
			case GAME_ITEM.SWAP: {
					pos = swapItem.transform.localPosition; pos.z = -10F; swapItem.transform.localPosition = pos;
				} break;
			}
		}
	}
	/// <summary>
	/// Backing field of Equipment; writing it directly skips the button and mask updates in the
	/// setter.
	/// </summary>
	public GAME_ITEM equipment;
	/// <summary>
	/// Created on the first AnimateGain call and reused after that.
	/// </summary>
	tk2dTextMesh winningConditionGainLabel;

	/// <summary>
	/// Base position for the board mask; each UpdateMaskPosition call adds its height to this
	/// stored value, so repeated calls don't add up.
	/// </summary>
	Vector3 orgMaskPos;
	Vector3 orgWarningMessagePosition;

    #region UNITY_FUNCTIONS
    void Awake()
    {
        Director.InspectPublicField(this);
        // Captured here, before any UpdateMaskPosition call can move the mask.
        orgMaskPos = boardMask.transform.localPosition;
    }

    void Update()
    {

    }
    #endregion
    public void DoDataExchange()
	{
		
	}

    /// <summary>
    /// Each += here must be matched by the -= in OnLeaveUIOveray; entering twice without leaving
    /// would add every handler twice, and each event would then run it twice.
    /// </summary>
    public void OnEnterUIOveray(object param)
    {
        testItemButton.gameObject.SetActive(false);

        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnClickPanel += OnClickPanel;
        JMFRelay.OnClickPiece += OnClickPiece;
        JMFRelay.OnFinishCombo += OnFinishCombo;
        JMFRelay.OnShuffle += OnShuffle;
        JMFRelay.OnGameOver += OnGameOver;
        JMFRelay.OnStartBonus += OnStartBonus;
        JMFRelay.OnPlayerMove += OnPlayerMove;
        JMFRelay.OnChangeScore += OnChangeScore;
        GameManager.OnEnableFrogJump += OnEnableFrogJump;
        PriveLio.Wallet.itemChangedCallback += OnChangedItem;

        settingButtonAnimation.InitButtons();

        // Invoke takes the method by name, so renaming SetBoosterGaugeUI would stop this call
        // without a compile error; the 0.01 second delay runs it on a later frame.
        Invoke("SetBoosterGaugeUI", 0.01f);
    }

    public void OnLeaveUIOveray()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnClickPanel -= OnClickPanel;
        JMFRelay.OnClickPiece -= OnClickPiece;
        JMFRelay.OnFinishCombo -= OnFinishCombo;
        JMFRelay.OnShuffle -= OnShuffle;
        JMFRelay.OnGameOver -= OnGameOver;
        JMFRelay.OnStartBonus -= OnStartBonus;
        JMFRelay.OnPlayerMove -= OnPlayerMove;
        JMFRelay.OnChangeScore -= OnChangeScore;
        GameManager.OnEnableFrogJump -= OnEnableFrogJump;
        PriveLio.Wallet.itemChangedCallback -= OnChangedItem;

        // Unequips any item that was still selected when the overlay closes.
        ResetToggleItem();

        multiMission.DeleteEvent();

        // Clears the reward booster type that UpdateItems may have set.
        RewardAd.playItemType = BUY_ITEM_TYPE.NONE;
    }

    /// <summary>
    /// Both winningConditionLabel and Move.textMesh end up pointing at the same "Count" mesh; only
    /// max-moves levels get their allowed moves written there, and any other type only logs.
    /// </summary>
    void SetBoosterGaugeUI()
    {
        bool isSpecialOffer = JMFUtils.GM.CurrentLevel.isSpecialItemOfferGame;
        boosterGauge.gameObject.SetActive(isSpecialOffer);

        winningConditionLabel = normalGameMove.transform.Find("Count").GetComponent<tk2dTextMesh>();

        if (JMFUtils.GM.CurrentLevel.isMaxMovesGame)
        {
            Move.textMesh = normalGameMove.transform.Find("Count").GetComponent<tk2dTextMesh>();
            Move.textMesh.text = JMFUtils.GM.AllowedMoves.ToString();
        }
        else
        {
            Debug.Log("Error : Unknown Type Game.");
        }
    }

    void ResetToggleItem()
    {
        // The Equipment property lowers every button back to z 0 and switches every toggle off,
        // the magic wand's too.
        Equipment                   = GAME_ITEM.NONE;
        hammerItem.IsOn             = false;
        h_boomItem.IsOn             = false;
        v_boomItem.IsOn             = false;
        swapItem.IsOn               = false;

        // Needed because the Equipment setter returns early when the value is already NONE and
        // would then leave the mask as it was.
        ShowBoardMask               ( false );
    }

	/// <summary>
	/// Any wallet change, whatever the item or count, re-runs UpdateItems.
	/// </summary>
	void OnChangedItem(PriveLio.InventoryItem item, int count)
	{
		UpdateItems();
	}

    /// <summary>
    /// Runs when the board is ready: shows and refreshes the missions, lays out and resets the item
    /// buttons, and starts the score at 0.
    /// </summary>
    void OnGameReady()
    {
        if (multiMission != null)
        {
			if (!multiMission.gameObject.activeSelf) {
				multiMission.gameObject.SetActive(true);
			}
        }
        multiMission.UpdateMission();

		// In the booster-gauge version the last two buttons are neither activated nor reset here;
		// with n buttons only indices 0 to n-3 are handled.
		int removedSlots = 0;
		if (Director.isBoosterGaugeVersion) 
		{
			removedSlots = 2;
			itemButtonRoot.gameObject.transform.localPosition = new UnityEngine.Vector3 (5f, 0, 0);
		} else {
			itemButtonRoot.gameObject.transform.localPosition = new UnityEngine.Vector3 (0.95f, 0, 0);
		}
		for(int i = 0; i < itemButtons.Length - removedSlots; ++i)
		{
			itemButtons[i].gameObject.SetActive(true);
			itemButtons [i].Reset ();
		}
		
        UpdateItems();
        // Writes a plain "0", since the "#,###" format used in OnChangeScore gives an empty string
        // for zero.
        scoreText.text = string.Format("{0}", 0);
    }

    /// <summary>
    /// The guards run in order, and every early return leaves the item equipped and the counts
    /// untouched; only a successful use reaches UpdateItems and the unequip at the end.
    /// </summary>
    void OnClickPanel(Point pt)
    {
        if (JMFUtils.GM[pt].PND is EmptyPanel)
            return;

		if (JMFUtils.GM[pt].PND is CreatorPanel)
			return;

		if (JMFUtils.GM[pt].PND is FactoryPanel)
			return;

		if (JMFUtils.GM[pt].PND is CavePanel)
			return;

        // The swap item is not spent by a panel click; it is spent through UseSwapFruit, so it
        // stays equipped here.
        if (Equipment == GAME_ITEM.SWAP)
            return;

        // Boards that are not stable, such as while pieces are still moving, ignore the item.
        if (JMFUtils.GM[pt] != null && !JMFUtils.GM[pt].IsStable)
            return;

        if (Equipment == GAME_ITEM.NONE)
            return;

        bool isTutorial = TutorialOverlayHandler.IsActive();

        switch (Equipment)
        {
            // Treasure pieces can't be hammered; the hammer stays equipped for another click.
            case GAME_ITEM.HAMMER:
                if (JMFUtils.GM[pt].PD is TreasurePiece)
                    return;

                UseHammer( pt, isTutorial );
                break;

            case GAME_ITEM.H_MISSILE:
                UseBomb( pt, Equipment, isTutorial );
                break;

            case GAME_ITEM.V_MISSILE:
                UseBomb( pt, Equipment, isTutorial );
                break;

            // The wand needs a basic panel holding a matchable piece, because its color picks
            // which pieces are hit.
            case GAME_ITEM.MAGIC_WAND:
                if( JMFUtils.GM[pt].PND is BasicPanel == false )
                    return;

                if( JMFUtils.GM[pt].PD.isMatchable == false )
                    return;

                UseMagicWand( pt, isTutorial );
                break;
        }

        // Refreshes counts after the Wallet.Use calls made inside the Use methods; for the hammer
        // the item is only spent when its animation ends, so the count seen here can still include
        // it.
        UpdateItems();
        Equipment = GAME_ITEM.NONE;
    }

	/// <summary>
	/// Public entry for spending a swap; like the other items it is free during a tutorial, and it
	/// unequips afterwards.
	/// </summary>
	public void UseSwapFruit ()
	{
		bool isTutorial = TutorialOverlayHandler.IsActive();

		if (isTutorial == false) {
			Wallet.Use ("swap");
		}

		BMSoundHelper.Play ("item_switcher");
		Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "Swap");

        UpdateItems();
        Equipment = GAME_ITEM.NONE;
    }

    /// <summary>
    /// The hammer spends its item and hits the board only when the fork animation completes; the
    /// fork's start point is pushed to z -10 so it draws in front.
    /// </summary>
    void UseHammer( Point pt, bool isTutorial  )
    {
        Board targetBoard = JMFUtils.GM[ pt ];

        // Disabled for the flight so the hammer button can't be clicked again until the fork
        // lands.
        hammerItem.transform.GetComponent<Collider>().enabled = false;

        var forkEffect = BMPool.GetItem<ForkPrefab>("ForkPrefab");

        // forkEffect는 Scene에서 보여야 함으로 ui 카메라 좌표 off set을 적용해줍니다.
        Vector3 from = hammerItem.transform.position;
        from.z -= 10;

        Vector3 to = (targetBoard.Position - (Scene.CurrentScene().gameObject.transform.position 
            + Scene.SceneCamera.transform.localPosition - this.transform.position));
        // One unit closer to the camera than the board, so the fork draws over the pieces.
        to.z -= 1;

        forkEffect.Fork(from, to, () => {
            hammerItem.transform.GetComponent<Collider>().enabled = true;

            if (isTutorial == false) {
                Wallet.Use ("hammer");
            }
            targetBoard.Hit ();

            // Returns the fork to the pool once the hit is done.
            BMPool.Abandon(forkEffect.gameObject);
        });

        // Reported at once, before the delayed hit lands.
        Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "Hammer");
    }

    /// <summary>
    /// Hits the target board at once and then sends a staggered line of hits both ways along one
    /// axis; any type other than the two missiles only plays the sound and hits the center.
    /// </summary>
    void UseBomb(Point pt, GAME_ITEM type, bool isTutorial, float delayTime = 0.1f)
    {
        BMSoundHelper.Play("item_blaster");

        Board targetBoard = JMFUtils.GM[pt];
        targetBoard.Hit();

        bool isHoneySplash = false;
        // IsHoney is read after targetBoard.Hit(), so it reflects the board's state after that
        // hit; when true, DestroyDirection spreads honey along the line.
        if (targetBoard.IsHoney)
        {
            isHoneySplash = true;
        }
        else
            isHoneySplash = false;

        if (type == GAME_ITEM.V_MISSILE)
        {
            if (isTutorial == false) {
                Wallet.Use ("vmissile");
            }

            EffectManager.EM.PlayVeticalMissileEffect(targetBoard.Position);

            // DestroyDirection starts at the neighbor, so the center is hit only once, by the Hit
            // call above.
            DestroyDirection(targetBoard, JMF_DIRECTION.UP, delayTime, isHoneySplash);
            DestroyDirection(targetBoard, JMF_DIRECTION.DOWN, delayTime, isHoneySplash);

            Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "VMissile");
        }
        else if (type == GAME_ITEM.H_MISSILE)
        {
            if (isTutorial == false) {
                Wallet.Use ("hmissile");
            }

            EffectManager.EM.PlayHorizontalMissileEffect(targetBoard.Position);

            DestroyDirection(targetBoard, JMF_DIRECTION.LEFT, delayTime, isHoneySplash);
            DestroyDirection(targetBoard, JMF_DIRECTION.RIGHT, delayTime, isHoneySplash);

            Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "HMissile");
        }
    }

    /// <summary>
    /// Hits every filled board whose matchable piece has the target's color, the target included,
    /// and spreads honey to each fillable one if the target was honey.
    /// </summary>
    void UseMagicWand(Point pt, bool isTutorial, float delayTime = 0.1f)
    {
        Debugger.Assert( pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseMagicWand : pt is " + pt );

        Board targetBoard = JMFUtils.GM[pt];

        BMSoundHelper.Play("item_starfruitwand");

		if (isTutorial == false) {
			Wallet.Use ("magicwand");
		}

        // Read before any hit, so the color comparison uses the target's color as it was at the
        // click.
        int color = targetBoard.ColorIndex;
        //----------------------------------------
        // 허니컵 우선 적용 코드
        bool isHoneySplash = false;
        if (targetBoard.IsHoney)
        {
            isHoneySplash = true;
        }
        else
        {
            isHoneySplash = false;
        }
        //----------------------------------------

        foreach (Board board in JMFUtils.GM.Boards)
        {
            // Skips boards with no piece, pieces that can't match and pieces of another color.
            if( board.IsFilled == false )
                continue;

            if (board.Piece.IsMatchable() == false)
                continue;

            if (board.Piece.ColorIndex != color)
                continue;

            // Pooled particle parented to the GM transform so the board-local position below
            // places it on the board.
            ParticlePlayer fx = BMPool.GetItem<ParticlePlayer>("fx_item_wand", JMFUtils.GM.transform);
            Vector3 boardLocalPos = board.LocalPosition;
            boardLocalPos.z -= 1;
            fx.transform.localPosition = boardLocalPos;
            fx.Play();
            // Every matching board gets the same delay, so they all go off together, unlike the
            // growing delays in DestroyDirection.
            board.Hit(delayTime);

            //허니컵 우선 적용 코드
            if(isHoneySplash == true && board.Panel.IsFillable()==true)
            {
                // Honey spreads to fillable panels only, the same rule DestroyDirection uses.
                board.IsHoney = true;
            }

        }

        Scene.CurrentScene().SendMessage("MarkOnUseItem", "MagicWand");
    }

    void OnClickPiece(Point pt)
    {
    }

    /// <summary>
    /// Combos under 3 show no word and don't touch the best combo record; above that, the record is
    /// raised whenever the combo beats it.
    /// </summary>
    void OnFinishCombo(int comboCount)
    {
        if (comboCount < 3)
            return;

        if ( comboCount > DataContainer<Data.Root>.Data.gameData.record.BestCombo )
        {
            DataContainer<Data.Root>.Data.gameData.record.BestCombo = comboCount;
        }
        WordEffect wordEffect = BMPool.GetItem<WordEffect>("WordEffect", effects);
        // 3 shows YUMMY, 4 TASTY, 5 DELICIOUS and 6 or more HEAVENLY; for example a combo of 7
        // falls to the last branch.
        if (comboCount == 3)
        {
            wordEffect.ShowWord(WORD_TYPE.YUMMY);
        }
        else if (comboCount > 3 && comboCount < 5)
        {
            wordEffect.ShowWord(WORD_TYPE.TASTY);
        }
        else if (comboCount > 4 && comboCount < 6)
        {
            wordEffect.ShowWord(WORD_TYPE.DELICIOUS);
        }
        else
        {
            wordEffect.ShowWord(WORD_TYPE.HEAVENLY);
        }
    }

    void OnShuffle()
    {
        WordEffect wordEffect = BMPool.GetItem<WordEffect>("WordEffect", effects);
        wordEffect.ShowWord(WORD_TYPE.SHUFFLE);
    }

    /// <summary>
    /// Unequips any item at game over; it always returns 0.
    /// </summary>
    int OnGameOver(bool isWin, int grade, int score)
    {
        Equipment = GAME_ITEM.NONE;
        return 0;
    }

    /// <summary>
    /// Unequips before the bonus phase and shows the BONUS word.
    /// </summary>
    void OnStartBonus()
    {
        Equipment = GAME_ITEM.NONE;
        WordEffect wordEffect = BMPool.GetItem<WordEffect>("WordEffect", effects);
        wordEffect.ShowWord(WORD_TYPE.BONUS);
    }

    /// <summary>
    /// Each player move unequips the current item.
    /// </summary>
    void OnPlayerMove()
    {
        Equipment = GAME_ITEM.NONE;
    }

    /// <summary>
    /// Shows or hides the board mask without changing Equipment.
    /// </summary>
    void OnEnableFrogJump(bool enabled)
    {
        ShowBoardMask(enabled);
    }

    /// <summary>
    /// Ignores its argument and reads GM.Score; "#,###" formats 1234567 as "1,234,567" and gives an
    /// empty string for 0.
    /// </summary>
    void OnChangeScore(long score)
    {
        scoreText.text = string.Format("{0:#,###}", JMFUtils.GM.Score);
    }

    /// <summary>
    /// Works only during PLAY; with a move item in the wallet it adds moves or time, spends the
    /// item and shows the gain, and without one it pauses and opens the buy popup.
    /// </summary>
    void OnClickMove(tk2dUIItem item)
    {
        if ( JMFUtils.GM.State != JMF_GAMESTATE.PLAY )
            return;


		if (Wallet.GetItemCount ("move") > 0) 
		{
			// Max-moves levels get 5 extra moves; any other level gets 15 seconds through
			// AddExtraTimes, and AnimateGain shows "+5" or "+15".
			if (JMFUtils.GM.CurrentLevel.isMaxMovesGame)
			{
				JMFUtils.GM.AddExtraMoves (5);
                AnimateGain(5);
			}
			else
			{
				JMFUtils.GM.AddExtraTimes (15f);
                AnimateGain(15);
			}
			Wallet.Use ("move");

            UpdateItems();

            BMSoundHelper.Play("item_extramoves");

			Scene.SendMessage<PlaySceneHandler>("MarkOnUseItem", "Move");
        }
        else
        {
            // The game stays paused until BuyCallback resumes it.
            JMFUtils.GM.Pause();
            //Play Special Offer
            Scene.ShowPopup("BuyPopup", BUY_ITEM_TYPE.MOVE, BuyCallback);
        }
    }

    /// <summary>
    /// Remembers the toggle for MessageBuyAndSelectChk, then lets SelectItem decide between
    /// equipping and buying.
    /// </summary>
    void OnClickHammer(tk2dUIToggleButton toggle)
    {
		Debugger.Assert (toggle != null, "PlayOverlayHandler.OnClickHammer : Toggle is null.");

        SelectTogle = toggle;
        BMSoundHelper.Play("button_click");
		SelectItem (toggle, GAME_ITEM.HAMMER, BUY_ITEM_TYPE.HAMMER, "hammer");
    }

    void OnClickMagicWand(tk2dUIToggleButton toggle)
    {
		Debugger.Assert (toggle != null, "PlayOverlayHandler.OnClickMagicStick : Toggle is null.");

        SelectTogle = toggle;
        BMSoundHelper.Play("button_click");
		SelectItem (toggle, GAME_ITEM.MAGIC_WAND, BUY_ITEM_TYPE.MAGICWAND, "magicwand");
    }

	/// <summary>
	/// By the time this runs the toggle's IsOn already holds its new state: on equips the item and
	/// off unequips it.
	/// </summary>
	void SelectItem(tk2dUIToggleButton toggle, GAME_ITEM item, BUY_ITEM_TYPE itemType, string itemName)
	{
        // Outside PLAY the click is undone unless MessageBuyAndSelectChk has set bFirceflag.
        if (JMFUtils.GM.State != JMF_GAMESTATE.PLAY && bFirceflag == false)
        {
            toggle.IsOn = false;
            return;
        }
			
		// Owned items toggle freely; switching off while swap is equipped also removes the color
		// switcher from the board.
		if (Wallet.GetItemCount (itemName) > 0) 
		{
			if( toggle.IsOn )
			{
				Equipment = item;
			}
			else
			{
				// Compares the equipped item, not the toggle clicked, so the color switcher is
				// removed whenever swap was equipped at the moment any toggle is switched off.
				if( Equipment == GAME_ITEM.SWAP )
					JMFUtils.GM.RemoveColorSwitcher();
				Equipment = GAME_ITEM.NONE;
			}
		} 
		else
		{
			// With none owned, a tutorial still allows the item, which the Use methods won't
			// spend.
			bool isTutorial = TutorialOverlayHandler.IsActive();
			if( isTutorial == true )
			{
				if( toggle.IsOn == true )
				{
					Equipment = item;

				}
				else
				{
					if( Equipment == GAME_ITEM.SWAP )
						JMFUtils.GM.RemoveColorSwitcher();
					Equipment = GAME_ITEM.NONE;
				}
			}
			else
			{
				// Outside a tutorial the toggle is undone, the game paused and the buy popup
				// opened for the matching type; BuyCallback resumes.
				toggle.IsOn = false;
				JMFUtils.GM.Pause();
				//Play Special Offer
				Scene.ShowPopup("BuyPopup", itemType, BuyCallback);
			}
		}
	}

    /// <summary>
    /// Unlike the hammer and wand handlers, the two missile handlers and the swap handler also
    /// record SelectBuyItemType.
    /// </summary>
    void OnClickHorizontalMissile(tk2dUIToggleButton toggle)
    {
		Debugger.Assert (toggle != null, "PlayOverlayHandler.OnClickHorizontalMissile : Toggle is null.");

        SelectTogle = toggle;
        SelectBuyItemType = BUY_ITEM_TYPE.HMISSILE;
        BMSoundHelper.Play("button_click");
		SelectItem (toggle, GAME_ITEM.H_MISSILE, BUY_ITEM_TYPE.HMISSILE, "hmissile");
    }

    void OnClickVerticalMissile(tk2dUIToggleButton toggle)
    {
		Debugger.Assert (toggle != null, "PlayOverlayHandler.OnClickVerticalMissile : Toggle is null.");

        SelectTogle = toggle;
        SelectBuyItemType = BUY_ITEM_TYPE.VMISSILE;
        BMSoundHelper.Play("button_click");
		SelectItem (toggle, GAME_ITEM.V_MISSILE, BUY_ITEM_TYPE.VMISSILE, "vmissile");
    }

    void OnClickSwapFruit(tk2dUIToggleButton toggle)
    {
		Debugger.Assert (toggle != null, "PlayOverlayHandler.OnClickSwapFruit : Toggle is null.");

        SelectTogle = toggle;
        SelectBuyItemType = BUY_ITEM_TYPE.SWAP;
        BMSoundHelper.Play("button_click");
		SelectItem (toggle, GAME_ITEM.SWAP, BUY_ITEM_TYPE.SWAP, "swap");
    }

    /// <summary>
    /// Pauses through PlaySceneHandler and opens the setting items, only during PLAY.
    /// </summary>
    void OnClickPause(tk2dUIItem item)
    {
        if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
        {
            BMSoundHelper.Play("button_click");

            Scene.SendMessage<PlaySceneHandler>("PauseGame");
            settingButtonAnimation.ShowSettingItems();
        }
    }

    void OnClickSettingCurtain( tk2dUIItem item )
    {
        BMSoundHelper.Play("button_click");

        settingButtonAnimation.HideSettingItems();

        Scene.SendMessage<PlaySceneHandler>( "ResumeGame" );
    }

    /// <summary>
    /// Opens the quit popup; the switch's default label quits for any result other than CANCEL.
    /// </summary>
    void OnClickSettingExit( tk2dUIItem item )
    {
        BMSoundHelper.Play( "button_click" );
      
		Scene.ShowPopup("QuitPopup", null, delegate (object param) {
			QUIT_RESULT quitResult = (QUIT_RESULT)param;
			switch (quitResult) {
			default:
				Scene.SendMessage<PlaySceneHandler> ("QuitGame");
				break;
			case QUIT_RESULT.CANCEL:
				break;
			}
		});
    }

    void OnClickTutorial()
    {
        BMSoundHelper.Play("button_click");
        Scene.ShowPopup("HowToPlayPopup");
    }

    /// <summary>
    /// EnableSFX is set before the click sound is played, so the new setting is already in place
    /// for that sound.
    /// </summary>
    void OnToggleSFX(tk2dUIToggleButton toggleButton)
    {
        Debugger.Assert(toggleButton != null, "PlayOverlayHandler.OnToggleSFX toggleButton is null");

        BMSoundHelper.EnableSFX = toggleButton.IsOn;
        BMSoundHelper.Play("button_click");
    }

    /// <summary>
    /// Turning music on restarts the level's track: hidden levels use play_bgm2 and the rest
    /// play_bgm.
    /// </summary>
    void OnToggleBGM(tk2dUIToggleButton toggleButton)
    {
        Debugger.Assert(toggleButton != null, "PlayOverlayHandler.OnToggleBGM toggleButton is null");

        BMSoundHelper.Play("button_click");
        BMSoundHelper.EnableBGM = toggleButton.IsOn;

        if(BMSoundHelper.EnableBGM == true)
        {
            if(JMFUtils.GM.CurrentLevel.Type == LEVEL_TYPE.HIDDEN)
                BMSoundHelper.PlayBGM("play_bgm2", loop: true, overlap: true);
            else
                BMSoundHelper.PlayBGM("play_bgm", loop: true, overlap: true);
        }
    }

    void ShowBoardMask(bool enable)
    {
        boardMask.SetActive(enable);
    }

    /// <summary>
    /// Ignores its param, so it refreshes the buttons and resumes for any result the buy popup
    /// passes back.
    /// </summary>
    void BuyCallback(object param)
    {
        UpdateItems();
        JMFUtils.GM.Resume();
    }

    /// <summary>
    /// This is called after a purchase. bFirceflag lets SelectItem equip the booster even when the
    /// game state is not PLAY, for example while the board is paused behind the buy popup. Start
    /// boosters and extra moves have no toggle to select.
    /// </summary>
    public void MessageBuyAndSelectChk(BUY_ITEM_TYPE type)
    {
        // MOVE, BOMB and RAINBOW are left out; for the other types the stored toggle is
        // re-selected.
        if (SelectTogle != null && type != BUY_ITEM_TYPE.MOVE && type != BUY_ITEM_TYPE.BOMB && type != BUY_ITEM_TYPE.RAINBOW)
        {
            // Switched on first so SelectItem sees IsOn true and equips the item instead of
            // unequipping it.
            SelectTogle.IsOn = true;

            // Lets SelectItem equip even though the game is not in PLAY; it is cleared again once
            // the matching handler has run.
            bFirceflag = true;

            if (type == BUY_ITEM_TYPE.HMISSILE)
            {
                OnClickHorizontalMissile(SelectTogle);
            }
            else if (type == BUY_ITEM_TYPE.VMISSILE)
            {
                OnClickVerticalMissile(SelectTogle);
            }
            else if (type == BUY_ITEM_TYPE.SWAP)
            {
                OnClickSwapFruit(SelectTogle);
            }
            else if (type == BUY_ITEM_TYPE.HAMMER)
            {
                OnClickHammer(SelectTogle);
            }
            else if (type == BUY_ITEM_TYPE.MAGICWAND)
            {
                OnClickMagicWand(SelectTogle);
            }
            bFirceflag = false;
        }
    }

    /// <summary>
    /// Walks from the board's neighbor in one direction until there is no next board, hitting each
    /// with a growing delay; with delayTime 0.1 the hits land at 0.1, 0.2, 0.3 and so on.
    /// </summary>
    void DestroyDirection(Board bd, JMF_DIRECTION direction, float delayTime, bool isHoneySplash)
    {
        Debugger.Assert( bd != null, "PlayOverlayHandler.DestroyDirection : Board is null." );

        Board targetBoard = bd[direction];
        float delay = delayTime;
        while (targetBoard != null)
        {
            targetBoard.Hit(delay);

            bool isStarfruit = targetBoard.PND is StarFruitTreePanel;
            // Raspberry macaroon pieces stop the line, except inside a locked chest panel.
            bool isRaspBerry = (targetBoard.PND is LockedChestPanel == false && targetBoard.PD is RaspberryMacaroonPiece);

            if(isHoneySplash == true && targetBoard.Panel.IsFillable()==true)
            {
                targetBoard.IsHoney = true;
            }

            // Starfruit tree panels and these raspberry pieces take the hit and then block the
            // rest of the line.
            if (isStarfruit || isRaspBerry)
                break;
            targetBoard = targetBoard[direction];
            delay += delayTime;
        }
    }
    #region PlayUI
    /// <summary>
    /// UpdateMaskSize runs before UpdateWarningMesssgePosition because the warning's height comes
    /// from the new mask size.
    /// </summary>
    void UpdateMaskPositionAndSize(float height)
    {
        UpdateMaskPosition(height);
        UpdateMaskSize();
        UpdateWarningMesssgePosition(height);
    }

    /// <summary>
    /// Moves the board mask up by height from its Awake position.
    /// </summary>
    void UpdateMaskPosition(float height)
    {
        Vector3 pos = orgMaskPos;
        pos.y += height;
        boardMask.transform.localPosition = pos;
    }

    /// <summary>
    /// Puts the warning at x 0 and z -1, height above the mask's top edge; with the mask at y 0,
    /// size.y 8 and height 1 it lands at y 5.
    /// </summary>
    void UpdateWarningMesssgePosition(float height)
    {
        Vector3 pos = Vector3.zero;
        pos.y = mask.transform.localPosition.y;
        pos.y += mask.size.y * 0.5f + height;
        pos.z = -1;
        warningMessage.transform.localPosition = pos;
    }

    /// <summary>
    /// Measures the widest run of non-empty panels on the fixed 9 by 9 grid along each index and
    /// sizes the mask from those runs times the cell size GM.Size.
    /// </summary>
    void UpdateMaskSize()
    {

        int width = 0;

        // This pass walks the second index for each value of the first and keeps the longest span,
        // from the first to the last non-empty panel, gaps included.
        for (int i = 0; i < 9; ++i)
        {
            List<bool> sizes = new List<bool>();

            for (int j = 0; j < 9; ++j)
            {
                sizes.Add(JMFUtils.GM[i, j].PND is EmptyPanel);
            }

            int first = sizes.FindIndex(empty => empty == false);
            int last = sizes.FindLastIndex(empty => empty == false);
            // Non-empty panels from 2 to 6 give 6 - 2 + 1 = 5; a line with no panel gives -1 -
            // (-1) + 1 = 1, so an empty board still yields one cell.
            int length = last - first + 1;

            width = Mathf.Max(width, length);
        }

        int height = 0;
        // The same measure across the first index for each value of the second.
        for (int i = 0; i < 9; ++i)
        {
            List<bool> sizes = new List<bool>();

            for (int j = 0; j < 9; ++j)
            {
                sizes.Add(JMFUtils.GM[j, i] .PND is EmptyPanel);
            }

            int first = sizes.FindIndex(empty => empty == false);
            int last = sizes.FindLastIndex(empty => empty == false);
            int length = last - first + 1;

            height = Mathf.Max(height, length);
        }

        // The span across the first index sets the mask's x size and the span across the second
        // sets its y size.
        float adjustedWidth = height * JMFUtils.GM.Size;
        float adjustedHeight = width * JMFUtils.GM.Size;

        mask.size = new Vector2(adjustedWidth, adjustedHeight);
        mask.Build();
    }
    #endregion

    /// <summary>
    /// Animates the gain of winning conditions.
    /// </summary>
    Sequence AnimateGain( int amount )
    {
        // The label is cloned once as a child of the counter and reused for every later gain.
        if (winningConditionGainLabel == null)
        {
            winningConditionGainLabel = Instantiate(winningConditionLabel);
            winningConditionGainLabel.transform.parent = winningConditionLabel.transform;
            winningConditionGainLabel.transform.localPosition = winningConditionLabel.transform.localPosition;
        }

        // Finishes any running gain tween first, which works because the sequence below is created
        // with the same IntId.
        HOTween.Complete(winningConditionGainLabel.GetInstanceID());

        winningConditionGainLabel.color = Color.white;
        winningConditionGainLabel.text = string.Format("+{0}", amount);
        winningConditionGainLabel.scale = Vector3.one;
        winningConditionGainLabel.Commit();
        // Each run starts from (0, -2) white at full scale, rises to (0, 0.5) and fades to alpha 0
        // over 2 seconds; Commit applies the text, color and scale to the mesh first.
        winningConditionGainLabel.transform.localPosition = Vector3.down * 2;

        // 위치: the label is the counter's child, so the counter sits at its local origin.
        Vector3 targetPosition = Vector3.zero;
        targetPosition.y += 0.5f;

        float playTime = 2f;

        Sequence seq = new Sequence(new SequenceParms()
                                        .IntId(winningConditionGainLabel.GetInstanceID())
                                    );

        TweenParms parms = new TweenParms()
            .Prop("localPosition", targetPosition)
            .Ease(EaseType.EaseOutQuad);
        seq.Insert(0f, HOTween.To(
                        winningConditionGainLabel.transform,
                        playTime,
                        parms
                    ) );

        // 색상
        parms = new TweenParms()
            .Prop("color", new Color(1, 1, 1, 0))
            .Ease(EaseType.EaseInCirc);
        seq.Insert(0f, HOTween.To(
                        winningConditionGainLabel,
                        playTime,
                        parms
                    ) );

        // Returned so callers can chain on it; the position and color tweens both start at 0 and
        // last the same time.
        seq.Play();

        return seq;
    }

    /// <summary>
    /// When a play reward ad applies, picks a random booster index and records its BUY_ITEM_TYPE in
    /// RewardAd.playItemType, then updates every button, passing that index to its own button and
    /// -1 to the rest.
    /// </summary>
    void UpdateItems()
    {
        int rewardItemIdx = -1;

        // Every call rolls a new index, so each item change can move the reward to another button;
        // without the reward ad, playItemType keeps its previous value.
        if (RewardAd.IsAdInterstitialReward("PlayScene", VIDEO_REWARD_TYPE.PLAY))
        {
            rewardItemIdx = GetRewardBoosterIndex();

            if (rewardItemIdx == 0)
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.HAMMER;
            }
            else if (rewardItemIdx == 1)
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.HMISSILE;
            }
            else if (rewardItemIdx == 2)
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.VMISSILE;
            }
            else if (rewardItemIdx == 3)
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.MAGICWAND;
            }
            else if (rewardItemIdx == 4)
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.SWAP;
            }
            else
            {
                RewardAd.playItemType = BUY_ITEM_TYPE.NONE;
            }
        }

        // With a reward index of 2, button 2 gets UpdateItem(2) and all others get UpdateItem(-1).
        for (int i = 0; i < itemButtons.Length; ++i)
        {
			if (rewardItemIdx != -1 && i == rewardItemIdx)
            {
				itemButtons[i].UpdateItem (rewardItemIdx);
			}
			else
			{
            	itemButtons [i].UpdateItem (-1);
			}
        }

    }

    void OnClickEdit()
    {
    }

	/// <summary>
	/// obj must be an object[] holding the GameObject, its type string and, for NORMAL and
	/// BOOSTER_BLOCK, an int; the object flies from its board spot to its mission target and is
	/// returned to the pool.
	/// </summary>
	public void AnimateGainMissionItem( object obj, Action onComplete)
	{
        Debugger.Assert( obj != null, "PlayOverlayHandler.AnimateGainMissionItem : Items are null." );

		// Converts the position from the scene camera to this overlay's camera through screen
		// space.
		object[] objs = (object[])obj;
		GameObject go = (GameObject)objs[0];
		Vector3 fromScreenPosition = Scene.SceneCamera.WorldToScreenPoint(go.transform.position);
		Vector3 from = cam.ScreenToWorldPoint (fromScreenPosition);

		int itemColor = -1;
		// The third element doubles as the color passed to IsContainTarget, and stays -1 when it
		// is missing.
		if (objs.Length >= 3) 
		{
			itemColor = (int)objs [2];
		}

		string t = (string)objs[1];
		// Builds the target key, such as "NORMAL_" plus the COLOR_TYPE name or "BOOSTER_BLOCK_"
		// plus the number.
		if( (string)objs[1] == "NORMAL" )
		{
			t = t + "_" + (COLOR_TYPE)(int)objs[2];
		}
        if( (string)objs[1] == "BOOSTER_BLOCK" )
        {
            t = t + "_" + (int)objs[2];
        }

		// Objects that match no mission target are reset, renamed by kind and returned to the pool
		// at once, and onComplete is not called for them.
		if (multiMission.IsContainTarget (t, itemColor) == false)
		{
			go.transform.localRotation = Quaternion.identity;
			if( go.GetComponent<Block>() != null )
				go.name = "Piece";
			else if( go.GetComponent<Panel>() != null )
				go.name = "Panel";
			BMPool.Abandon(go);
			return;
		}

        // Fairies start their own animation and, through v below, wait an extra 0.7 seconds before
        // flying.
        if ((string)objs[1] == "Fairy")
        {
            Fairy fairy = go.GetComponent<Fairy>();
            fairy.Play();
        }

        Vector3 to = Vector3.zero;

		switch ((string)objs [1]) 
		{
		case "NORMAL" :
			to = multiMission.GetTargetPosition ((string)objs [1], (int)objs [2]);
			break;
        case "BOOSTER_BLOCK":
			to = multiMission.GetTargetPosition ("BOOSTER_BLOCK", (int)objs [2]);
			break;
		default :
			to = multiMission.GetTargetPosition ((string)objs [1]);
			break;
		}

        // Matches the target's depth so the whole path stays in one plane.
        from.z = to.z;

		go.transform.position = from;

		Vector3 orgScale = go.transform.localScale;
		Vector3 scaleRatio = JMFUtils.GetScaleRatio (go);

		Sequence seq = new Sequence ();

		// A curved path through a random point up to 2 units to either side and 2 units below the
		// start, then to the target.
		Vector3[] path = new Vector3[] 
		{
			go.transform.position, 
			new Vector3(UnityEngine.Random.Range(go.transform.position.x - 2f, go.transform.position.x + 2f), go.transform.position.y - 2f, go.transform.position.z), 
			to
		};

		// Random start delay of up to 0.2 seconds so items collected together don't move in
		// lockstep.
		float t1 = UnityEngine.Random.Range (0f, 0.2f);


		// Scale is first brought to its original value over 0.3 seconds.
		TweenParms parms = new TweenParms().Prop("localScale", orgScale).Ease(EaseType.EaseOutQuad);
		seq.Insert(t1, HOTween.To (go.transform, 0.3f, parms));

		float v = 0f;
		if ((string)objs [1] == "Fairy") {
			v = 0.7f;
		} else {
			v = 0f;
		}

		parms = new TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(path, PathType.Curved)).Ease(EaseType.EaseInOutSine).OnComplete(
			delegate () {
				go.transform.localRotation = Quaternion.identity;
				BMPool.Abandon(go);
			});
        // Flight time of 0.9 to 1.1 seconds; the pool takes the object back when the path tween
        // completes.
        float t3 = UnityEngine.Random.Range (0.9f, 1.1f);
		seq.Insert (t1 + v, HOTween.To (go.transform, t3, parms) );

		// The shrink starts 0.1 seconds after the flight and ends with it, before the pool takes
		// the object back.
		parms = new TweenParms().Prop("localScale", scaleRatio).Ease(EaseType.EaseInQuad);
		seq.Insert (t1 + v + 0.1f, HOTween.To (go.transform, t3 - 0.1f, parms) );

		seq.Play();

		// onComplete runs on its own fixed timer rather than when the flight ends.
		Sequence callbackSeq = new Sequence (new SequenceParms ().OnComplete (delegate 
			{
				if (onComplete != null) 
				{
					onComplete.Invoke ();
				}
			})
		);

		// 1.3 + v covers the longest flight, 0.2 start delay plus 1.1 flight time, so the callback
		// fires at or after the item arrives; for a fairy that is 2.0 seconds.
		callbackSeq.AppendInterval (1.3f + v);
		callbackSeq.Play ();

	}

	void OnClickUnlockItemCheat() {
	}

    /// <summary>
    /// Resets every button and updates it with -1, so no button carries a reward mark.
    /// </summary>
    void RefreshItemButton()
    {
        for (int i = 0; i < itemButtons.Length; ++i)
        {
            itemButtons[i].Reset();
            itemButtons[i].UpdateItem(-1);
        }
    }

    /// <summary>
    /// Unlocks boosters once the level's GlobalIndex passes each threshold: GlobalIndex 7 unlocks
    /// the hammer, and 12 unlocks the hammer, moves and the H missile.
    /// </summary>
    void CheckUnlockItem()
    {
        int currentStageNo = JMFUtils.GM.CurrentLevel.GlobalIndex;
        bool isRefresh = false;

        // Each test is strictly greater than, and records already unlocked are skipped, so nothing
        // is set twice.
        if (currentStageNo > 6 && !DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 9 && !DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.MoveUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 11 && !DataContainer<Data.Root>.Data.gameData.record.HMissileUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.HMissileUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 14 && !DataContainer<Data.Root>.Data.gameData.record.VMissileUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.VMissileUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 16 && !DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 19 && !DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.RainbowUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 22 && !DataContainer<Data.Root>.Data.gameData.record.BombUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.BombUnlocked = true;
            isRefresh = true;
        }
        if (currentStageNo > 26 && !DataContainer<Data.Root>.Data.gameData.record.SwapUnlocked )
        {
            DataContainer<Data.Root>.Data.gameData.record.SwapUnlocked = true;
            isRefresh = true;
        }

        // Saves and refreshes the buttons only if at least one record changed during this call.
        if (isRefresh)
        {
            DataContainer<Data.Root>.Data.gameData.SaveContext();
            RefreshItemButton();
        }
    }

	/// <summary>
	/// The returned index uses the same order as UpdateItems, 0 hammer to 4 swap, or -1 for no
	/// reward booster.
	/// </summary>
	int GetRewardBoosterIndex()
	{		
		int result = -1;

		// The fourth flag is read from the magic wand record.
		bool bIsHmbxterAvaliable = !DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked;
		bool bHasHMissileBooster = !DataContainer<Data.Root>.Data.gameData.record.HMissileUnlocked;
		bool bHasVMissileBooster = !DataContainer<Data.Root>.Data.gameData.record.VMissileUnlocked;
		bool bHasBombBooster = !DataContainer<Data.Root>.Data.gameData.record.MagicWandUnlocked;
		bool bHasSwapBooster = !DataContainer<Data.Root>.Data.gameData.record.SwapUnlocked;


		// These flags are the negation of the unlock records, so a false flag means that booster
		// is unlocked. An unlocked swap, or a special-offer level, picks index 0 to 4.
		if (bHasSwapBooster == false || JMFUtils.GM.CurrentLevel.isSpecialItemOfferGame == true) {
			// Random.Range with int bounds excludes the upper bound. For example, (0, 5) yields 0
			// to 4, so every unlocked booster up to the newest can be picked.
			result = UnityEngine.Random.Range (0, 5);
		} else if (bHasBombBooster == false || JMFUtils.GM.CurrentLevel.isSpecialItemOfferGame == true) {
			// With the hammer and H missile unlocked, the V missile locked and no special offer,
			// the chain reaches Range(0, 2), giving 0 or 1.
			result = UnityEngine.Random.Range (0, 4);
		} else if (bHasVMissileBooster == false) {
			result = UnityEngine.Random.Range (0, 3);
		} else if (bHasHMissileBooster == false) {
			result = UnityEngine.Random.Range (0, 2);
		} else if (bIsHmbxterAvaliable == false) {
			result = UnityEngine.Random.Range (0, 1);
		} else {
			// This branch is reached only when the hammer is still locked, so no booster is
			// offered.
			result = -1;
		}
		return result;
	}

}
