/*
 * Sets up a pooled board cell for one PANELS type. Init picks the background sprite from the type
 * and life, and switches on the child objects that type needs, such as portal arrows, creator art
 * or big-blocker pieces. Reset and Release are the pool hooks: Release disables the tracker and
 * collider and takes the panel off the static increaser count that Init added it to. Reset turns
 * the optional children back off and re-enables both components. SetPanelTrackerPT records the
 * grid point and, for a boss panel, places the Yeti there; UpdateDefaultPanel tints a
 * checkerboard, and Spin turns the handle once with a tween.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

/// <summary>
/// Derives from BMRecycler, so Reset and Release override the pool hooks, and each calls its base
/// version before doing its own work.
/// </summary>
public class Panel : BMRecycler 
{
    public tk2dSprite panelImage;
    public GameObject emptyPanelMask;
    public GameObject portalRoot;
    /// <summary>
    /// Release reads this to decide which counter to decrement, so it must still hold the type
    /// given to Init when Release runs; Reset sets it back to NONE.
    /// </summary>
    public PANELS myType = PANELS.NONE;
    public SpriteRenderer DefaultPanelInner;
    public GameObject increaserCreatorRoot;
    public GameObject creatorRoot;
    public GameObject handle;
    public GameObject bigBlockerRoot;
    public tk2dSprite bigBlockerPieceA;
    public tk2dSprite bigBlockerPieceB;
    public GameObject swipeBlockerRoot;
    public GameObject lockedOpenerShadow;
    public tk2dTextMesh debugginText;

    private int _life = -1;

    /// <summary>
    /// Panel은 보통 통합 프리팹을 사용하는데, 통합 프리팹을 사용하지 않는 것들을 명시.
    /// </summary>
    private List<string> _notUsingUnitedPrefab = new List<string>() { "Conveyor", "Blocker" };

    /// <summary>
    /// Shared by every panel. Each Init with type INCREASER adds one, and each Release of a panel
    /// outside the exclusion list whose type is INCREASER subtracts one. The setter is public, so
    /// other code can also change it.
    /// </summary>
    public static int TotalCount_Increaser { get; set; }

    /// <summary>
    /// Created in Awake when the prefab has none, so it is non-null after Awake. SetPanelTrackerPT
    /// writes the grid point into it.
    /// </summary>
    public PanelTracker PT { get; private set; }

    public BoxCollider BC { get; private set; }

    private void Awake()
    {
        PT = GetComponent<PanelTracker>();
        if (PT == null) PT = gameObject.AddComponent<PanelTracker>();

        // Reuses a collider already on the prefab when there is one, so BC and the
        // GetComponent<BoxCollider>() calls later in the class refer to the same component.
        BC = GetComponent<BoxCollider>();
        if (BC == null)
        {
            BC = gameObject.AddComponent<BoxCollider>();
            // Only a collider added here gets the centre offset of 10 on z; a collider from the
            // prefab keeps its own centre.
            BC.center = new Vector3(0, 0, 10);
        }
    }

    /// <summary>
    /// Empty parameterless hook for subclasses; the parameterised Init below does not call it.
    /// </summary>
    protected virtual void Init()
    {
    }
    
    /// <summary>
    /// life both picks numbered sprites and decides how many big-blocker pieces show; for example,
    /// COVERED_BLOCKER with life 3 gives covered_blocker_3. _colorIndex is read only for
    /// COLOR_MATCH_BLOCKER and _info only for BOSS_PANEL. A type with no case, like CONVEYOR,
    /// leaves the sprite as it was but still reaches the counter update at the end.
    /// </summary>
    public virtual void Init(PANELS _myType = PANELS.NONE, int life = -1, int _colorIndex = -1, object _info = null)
    {
        myType = _myType;
        _life = life;
        switch (_myType)
        {
            case PANELS.BASIC_PANEL: panelImage.spriteName = "default_panel_bg"; break;
            case PANELS.INVISIBLE_PANEL:
                // The sprite named null is paired with the empty mask; the basic block creator and
                // invisible obstacle types use the same pair.
                panelImage.spriteName = "null";
                emptyPanelMask.SetActive(true);
                break;
            case PANELS.COVERED_BLOCKER: panelImage.spriteName = "covered_blocker_" + life; break;
            case PANELS.LOCK: panelImage.spriteName = "wire"; break;
            case PANELS.FIXED_MULTI_BLOCKER: panelImage.spriteName = "fixed_multi_blocker_" + life; break;
            case PANELS.PORTAL_UP:
                panelImage.spriteName = "null";
                // Only the UP arrow is shown and DOWN is hidden explicitly, because Reset turns
                // off portalRoot but not these children, so a recycled panel could still have DOWN
                // active. The collider is disabled and stays off until Reset turns it back on.
                portalRoot.gameObject.SetActive(true);
                portalRoot.transform.Find("UP").gameObject.SetActive(true);
                JMFUtils.autoScale(portalRoot.transform.Find("UP").gameObject);
                portalRoot.transform.Find("DOWN").gameObject.SetActive(false);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                break;
            case PANELS.PORTAL_DOWN:
                panelImage.spriteName = "null";
                portalRoot.gameObject.SetActive(true);
                portalRoot.transform.Find("DOWN").gameObject.SetActive(true);
                JMFUtils.autoScale(portalRoot.transform.Find("DOWN").gameObject);
                portalRoot.transform.Find("UP").gameObject.SetActive(false);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                break;
            case PANELS.INCREASER: panelImage.spriteName = "increaser_" + life; break;
            case PANELS.CAGE: panelImage.spriteName = "cage_" + life; break;
            case PANELS.INCREASER_CREATOR:
                panelImage.spriteName = "increaser_creator_bg";
                increaserCreatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BOSS_PANEL:
                // _info must be a CavePanel.Info: the as-cast gives null for anything else, and
                // reading Index then throws. For example, Index 2 gives yeti_bg_2.
                CavePanel.Info bossPanelInfo = _info as CavePanel.Info;

                panelImage.spriteName = "yeti_bg_" + bossPanelInfo.Index;
                break;
            case PANELS.MOVEBOMB_CREATOR:
                panelImage.spriteName = "creator_bomb";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BLOCKER_CREATOR:
                panelImage.spriteName = "creator_spiral";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.SINKER_CREATOR:
                panelImage.spriteName = "creator_ice";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BLOCKER_N_MOVEBOMB_CREATOR:
                panelImage.spriteName = "creator_spiral_bomb";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.SINKER_N_MOVEBOMB_CREATOR:
                panelImage.spriteName = "creator_ice_bomb";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.SINKER_N_BLOCKER_CREATOR:
                panelImage.spriteName = "creator_ice_spiral";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BASIC_BLOCK_CREATOR_PANEL:
                panelImage.spriteName = "null";
                emptyPanelMask.SetActive(true);
                break;            
            case PANELS.BIG_BLOCKER_A:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker_b");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER_B:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker_a");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER_C:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker_d");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER_D:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker_c");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            
            case PANELS.CONVEYOR:
                //Do nothing for now
                break;
            case PANELS.INVISIBLE_OBSTACLE_PANEL:
                panelImage.spriteName = "null";
                emptyPanelMask.SetActive(true);
                break;
            case PANELS.COLOR_MATCH_BLOCKER:
                // The int is cast to COLOR_TYPE and the member name is lowercased. If the value
                // matches no defined member, ToString returns the number itself, so the default -1
                // yields colorblock_-1.
                panelImage.spriteName = "colorblock_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower();
                break;
            case PANELS.SWIPE_BLOCKER:
                panelImage.spriteName = "null";
                swipeBlockerRoot.gameObject.SetActive(true);
                break;
            case PANELS.LOCKED_OPENER:
                // The life number selects the sprite, and a shadow child is shown under it; Reset
                // hides the shadow again.
                panelImage.spriteName = "locked_opener_" + life;
                lockedOpenerShadow.gameObject.SetActive(true);
                break;
            case PANELS.OPENER_CREATOR:
                panelImage.spriteName = "creator_chestkey";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.OPENER_N_SINKER_CREATOR:
                panelImage.spriteName = "creator_ice_key";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.OPENER_N_BLOCKER_CREATOR:
                panelImage.spriteName = "creator_spiral_key";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.OPENER_N_MOVEBOMB_CREATOR:
                panelImage.spriteName = "creator_bomb_key";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.FIXED_BOOSTER_AFFECTED_BLOCKER:
                panelImage.spriteName = "tree_" + life;
                break;
            case PANELS.BOOSTER_EFFECT_ABSORBER_CREATOR:
                panelImage.spriteName = "creator_macaroon";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BOOSTER_EFFECT_ABSORBER_N_SINKER_CREATOR:
                panelImage.spriteName = "creator_ice_macaroon";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BOOSTER_EFFECT_ABSORBER_N_MOVEBOMB_CREATOR:
                panelImage.spriteName = "creator_macaroon_bomb";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BOOSTER_EFFECT_ABSORBER_N_OPENER_CREATOR:
                panelImage.spriteName = "creator_macaroon_chestkey";
                creatorRoot.gameObject.SetActive(true);
                break;
            case PANELS.BIG_BLOCKER2_A:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker2_a");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER2_B:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker2_b");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER2_C:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker2_c");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BIG_BLOCKER2_D:
                //**0925 이미지 모양 순서 바뀌고, 바닥에 깔리는 친구(tk2dSprite) 적용.
                panelImage.SetSprite("big_blocker2_d");
                bigBlockerRoot.gameObject.SetActive(true);
                if (life == 2)
                {
                    bigBlockerPieceA.gameObject.SetActive(true);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceA.SetSprite(panelImage.spriteName + "_1");
                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else if (life == 1)
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(true);

                    bigBlockerPieceB.SetSprite(panelImage.spriteName + "_2");
                }
                else
                {
                    bigBlockerPieceA.gameObject.SetActive(false);
                    bigBlockerPieceB.gameObject.SetActive(false);
                }
                break;
            case PANELS.BLOCK_SPREADER_AFTER_3_MATCH:
                // The life number picks the sprite stage directly; for example, life 2 gives
                // well_2. The two dirt cases below work the same way.
                panelImage.spriteName = "well_" + life;
                break;
            case PANELS.HIDDEN_BLOCKER:
                panelImage.spriteName = "dirt_" + life;
                break;
            case PANELS.HIDDEN_BLOCKER_WITH_GOLD:
                panelImage.spriteName = "dirtSeed_" + life;
                break;
        }

        // Runs for every type, but only INCREASER changes a counter. Calling Init twice on one
        // panel without a Release in between counts it twice.
        ChangeTotalCount(myType, false);
    }

    /// <summary>
    /// 타입 종류마다 TotalCount 를 바꿔줌.
    /// </summary>
    /// <param name="_myType">타입.</param>
    /// <param name="isCountdown">Count 감소인가(아이템 생성 때는 false,아이템 파괴 때는 true)?</param>
    private void ChangeTotalCount(PANELS _myType, bool isCountdown)
    {
        // The coefficient turns the same switch into an increment for Init and a decrement for
        // Release.
        int _coef = 1;
        if (isCountdown) _coef = -1;

        switch (_myType)
        {
            // INCREASER is the only type with a counter; every other type falls through with no
            // change.
            case PANELS.INCREASER: TotalCount_Increaser += _coef; break;
        }
    }

    /// <summary>
    /// Returns a pooled panel to a neutral state: the children Init can switch on are turned off,
    /// and the handle rotation is undone. The tracker and collider that Release disabled are then
    /// re-enabled.
    /// </summary>
    public override void Reset()
    {
        base.Reset();

        //추후 Pooling 될 문제의 게임오브젝트들이 전부 Panel 스크립트를 쓰는 상황에서 그들을 통합 제어하기 위해 아래 조건문으로 제어하자.
        if (!_notUsingUnitedPrefab.Contains(gameObject.name))
        {
            emptyPanelMask.SetActive(false);
            DefaultPanelInner.gameObject.SetActive(false);
            portalRoot.gameObject.SetActive(false);
            myType = PANELS.NONE;
            increaserCreatorRoot.gameObject.SetActive(false);
            creatorRoot.gameObject.SetActive(false);
            handle.transform.localRotation = Quaternion.identity;
            bigBlockerRoot.gameObject.SetActive(false);
            bigBlockerPieceA.gameObject.SetActive(false);
            bigBlockerPieceB.gameObject.SetActive(false);
            swipeBlockerRoot.gameObject.SetActive(false);
            lockedOpenerShadow.gameObject.SetActive(false);
            // Undoes the collider disable from the portal cases in Init.
            gameObject.GetComponent<BoxCollider>().enabled = true;

        }

        // These two lines run for excluded names too, so every recycled panel gets its tracker and
        // collider back.
        if (PT != null) PT.enabled = true;
        if (BC != null) BC.enabled = true;
    }

    public override void Release()
    {
        base.Release();

        // Disabling these on release keeps a pooled panel from tracking or taking collider hits
        // until Reset turns them on again.
        if (PT != null) PT.enabled = false;
        if (BC != null) BC.enabled = false;

        //추후 Pooling 될 문제의 게임오브젝트들이 전부 Panel 스크립트를 쓰는 상황에서 그들을 통합 제어하기 위해 아래 조건문으로 제어하자.
        if (!_notUsingUnitedPrefab.Contains(gameObject.name))
        {
            // Only an active handle is reset here, and Spin only tweens an active handle.
            if (handle.activeSelf) handle.transform.localRotation = Quaternion.identity;

            // Uses myType as Init set it, so an INCREASER panel lowers the shared count by one
            // here; releasing the same panel twice subtracts twice.
            ChangeTotalCount(myType, true);

            // Panel is not in the exclusion list, so a renamed object keeps taking the full
            // clean-up path in later Reset and Release calls.
            gameObject.name = "Panel";
        }
    }

    /// <summary>
    /// Empty hook that subclasses can override to refresh their look from the given info.
    /// </summary>
    public virtual void UpdatePanel(object _info)
    {
    }

    /// <summary>
    /// The point must be stored before the boss update, because UpdateBossPanel reads PT.PT to find
    /// where to place the Yeti.
    /// </summary>
    public void SetPanelTrackerPT(Point _pt, object _info = null)
    {
        PT.PT = _pt;

        if (myType == PANELS.BOSS_PANEL)
        {
            UpdateBossPanel(_info);
        }
    }

    public void UpdateDefaultPanel(Point pt)
    {
        // These are the two checkerboard tints, one for each square colour.
        Color colorA = new Color32(206, 184, 162, 255);
        Color colorB = new Color32(201, 179, 155, 255);

        // Cells whose x and y have the same parity get colorA and the rest get colorB, so (0,0)
        // and (1,1) get A while (1,0) and (0,1) get B. In C#, -1 % 2 is -1, so negative odd
        // coordinates also count as odd.
        if (pt.y % 2 == 0)
        {
            if (pt.x % 2 == 0)
            {
                DefaultPanelInner.color = colorA;
            }
            else
            {
                DefaultPanelInner.color = colorB;
            }
        }
        else
        {
            if (pt.x % 2 == 0)
            {
                DefaultPanelInner.color = colorB;
            }
            else
            {
                DefaultPanelInner.color = colorA;
            }
        }

        Vector3 _pos = gameObject.transform.localPosition;
        // Moves the panel one unit toward negative z on each call, and the change adds up if the
        // method is called more than once.
        _pos.z = _pos.z - 1.0f;

        transform.localPosition = _pos;
    }

    public void UpdateBossPanel(object _info)
    {
        // A null info returns without spawning anything.
        if (_info == null) return;

        CavePanel.Info bossPanelInfo = _info as CavePanel.Info;
        // Only the boss panel with index 0 spawns the Yeti, so a multi-cell boss area gets a
        // single one.
        if (bossPanelInfo.Index == 0)
        {
            if (Yeti.Current != null)
            {
                // Whatever Yeti.Current holds is recycled first, before the new one is created.
                Yeti.Current.Recycle();
            }

            GameObject yeti = BMPool.GetItem("Yeti", JMFUtils.GM.transform);
            // Position comes from the game manager cell at this panel's tracked point, so
            // SetPanelTrackerPT must already have set PT.PT.
            Vector3 pos = JMFUtils.GM[PT.PT].Position;
            // Offsets are in cell sizes. With Size 1, the Yeti moves 0.5 right, 0.2 down and 5
            // toward negative z from the cell position.
            pos.x += JMFUtils.GM.Size * 0.5f;
            pos.y -= JMFUtils.GM.Size * 0.2f;
            pos.z -= 5.0f;
            yeti.transform.position = pos;
        }
    }

    /// <summary>
    /// Plays one full turn of the handle, ignoring the call when there is no handle, the handle is
    /// inactive, or a turn is still running.
    /// </summary>
    public void Spin()
    {
        if (handle == null)
        {
            return;
        }
        if (!handle.activeSelf) return;
        // The tween is tagged with this object's instance id, so this check stops a second spin
        // from starting until the 0.5 second turn ends.
        if (HOTween.IsTweening(GetInstanceID())) return;

        BMSoundHelper.Play("dispenser_release", false, 1f);
        // Beyond360 lets the rotation run to 360 degrees on z. Without it, the target would be the
        // same orientation as identity, and the handle would not visibly turn.
        TweenParms tp = new TweenParms()
            .Prop("localRotation",
                new PlugQuaternion(new Vector3(0f, 0f, 360f), EaseType.EaseInOutQuint).Beyond360())
                .IntId(GetInstanceID());

        HOTween.To(handle.transform, 0.5f, tp);
    }




}
