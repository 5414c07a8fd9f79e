/*
 * Offers the player a way to keep playing after a level ends, either because a time bomb exploded
 * or because moves or time ran out. The price in coins is taken from REQUIRE_COIN at the index of
 * JMFUtils.GM.CountinueCount. The player can pay coins, watch a reward video, or quit. Each path
 * closes the popup with a CONTINUE_RESULT value.
 */
using PriveLio;
using Firebase.Analytics;
using UnityEngine;

public class ContinuePopupHandler : MonoBehaviour, IPopupWnd {
    /// <summary>
    /// Coin price per continue, indexed by JMFUtils.GM.CountinueCount: the first continue costs 50,
    /// the second 60 and the third 75, so the index must stay in 0 to 2.
    /// </summary>
    private static readonly int[] REQUIRE_COIN = { 50, 60, 75 };

    public tk2dTextMesh requireCoin;
    public tk2dTextMesh requireCoin_Reward;
    public GameObject continueButtonForCoin;
    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro desc;
    public GameObject move;
    public GameObject timeBomb;

    public GameObject VisibleRewardBtn;
    public GameObject UnVisibleRewardBtn;

    /// <summary>
    /// Stays true until a reward video succeeds; after that, OnEnterPopup shows only the
    /// unavailable reward button for this component instance.
    /// </summary>
    bool isfirstActivityAd;


    void Awake() {
        Director.InspectPublicField(this);
        isfirstActivityAd = true;
    }

    public void DoDataExchange() {
    }

    public void OnEnterPopup(object param) {
        BMSoundHelper.Play("outofmoves", false);
        BMSoundHelper.Play("popup", false);
        
        if (JMFUtils.GM.GameoverReason == GAMEOVER_REASON.TIMEBOMB) {
            title.text = "Bomb exploded!";
            desc.text = "Add 5 counts to continue!";
            timeBomb.SetActive(true);
            move.SetActive(false);
        } else {
            title.text = "Out of moves!";
            desc.text = JMFUtils.GM.CurrentLevel.isMaxMovesGame ? "Add 5 moves to continue!" : "Add 15 seconds to continue!";
            timeBomb.SetActive(false);
            move.SetActive(true);
        }

        requireCoin.text = REQUIRE_COIN[JMFUtils.GM.CountinueCount].ToString();
        continueButtonForCoin.SetActive(true);

        // The active reward button appears only when the ad check passes and no video has yet been
        // rewarded here; every other case shows the inactive variant.
        if (RewardAd.IsAdInterstitialReward("ContinuePopup", VIDEO_REWARD_TYPE.CONTINUE)) {
            if (isfirstActivityAd) {
                VisibleRewardBtn.SetActive(true);
                UnVisibleRewardBtn.SetActive(false);

                requireCoin_Reward.text = REQUIRE_COIN[JMFUtils.GM.CountinueCount].ToString();
            } else {
                VisibleRewardBtn.SetActive(false);
                UnVisibleRewardBtn.SetActive(true);
            }
        }
        else {
            VisibleRewardBtn.SetActive(false);
            UnVisibleRewardBtn.SetActive(true);
        }

    }



    public void OnLeavePopup() {
        BMSoundHelper.Play("popdown", false);
    }

    void OnEscape() {
        Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CLOSE);
    }

    void OnClickContinue(tk2dUIItem item) {
        BMSoundHelper.Play("button_click", false);
        // With too few coins the store opens and this popup stays up. Otherwise the coins are
        // spent and saved before closing with CONTINUE.
        if (Wallet.GetItemCount("coin") < REQUIRE_COIN[JMFUtils.GM.CountinueCount]) {
            Scene.ShowPopup("StorePopup", null, null);
        } else {
            Wallet.Use("coin", REQUIRE_COIN[JMFUtils.GM.CountinueCount]);
            Wallet.Save();
            Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CONTINUE);
        }
    }

    void OnClickQuit(tk2dUIItem item) {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CLOSE);
    }
    void OnClickRewardContinue(tk2dUIItem item) {
        BMSoundHelper.Play("button_click", false);

        // A failed video does nothing, which leaves the popup open for another choice.
        RewardAd.ShowVideoAds("ContinuePopup", (bool isSuccess) => {
            if (isSuccess) {
                isfirstActivityAd = false;
                Scene.ClosePopup("ContinuePopup", CONTINUE_RESULT.CONTINUE);
            }
            else {
            }
        });
    }


}
