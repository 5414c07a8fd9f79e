/*
 * Runs a once-a-day prize wheel popup. On entry the popup is reset and shows the spin button or a
 * countdown to local midnight, depending on whether a spin is available. A spin picks a weighted
 * prize, turns the wheel in a coroutine with eased speed, and grants and shows the prize just
 * before the wheel stops. When the wheel stops, the date is stored and the spin is disabled. The
 * field mForceReward carries the picked index from StartRound to AnimationReward and
 * SetRewardItem, and FinishAnimation clears it. A successful reward video clears the stored date
 * and resets the popup.
 */
using PriveLio;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

public class DailySpinPopupHandler : MonoBehaviour, IPopupWnd {
    public tk2dSprite[] bulbs;
    public Transform _Wheel;
    public GameObject rewardRoot;
    public GameObject flowerShower;
    public GameObject timer;
    public GameObject buttonOn;
    public GameObject buttonOff;
    public GameObject closeButton;
    public GameObject jackpot;
    public GameObject rewardButton;

    public tk2dSprite itemIcon;
    public TMPro.TextMeshPro itemCount;
    public tk2dTextMesh itemName;
    public tk2dTextMesh timerText;

    public BoxCollider popupCollider;

    bool isAvailableRewardVideo;
    bool isAvailableSpin;
    bool isShownVideoAd;
    bool isRewardAniStarted;

    /// <summary>
    /// Every assignment, even of an unchanged value, refreshes the reward button and logs a show or
    /// hide event to both analytics services.
    /// </summary>
    bool IsAvailableRewardVideo {
        get { return isAvailableRewardVideo; }
        set
        {
            isAvailableRewardVideo = value;
            InvalidateRewardVideoActive();
        }
    }

    /// <summary>
    /// Spin tuning: each spin adds a random 2 to 4 whole turns, rounded up, and lasts a random 3 to
    /// 4 seconds. _SpeedUpTime is the ease-in span and _Friction is the easing exponent used by
    /// UpdateRotation.
    /// </summary>
    public float _Rotation_MinCycles = 2.0f;
    public float _Rotation_MaxCycles = 4.0f;
    public float _Rotation_MinTime = 3.0f;
    public float _Rotation_MaxTime = 4.0f;
    public float _SpeedUpTime = 0.2f;
    public float _Friction = 5f;

    /// <summary>
    /// Index of the prize for the current spin, where -1 means none is chosen. StartRound passes it
    /// to GetRandomElement, which overwrites it with the pick.
    /// </summary>
    int mForceReward = -1;
    bool mIsPlaying = false;
    float mWheelMaxAngleForKnot = 0;
    /// <summary>
    /// Resting rotation of the wheel in degrees; ResetDailySpin sets it, and StartRound adds it to
    /// every target angle so the segments line up.
    /// </summary>
    float initialAngleZ = 25;


    /// <summary>
    /// Relative weights per segment, parallel to the arrays below. They sum to 7, so the jackpot at
    /// index 2 wins 0.1/7, about 1.4%, and coins at index 7 win 0.9/7, about 12.9%.
    /// </summary>
    readonly float[] probabilities = new float[] { 1f, 1f, 0.1f, 1f, 1f, 1f, 1f, 0.9f };
    readonly int[] itemCounts = new int[] { 1, 1, 1, 1, 1, 1, 1, 15 };
    readonly string[] itemSpriteNames = new string[] { 
		"item_magic-hammer",
		"rainbow", 
		"img_giftbox", 
		"item_column-blaster", 
		"item_row-blaster", 
		"bomb_rainbow",
		"item_extra-moves",
		"img_coin01"
	};
    readonly string[] itemNames = new string[] {
		"Magic Hammer",
		"Starfruit", 
		"Jackpot", 
		"Column Blaster", 
		"Row Blaster", 
		"fruit Jelly", 
		"Extra Moves", 
        "Coin"
	};
    readonly string[] itemids = new string[] {
		"hammer",
		"rainbow",
		"jackpot",
		"vmissile",
		"hmissile",
		"bomb",
		"move",
        "coin"
	};

    const int MAX_COUNT = 8;

    private void Update()
    {
        // While no spin is available, the label counts down every frame to the next local
        // midnight.
        if (!isAvailableSpin) {
            TimeSpan time = Tomorrow - DateTime.Now;
            timerText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
        }
    }

    /// <summary>
    /// Tomorrow's date with the time part written as literal zeros, parsed back as 00:00:00 local
    /// time.
    /// </summary>
    DateTime Tomorrow {
        get {
            var format = "yyyyMMddHHmmss";
            var tomorrowStr = DateTime.Now.AddDays(1).ToString("yyyyMMdd000000");
            return DateTime.ParseExact(tomorrowStr, format, null);
        }
    }

