/*
 * Pooled level button on the map. UpdateItem fills its stars, number, background and collider from
 * a Theme and a Level, and SetJewelBox decides whether a reward gift box is shown beside it and
 * where. CoOpenJewelBox plays that box's opening. Clicks go to the static onClickLevel, which
 * every item shares, so Release on any item clears it for all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Data;
using PriveLio;
using PriveLio.Diagnostics;

public class LevelItem : BMRecycler
{
    public tk2dSprite background;
    public tk2dTextMesh number;

    public tk2dSprite[] stars;
    public GameObject emptyStars;

    public static Action<LevelItem, Theme, Data.Level> onClickLevel;

	public tk2dSprite sign;
	public tk2dTextMesh signNumber;

    public float splinePos = 0f;

	public GameObject jewelBox;
	public GameObject starParticle;

	public Animator giftBoxIdle;
	public Animator giftBoxOpen;

    readonly string[] bgTypes = { "normal", "boss" };

    BoxCollider boxCollider;

    Theme theme;
    public Data.Level level;

    void Awake() {
        boxCollider = GetComponent<BoxCollider>();
    }

    public void UpdateItem(Theme _theme, Data.Level _level, bool sawEffect , bool isOn=true)
    {
        Debugger.Assert(_theme != null);
        Debugger.Assert(_level != null);

        theme = _theme;
        this.level = _level;

        // Stars show only for an opened, cleared level and only when sawEffect is true; otherwise
        // every star and the empty-star frame are hidden.
        if (level.Opened && level.record.Cleared && sawEffect)
        {
            emptyStars.SetActive(true);

            // Each star is switched on, then kept only while its index is below the record's
            // Grade, so a Grade of 2 leaves stars 0 and 1 visible.
            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].gameObject.SetActive(true);

                if (stars[i].gameObject.activeSelf)
                {
                    if (i < level.record.Grade)
                        stars[i].gameObject.SetActive(true);
                    else
                        stars[i].gameObject.SetActive(false);
                }
            }
        }
        else {
            emptyStars.SetActive(false);

            for (int i = 0; i < stars.Length; ++i)
            {
                stars[i].gameObject.SetActive(false);
            }
        }

		// The displayed number is the theme's base plus the zero-based index plus one; for
		// example, baseIndex 25 and Index 0 give 26.
		int bits = theme.baseIndex + level.Index + 1;
		SetButtonBackground (bits, level.Opened, isOn);

		this.number.text = bits.ToString();
		
		// Locked levels cannot be clicked unless the cheat flag is on.
		boxCollider.enabled = _level.Opened || Profile.IsEnableCheat;
	}
    
	public void SetEpisodeGate(Episode episode)
	{
        Debugger.Assert(episode != null);
	}


	public void SetButtonBackground(int lvNum, bool isOpen, bool isOn){
		if (isOpen && isOn) {
            // Every 25th level number gets the boss sprite, such as 50 but not 51; a closed or off
            // button uses the off sprite whatever its number.
            if (lvNum % 25 == 0)
            {
                this.background.spriteName = "btn_level_boss";
            }
            else {
                this.background.spriteName = "btn_level_on";
            }
        }
		else {
			this.background.spriteName = "btn_level_off";
		}
	}

	public void SetJewelBox(Episode episode ,Data.Level lv){
        Debugger.Assert(episode != null && lv != null);

        // This position is replaced at the end of the method by GetJewelBoxPos.
        jewelBox.transform.localPosition = new Vector3(-2.57f,-0.26f,-2f);

        starParticle.SetActive(false);

        //직전레벨 클리어시 보상저장
        if (lv.Index == 24)
        {
            if (lv.record.GainedReward)
            {
                jewelBox.SetActive(false);
            }
            else {
                jewelBox.SetActive(true);
                giftBoxIdle.gameObject.SetActive(true);
                giftBoxOpen.gameObject.SetActive(false);
            }
        }
        else if (lv.Index == episode.levels.Count - 1)
        {
            if (episode.record.GainedReward)
            {
                jewelBox.SetActive(false);
            }
            else
            {
                jewelBox.SetActive(true);
                giftBoxIdle.gameObject.SetActive(true);
                giftBoxOpen.gameObject.SetActive(false);
            }
        }
        else if(IsItemUnlockLevel(lv.GlobalIndex)){
            if (lv.record.GainedReward)
            {
                jewelBox.SetActive(false);
            }
            else
            {
                jewelBox.SetActive(true);
                giftBoxIdle.gameObject.SetActive(true);
                giftBoxOpen.gameObject.SetActive(false);
            }
        }
        else
        {
            jewelBox.SetActive(false);
        }

        jewelBox.transform.localPosition = GetJewelBoxPos(lv.GlobalIndex);
	}

	/// <summary>
	/// Runs for 1.3 + 0.2 + 0.3 = 1.8 seconds: the open animation plays, then the particles and
	/// sound start, then the open box is hidden and finally the whole jewel box.
	/// </summary>
	public IEnumerator CoOpenJewelBox(){
		giftBoxIdle.gameObject.SetActive (false);
		giftBoxOpen.gameObject.SetActive (true);
		giftBoxOpen.Play ("giftbox_open");
		yield return new WaitForSeconds (1.3f);
		starParticle.SetActive (true);
		BMSoundHelper.Play("7day_reward", false);
		yield return new WaitForSeconds (0.2f);
		giftBoxOpen.gameObject.SetActive (false); 
		yield return new WaitForSeconds (0.3f);
		jewelBox.SetActive (false);
	}

    /// <summary>
    /// Global indices 16 and 26 count as unlock levels only when Director.isBoosterGaugeVersion is
    /// false; 6, 9, 11, 14, 19 and 22 always count.
    /// </summary>
    bool IsItemUnlockLevel(int lvGlobalIndex)
    {

        switch (lvGlobalIndex)
        {
            case 6:
                return true;
            case 9:
                return true;
            case 11:
                return true;
            case 14:
                return true;
            case 16:
                if(Director.isBoosterGaugeVersion)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            case 19:
                return true;
            case 22:
                return true;
            case 26:
                if (Director.isBoosterGaugeVersion)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            default :
                return false;

        }
    }
	/// <summary>
	/// Any index not listed gets the default offset; 16 and 26 keep their offsets even when
	/// IsItemUnlockLevel returns false for them.
	/// </summary>
	Vector3 GetJewelBoxPos(int lvGlobalIndex){
        switch (lvGlobalIndex)
        {
            case 6:
                return new Vector3(3.42f, -1.56f, -2f);
            case 9:
                return new Vector3(-0.34f, 2.41f, -2f);
            case 11:
                return new Vector3(-2.46f, 1.01f, -2f);
            case 14:
                return new Vector3(0.54f, 1.96f, -2f);
            case 16:
                return new Vector3(-0.98f, 1.85f, -2f);
            case 19:
                return new Vector3(-0.65f, 2.41f, -2f);
            case 22:
                return new Vector3(-0.51f, 2.55f, -2f);
            case 26:
                return new Vector3(-2.14f, 2.2f, -2f);

            default:
                return new Vector3(-2.48f, 0.19f, -2f);

        }
    }

    void OnClick(tk2dUIItem item)
    {
        if (onClickLevel != null)
            onClickLevel(this, theme, level);
    }

    public override void Release()
    {
        base.Release();

        onClickLevel = null;
    }

    public override void Reset()
    {
        base.Reset();
        // Fetches the collider again when the pooled item is reset.
        boxCollider = GetComponent<BoxCollider>();
    }
}
