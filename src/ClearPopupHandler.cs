/*
 * Shows a result popup with score, level number and a star animation, and closes with a
 * CLEAR_RESULT chosen by the pressed button. OnEnterPopup stops whichever play music is running
 * and remembers it so OnLeavePopup can resume it. ShowStarEffect locks the scene while the
 * animation plays and unlocks it at the end. OnWillLeavePopup also unlocks, so leaving early does
 * not keep the scene locked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using BM420.UI;
using TMPro;
using PriveLio.RefactorItems;
using PriveLio;


public class ClearPopupHandler : MonoBehaviour, IPopupWnd
{
    public Camera cam;
    public Transform form;
    public tk2dTextMesh levelText;
    public TMPro.TextMeshPro scoreText;

    public GameObject newBest;

    ClearInfo info = null;
    Data.Level currentLevel;
    IEnumerator coroutine1;
    IEnumerator coroutine2;
    private string bgmName = string.Empty;

    public Animator _clearAnimator;

    void Awake()
    {
        Director.InspectPublicField(this);
    }

    public void DoDataExchange()
    {
        
    }

    public void OnEnterPopup(object param)
    {
        Debugger.Assert(param is ClearInfo, "ClearPopupHandler.OnEnterPopup : Param is wrong.");

        // Only play_bgm or play_bgm2 is remembered; if neither is playing, bgmName stays empty and
        // nothing is resumed on leaving.
        if (BMSoundHelper.EnableBGM == true)
        {
            if (BMSoundHelper.IsPlaying("play_bgm") == true)
            {
                bgmName = "play_bgm";
                BMSoundHelper.StopBGM(0, true, 0.5f);
            }
            else if (BMSoundHelper.IsPlaying("play_bgm2") == true)
            {
                bgmName = "play_bgm2";
                BMSoundHelper.StopBGM(0, true, 0.5f);
            }
        }

        info = param as ClearInfo;
        currentLevel = info.level;

        scoreText.text = string.Format("{0:#,###0}", info.score);
        levelText.text = string.Format("Level {0}", currentLevel.GlobalIndex);
        newBest.gameObject.SetActive(false);

        StartCoroutine(ShowStarEffect(info.currGrade));

        BMSoundHelper.Play("clear", false);
        BMSoundHelper.Play("popup", false);
    }

    public void OnWillLeavePopup()
    {
        Scene.Unlock();
        if (coroutine1 != null)
        {
            StopCoroutine(coroutine1);
            coroutine1 = null;
        }

        if (coroutine2 != null)
        {
            StopCoroutine(coroutine2);
            coroutine2 = null;
        }
    }

    public void OnLeavePopup()
    {
        BMSoundHelper.Play("popdown", false);

        // Restarts the remembered track only if it is not already playing, so a track started
        // elsewhere is not restarted.
        if (BMSoundHelper.EnableBGM == true && bgmName != string.Empty)
        {
            if (BMSoundHelper.IsPlaying(bgmName) == false)
                BMSoundHelper.PlayBGM(bgmName, 0, true, true);
        }
    }

    private void OnEscape()
    {
        Scene.ClosePopup("ClearPopup", CLEAR_RESULT.CLOSE);
    }

    private void OnClickLevel(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click",false);
        Scene.ClosePopup("ClearPopup", CLEAR_RESULT.CLOSE);
    }

    private void OnClickNext(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ClearPopup", CLEAR_RESULT.NEXT_LEVEL);
    }

    private void OnClickReplay(tk2dUIItem item)
    {
        BMSoundHelper.Play("button_click", false);
        Scene.ClosePopup("ClearPopup", CLEAR_RESULT.REPLAY);
    }

    /// <summary>
    /// Plays an animator state named from the grade, for example "3star" for three stars, and holds
    /// the scene lock for the whole effect.
    /// </summary>
    IEnumerator ShowStarEffect(int starCount)
    {
        _clearAnimator.gameObject.SetActive(true);
        _clearAnimator.Play(starCount + "star");
        Scene.Lock();

        var newBest_OriginPos = new Vector3(6.59f, 4.3f, -6);
        var newBest_TargetPos = new Vector3(4.2f, 0.97f, -6);
        

        // The new-best badge shows when this run's score equals the level's stored record score.
        // Each star count has its own delay before the badge appears. With three stars the badge
        // starts after 5.62 s and the lock lasts 5.62 + 1.5 = 7.12 s.
        if (info.score == info.level.record.Score)
        {
            float waitTime = 0;
            switch (starCount)
            {
                case 1: waitTime = 5.45f; break;
                case 2: waitTime = 5.5f; break;
                case 3: waitTime = 5.62f; break;
                default: waitTime = 5.5f; break;
            }
            yield return new WaitForSeconds(waitTime);

            newBest.gameObject.transform.localPosition = newBest_OriginPos;
            newBest.gameObject.transform.localScale = Vector3.one * 3f;
            newBest.gameObject.SetActive(true);

            // The badge flies from its start point at triple size to its target while shrinking to
            // normal size over 0.5 s. It then dips to 0.8 by 0.7 s and returns to full size by 0.9
            // s. The highscore sound plays when the flight ends.
            var seq = new Sequence();
            var prams = new TweenParms().Prop("localPosition", newBest_TargetPos).Ease(EaseType.EaseInCubic).OnComplete(() =>
            {
                BMSoundHelper.Play("highscore", false);
            });
            seq.Insert(0, HOTween.To(newBest.transform, 0.5f, prams));

            prams = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
            seq.Insert(0, HOTween.To(newBest.transform, 0.5f, prams));

            prams = new TweenParms().Prop("localScale", Vector3.one * 0.8f).Ease(EaseType.Linear);
            seq.Insert(0.5f, HOTween.To(newBest.transform, 0.2f, prams));

            prams = new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.Linear);
            seq.Insert(0.7f, HOTween.To(newBest.transform, 0.2f, prams));

            seq.Play();
        }
        else
        {
            // Without a new best the wait is 5 s, so the lock lasts 6.5 s in total.
            yield return new WaitForSeconds(5f);
        }
        
        yield return new WaitForSeconds(1.5f);

        Scene.Unlock();
    }
}