    public void DoDataExchange() {
    }

    public void OnEnterPopup(object param) {
        BMSoundHelper.Play("popup", false);
        ResetDailySpin();
        SetDailySpinState();
        
    }
    
    public void OnLeavePopup() {
        BMSoundHelper.Play("popdown", false);
        isRewardAniStarted = false;
    }

    /// <summary>
    /// Weighted pick: a random point in 0 to ProbSum is reduced by each weight until it drops below
    /// zero. A forced index starts at ProbSum + 1, which never drops below zero, so only the index
    /// match stops the loop. The angle is -22.5, plus 45 per skipped segment, plus 22.5 for the
    /// chosen segment's center, so it equals 45 times the index. For example, a draw of 2.05 gives
    /// 1.05, then 0.05, then -0.05 at index 2, the jackpot, at 90 degrees.
    /// </summary>
    void GetRandomElement(ref int ElementIdx, out float Angle) {
        int ForcedElementIdx = ElementIdx;
        ElementIdx = 0;
        Angle = 0;

        float ProbSum = 0;
        for (int i = 0; i < 8; ++i)
            ProbSum += probabilities[i];

        float Accum = ForcedElementIdx >= 0 ? ProbSum + 1 : (UnityEngine.Random.value * ProbSum);
        bool First = true;
        for (int i = 0, Count = 8; i < Count; ++i) {
            float Step = 360.0f / 8;
            if (First) {
                Angle -= Step / 2;
                First = false;
            }
            Accum -= probabilities[i];
            if (Accum < 0 || ((ForcedElementIdx >= 0) && (i == ForcedElementIdx))) {
                Angle += mWheelMaxAngleForKnot;
                Angle += 0.5f * Step;
                ElementIdx = i;
                break;
            }
            Angle += Step;
        }
    }

    IEnumerator CoPlay(int TargetElementIdx, float ElementAngle, System.Action callback = null) {
        // Returns at once while a spin runs, so repeated taps start no second rotation.
        if (mIsPlaying) yield break;
        mIsPlaying = true;

        float InitialAngle = _Wheel.rotation.eulerAngles.z;

        // DeltaAngle gives the shortest signed turn, and adding 360 to a negative value makes the
        // wheel always turn forward. For example, going from 25 to 340 degrees gives -45, then
        // 315, and three extra turns make 1395.
        float TotalRotation = UnityEngine.Mathf.DeltaAngle(InitialAngle, ElementAngle);
        if (TotalRotation < 0)
            TotalRotation += 360;
        float NumCycles = UnityEngine.Random.Range(_Rotation_MinCycles, _Rotation_MaxCycles);
        TotalRotation += UnityEngine.Mathf.CeilToInt(NumCycles) * 360;
        float TotalTime = UnityEngine.Random.Range(_Rotation_MinTime, _Rotation_MaxTime);
        float InitialTime = UnityEngine.Time.time;

        float centerTime = _SpeedUpTime;
        BMSoundHelper.Play("daily_wheel", false);
        while (true) {
            bool finished = false;
            finished = UpdateRotation(InitialAngle, TotalRotation, InitialTime, TotalTime, centerTime);
            if (finished)
                break;
            yield return null;
            if (!mIsPlaying)
                yield break;
        }

        // Cleared before the callback, so FinishAnimation runs with the wheel idle.
        mIsPlaying = false;

        if (callback != null)
            callback();
    }

    public void StartRound() {
        // The spin and close buttons and the popup collider stay off for the whole spin;
        // FinishAnimation restores the close button and the collider.
        buttonOn.SetActive(false);
        closeButton.SetActive(false);
        popupCollider.enabled = false;

        float ElementAngle = 0f;
        GetRandomElement(ref mForceReward, out ElementAngle);

        ElementAngle += initialAngleZ;
        StartCoroutine(CoPlay(mForceReward, ElementAngle, FinishAnimation));
    }

