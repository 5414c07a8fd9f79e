/*
 * Shows one quest row in a recycled list. SetData fills the texts, reward icon and count, picks
 * visuals by quest state and fills the progress bar from the progress string. An achieved row's
 * collider lets OnClickGet mark the quest rewarded, play the check animation and notify the world
 * overlay. Reset readies the pooled row for reuse and clears the quest, so SetData must run again
 * before the next click.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio;

public class QuestItem : BMRecycler
{
    public tk2dSprite itemIcon;
    public tk2dSprite itemBgIcon;
    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro desc;
    public tk2dTextMesh progressText;
    public tk2dTextMesh itemCountText;
    public tk2dProgress progress;
    public GameObject item;
    public GameObject check;
    public Animator animator;

    QUEST_TYPE questType;
    string itemId;
    int itemCount;

    PriveLio.Quest.Quest quest;

    static Dictionary<string, int> itemGroupTable = new Dictionary<string, int>() {
        {"bh", 2}, {"lh", 2}, {"lv", 2},{"Special-5", 5},
        {"L", 7}, {"M", 7}, {"N", 7}, {"O", 7}, {"P", 7}, {"Q", 7}, {"R", 7}, {"S", 7}, {"T", 7}, {"U",7}
    };

    static Dictionary<string, int> specialGroupTable = new Dictionary<string, int>() {
        {"Special-6", 6}
    };

    /// <summary>
    /// The quest's runtime type must have a public parameterless GetProgress that returns a string
    /// like "a/b" with integer parts, or the invoke or the parse below throws.
    /// </summary>
    public void SetData(QUEST_TYPE qType, PriveLio.Quest.Quest _quest)
    {
        questType = qType;
        quest = _quest;

        title.text = quest.Title;
        desc.text = quest.Description;
        itemId = quest.RewardItemName;
        itemCount = quest.RewardCount;

        itemCountText.text = string.Format("x{0}", itemCount);
        itemIcon.spriteName = GetSpriteNameByItemId(itemId);
        itemIcon.scale = Vector3.one;

        // The method is looked up on the runtime type, so each quest subclass supplies its own; if
        // none is found, method is null and the invoke throws.
        Type type = quest.GetType();
        System.Reflection.MethodInfo method = type.GetMethod("GetProgress");
        progressText.text = (string)method.Invoke(quest, null);
        // The collider starts disabled and is re-enabled only in the ACHIEVED branch, so only
        // achieved, unrewarded rows take clicks.
        item.GetComponent<Collider>().enabled = false;
        check.transform.Find("Particle").gameObject.SetActive(false);
        // REWARDED shows the check and hides the reward; ACHIEVED shows a green, animated,
        // clickable reward; any other state shows a gray, still reward.
        if (quest.State == PriveLio.Quest.STATE.REWARDED) {
            check.SetActive(true);
            item.SetActive(false);
            animator.enabled = false;
        } else {
            if (quest.State == PriveLio.Quest.STATE.ACHIEVED) {
                item.GetComponent<Collider>().enabled = true;
                check.SetActive(false);
                item.SetActive(true);
                itemBgIcon.spriteName = "btn_green_m";
                animator.enabled = true;
            } else {
                check.SetActive(false);
                item.SetActive(true);
                itemBgIcon.spriteName = "btn_gray_m";
                animator.enabled = false;
            }
        }
        //progress
        string[] progArr = progressText.text.Split(new[] {'/'});
        int prog1 = int.Parse(progArr[0]);
        int prog2 = int.Parse(progArr[1]);
        float perc = 0;
        if (prog1 > 0) {
            perc = (float) prog1/prog2;
        } else {
            perc = 0;
        }
        progress.Percent = perc*100;
    }
    //  아이템 획득
    void OnClickGet() {
        PriveLio.Diagnostics.Debugger.Assert(quest != null, "QuestItem.OnClickGet quest is null");
        // The collider is disabled first so the row takes no more clicks while the animation
        // plays.
        item.GetComponent<Collider>().enabled = false;
        BMSoundHelper.Play("button_click");
        quest.State = PriveLio.Quest.STATE.REWARDED;
        AnimateCheck();
        Scene.SendMessage<WorldOverlayHandler>("SetQuestNotiIcon", null, SendMessageOptions.RequireReceiver);
    }
    /// <summary>
    /// The check scales from 6 times down to normal size while its alpha rises from 0 to 1, both
    /// over 0.5 seconds; the particle and sound start when the scale tween ends.
    /// </summary>
    void AnimateCheck() {
        check.SetActive(true);
        item.SetActive(false);
        check.transform.localScale = Vector3.one;
        tk2dSprite checkSprite = check.GetComponent<tk2dSprite>();
        checkSprite.color = new Color(1, 1, 1, 0);
        TweenParms parms = new TweenParms().Prop("localScale", Vector3.one*6).Ease(EaseType.EaseInQuart);
        parms.OnComplete(() => {
            check.transform.Find("Particle").gameObject.SetActive(true);      
            BMSoundHelper.Play("highscore");
        });
        HOTween.From(check.transform, 0.5f, parms);
        parms = new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseInQuart);
        HOTween.To(checkSprite, .5f, parms);
    }
    /// <summary>
    /// Unknown ids, including empty ones after Reset, fall back to the coin sprite.
    /// </summary>
    string GetSpriteNameByItemId(string id) {
        switch (id) {
            case "coin":
            return "coin";
            case "rainbow":
            return "rainbow";
            case "bomb":
            return "mission_b";
            case "liner":
            return "mission_l";
            case "hammer":
            return "item_magic-hammer";
            case "move":
            return "item_extra-moves";
            case "hmissile":
            return "item_row-blaster";
            case "vmissile":
            return "item_column-blaster";
            case "swap":
            return "item_switcher";
            case "magicwand":
            return "item_starfruit-wand";
            default:
            return "coin";
        }
    }
    float GetSpriteScaleByItemId(string id) {
        switch (id) {
            case "coin":
            return 0.5f;
            case "rainbow":
            return 0.6f;
            case "bomb":
            return 0.5f;
            case "liner":
            return 0.5f;
            case "hammer":
            return 0.4f;
            case "move":
            return 0.4f;
            case "hmissile":
            return 0.4f;
            case "vmissile":
            return 0.4f;
            default:
            return 0.5f;
        }
    }
    public override void Reset() {
        gameObject.SetActive(true);
        // This leaves the collider enabled, but SetData disables it again unless the quest is
        // achieved.
        item.GetComponent<Collider>().enabled = true;
        itemId = string.Empty;
        itemCount = 0;
        questType = QUEST_TYPE.NORMAL; // 기본값 일반미션
        quest = null;
        check.transform.Find("Particle").gameObject.SetActive(false);
    }
}