    /// <summary>
    /// Maps elapsed time to a fraction of totalRotation. Up to speedUpTime the fraction eases in as
    /// a _Friction power, and for the rest it eases out as one minus that power. Both pieces equal
    /// CenterTime where they meet, so the motion has no jump. With a 3.5 second spin, CenterTime is
    /// 0.2/3.5, about 0.057.
    /// </summary>
    bool UpdateRotation(float initialAngle, float totalRotation, float initialTime, float totalTime, float speedUpTime) {
        float CurTime = UnityEngine.Time.time - initialTime;
        float Ratio = UnityEngine.Mathf.Clamp01(CurTime / totalTime);

        float CenterTime = speedUpTime / totalTime;
        if (Ratio < CenterTime) {
            float ratio = Ratio / CenterTime;
            Ratio = UnityEngine.Mathf.Pow(ratio, _Friction) * CenterTime;
        }
        else {
            float innerTime = 1.0f - CenterTime;
            float innerRatio = (Ratio - CenterTime) / innerTime;

            Ratio = 1.0f - UnityEngine.Mathf.Pow(1.0f - innerRatio, _Friction);
            Ratio = Ratio * innerTime + CenterTime;
        }

        float TargetAngle = initialAngle + Ratio * totalRotation;
        // Within half a degree of the end, the angle snaps to the exact target and the ratio to 1,
        // which ends the spin instead of leaving it to creep.
        if (UnityEngine.Mathf.Abs(TargetAngle - (initialAngle + totalRotation)) < 0.5f) {
            TargetAngle = initialAngle + totalRotation;
            Ratio = 1.0f;
        }

        _Wheel.rotation = Quaternion.Euler(0, 0, TargetAngle);

        // The prize is granted and shown once per spin when the eased ratio passes 0.96, just
        // before the wheel stops. isRewardAniStarted blocks repeats and is cleared on reset or on
        // leaving.
        if (Ratio >= 0.96f && !isRewardAniStarted)
        {
            isRewardAniStarted = true;
            AnimationReward();
        }
        return (Ratio >= 1.0f);
    }

    void FinishAnimation() {
        // Stores today's date at midnight, in the same format that Tomorrow builds.
        PlayerPrefs.SetString("DAILY_SPIN_TIME", DateTime.Now.ToString("yyyyMMdd000000"));
        PlayerPrefs.Save();
        buttonOff.SetActive(true);
        closeButton.SetActive(true);
        // Back to -1, so the next GetRandomElement draws at random.
        mForceReward = -1;
        popupCollider.enabled = true;

        SetDailySpinState();

        IsAvailableRewardVideo = RewardAd.IsAdInterstitialReward("DailySpinPopup", VIDEO_REWARD_TYPE.DAILY_SPIN);
        Scene.SendMessage<WorldOverlayHandler>("SetDailySpinButton", null, SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// SetRewardItem credits the wallet first. The jackpot panel or the single-item panel then
    /// grows from the zero scale set by ResetDailySpin to full size in 0.3 seconds, and at 0.8
    /// seconds the flower shower and the sound start.
    /// </summary>
    void AnimationReward() {
        SetRewardItem();
        Transform tr = null;
        string itemId = itemids[mForceReward];
        if (itemId == "jackpot") {
            tr = jackpot.transform;
            rewardRoot.SetActive(false);
            jackpot.SetActive(true);
        } else {
            tr = rewardRoot.transform;
            rewardRoot.SetActive(true);
            jackpot.SetActive(false);
        }

        var seq = new Sequence();
        seq.Append(HOTween.To(tr, 0.3f,
             new TweenParms()
             .Prop("localScale", new Vector3(1, 1, 1))
             .Ease(EaseType.EaseOutBounce)));
        seq.InsertCallback(0.8f, delegate {
            flowerShower.SetActive(true);
            BMSoundHelper.Play("daily_congrat", false);
        });
        seq.Play();
    }

    /// <summary>
    /// The jackpot grants one hammer, one row blaster and one column blaster and has its own panel,
    /// so no labels are filled. Other prizes fill the icon, count and name from the arrays at the
    /// same index and credit itemCounts of that id; coins at index 7, for example, give 15.
    /// </summary>
    void SetRewardItem() {
        if (mForceReward == -1) {
            return;
        }
        string itemId = itemids[mForceReward];
        if (itemId == "jackpot") {
            PriveLio.Wallet.Gain("hammer", 1, "jackpot");
            PriveLio.Wallet.Gain("hmissile", 1, "jackpot");
            PriveLio.Wallet.Gain("vmissile", 1, "jackpot");
        } else {
            itemIcon.spriteName = itemSpriteNames[mForceReward];
            itemIcon.scale = Vector3.one * GetIconScale(itemSpriteNames[mForceReward]);
            itemCount.text = string.Format("x{0}", itemCounts[mForceReward]);
            itemName.text = itemNames[mForceReward];

            // The source tag switches to the reward-ads tag once a successful reward video has set
            // this key to 1.
            if (PlayerPrefs.GetInt("REWARD_VIDEO_VIEW_COUNT", 0) == 0)
            {
                
                PriveLio.Wallet.Gain(itemId, itemCounts[mForceReward],"dailyspin");
            }
            else
            {
                PriveLio.Wallet.Gain(itemId, itemCounts[mForceReward], "dailyspin_RewardAds");
            }

        }
    }

    void OnClosePopup() {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("DailySpinPopup");
    }

    void OnEscape() {
        // Ignored while the wheel spins, matching the hidden close button.
        if (mIsPlaying) return;
        Scene.ClosePopup("DailySpinPopup");
    }

    void OnClickGet() {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("DailySpinPopup");
    }

    void OnClickSpin() {
        if (!buttonOn.activeSelf) return; // the spin button shows only while a spin is free
        BMSoundHelper.Play("button_click", false);
        StartRound();
    }

    private float GetIconScale(string itemName) {
        // Sprite names not listed keep scale 1.
        float scale = 1.0f;
        switch (itemName) {
            case "item_magic-hammer":
                scale = 1.6f;
                break;
            case "rainbow":
                scale = 1.6f;
                break;
            case "img_giftbox":
                scale = 1.5f;
                break;
            case "item_column-blaster":
                scale = 1.5f;
                break;
            case "item_row-blaster":
                scale = 1.5f;
                break;
            case "bomb_rainbow":
                scale = 1.6f;
                break;
            case "item_extra-moves":
                scale = 1.6f;
                break;
            case "img_coin01":
                scale = 1.6f;
                break;

        }
        return scale;
    }

    /// <summary>
    /// Shows the spin button when a spin is available. Otherwise it shows the off button and
    /// enables the Update countdown, and the reward video button appears only if the ad check
    /// passes.
    /// </summary>
    void SetDailySpinState() {

        if (Director.IsAvailableDailySpin()) {
            isAvailableSpin = true;
            buttonOn.SetActive(true);
            buttonOff.SetActive(false);
            rewardButton.SetActive(false);
            IsAvailableRewardVideo = false;

        } else {
            isAvailableSpin = false;
            buttonOn.SetActive(false);
            buttonOff.SetActive(true);
            rewardButton.SetActive(false);
            IsAvailableRewardVideo = RewardAd.IsAdInterstitialReward("DailySpinPopup", VIDEO_REWARD_TYPE.DAILY_SPIN);
        }
    }

    void InvalidateRewardVideoActive() {
        if (isAvailableRewardVideo) {
            rewardButton.SetActive(true);
            DWATTHelper.logEvent("ShowRewardButton", new object[] { "DailySpinPopup" });
            FirebaseAnalytics.LogEvent("ShowRewardButton", new Parameter("zone", "DailySpinPopup"));
        } else {
            rewardButton.SetActive(false);
            DWATTHelper.logEvent("HideRewardButton", new object[] { "DailySpinPopup" });
            FirebaseAnalytics.LogEvent("HideRewardButton", new Parameter("zone", "DailySpinPopup"));
        }
    }

    void OnClickRewardVideoButton() {
        if (isShownVideoAd) return;
        ShowVideoAd();
    }

    void ShowVideoAd() {
        // When offline, only a notice appears. Otherwise the scene is locked and isShownVideoAd
        // blocks repeat taps until the ad callback, which unlocks the scene and clears the flag
        // whatever the result.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Scene.ShowPopup("NoticePopup", new string[] { "Try Again", "We have lost connection.\nPlease try again.", "OK" });
        } else {
            isShownVideoAd = true;
            Scene.Lock();
            Context.AdManager.ShowVideo("DailySpinPopup", result => {
                if (result) {
                    ShowVideoAdSuccessCallback();
                }
                Scene.Unlock();
                isShownVideoAd = false;
            }, 0);
        }
    }

    void ShowVideoAdSuccessCallback() {
        // Replaces the stored spin date with NONE and resets the popup, which rereads the spin
        // state.
        PlayerPrefs.SetString("DAILY_SPIN_TIME", "NONE");
        PlayerPrefs.SetInt("REWARD_VIDEO_VIEW_COUNT", 1);
        PlayerPrefs.Save();
        ResetDailySpin();
    }

    void ResetDailySpin() {
        flowerShower.SetActive(false);
        Director.IsSawDailySpinPopup = true;
        // The scale must be zero because AnimationReward tweens the panels up from their current
        // scale. The wheel returns to initialAngleZ, the offset that StartRound adds.
        rewardRoot.transform.localScale = Vector3.zero;
        jackpot.transform.localScale = Vector3.zero;
        rewardRoot.SetActive(false);
        jackpot.SetActive(false);
        _Wheel.transform.localRotation = Quaternion.Euler(0f, 0f, initialAngleZ);
        isRewardAniStarted = false;
        
        SetDailySpinState();
    }
}
