/*
 * Drives a score bar with three star markers. OnGameReady clears the awarded flags, empties the
 * bar and places each star in proportion to its threshold. Each score change tweens the mask's x
 * scale, where 1 is an empty bar and 0 a full one. While that tween runs, the current scale is
 * turned back into a score, and any star whose threshold has been passed is awarded. Each star is
 * awarded once per game, which swaps its sprite, starts a burst animation and plays a sound.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class ScoreProgress : MonoBehaviour
{
    public tk2dSprite[] stars;
    public tk2dUIMask progressMask;

    public tk2dSprite[] stars1;
    public tk2dSprite[] stars2;
    public tk2dSprite[] stars3;

    /// <summary>
    /// One flag per star, set when that star is awarded and cleared in OnGameReady, so each star's
    /// burst and sound play only once per game.
    /// </summary>
    bool[] achievedScores = new bool[3];

    void OnEnable()
    {
        // These subscriptions are removed in OnDisable, so a disabled bar receives no game events.
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnGameStart += OnGameStart;
        JMFRelay.OnChangeScore += OnChangeScore;
    }

    void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnGameStart -= OnGameStart;
        JMFRelay.OnChangeScore -= OnChangeScore;
    }

    void OnGameReady()
    {
        this.achievedScores = new bool[3];
        
        // A mask x scale of 1 means zero progress, because OnChangeScore tweens toward one minus
        // the fraction reached.
        this.progressMask.transform.localScale = new Vector3(1f, 1f, 1f);
        
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].spriteName = "score_star";
        }

        for (int i = 0; i < stars1.Length; ++i)
        {
            stars1[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < stars2.Length; ++i)
        {
            stars2[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < stars3.Length; ++i)
        {
            stars3[i].gameObject.SetActive(false);
        }

        // Star positions depend on the current level's thresholds, so they are recomputed on every
        // game ready.
        UpdateStarPosition();
    }

    void OnGameStart()
    {

    }

    void OnChangeScore(long score)
    {
        // The fraction of the top threshold reached, for example 500 of 1000 gives 0.5; past the
        // top it stays at 1, a full bar.
        float progressMaskScale = (float)(score) / (float)(JMFUtils.GM.CurrentLevel.scoreToReach[2]);
        // HOTween에서는 역순으로 진행해야된다..(HOTween)
        progressMaskScale = 1 - Mathf.Min(progressMaskScale, 1f);
        // This stops a tween still running from the previous score change so that two tweens don't
        // drive localScale at once; the new tween starts from wherever the old one stopped.
        HOTween.Kill(this.progressMask.transform);
        float duringTime = 1f;
        TweenParms parms = new TweenParms().Prop("localScale", new Vector3(progressMaskScale, 1f, 1f)).OnUpdate(
            delegate
        {
            // This turns the current mask scale back into a score so stars light up as the bar
            // passes them. For example, a scale of 0.6 with a top threshold of 1000 gives (1 -
            // 0.6) * 1000 = 400.
            ScoreStarUpdate((1 - this.progressMask.transform.localScale.x) * JMFUtils.GM.CurrentLevel.scoreToReach[2]);
        }).OnComplete(
            delegate
        {
            // The last check uses the exact score, because the value derived from the scale never
            // goes past the top threshold.
            ScoreStarUpdate(score);
        });

        HOTween.To(this.progressMask.transform, duringTime, parms);
    }

    /// <summary>
    /// Each of the three thresholds is checked against the given score, and OnAchieveStar(i + 1) is
    /// called for every threshold reached but not yet awarded. For example, with thresholds 100,
    /// 300 and 1000 and a score of 350, OnAchieveStar(1) and then OnAchieveStar(2) are called. A
    /// threshold above the top one gives a fraction over 1, so it is skipped.
    /// </summary>
    void ScoreStarUpdate(float currentProgressScore)
    {
        int[] scoreToReach = JMFUtils.GM.CurrentLevel.scoreToReach;
        for (int i = 0; i < 3; ++i)
        {
            if (achievedScores[i] == false && currentProgressScore >= scoreToReach[i])
            {                
                float progressMaskScale = (float)(scoreToReach[i]) / (float)(JMFUtils.GM.CurrentLevel.scoreToReach[2]);
                if (progressMaskScale <= 1f)
                {
                    OnAchieveStar(i + 1);
                }
            }
        }
    }

    /// <summary>
    /// achieveIndex is the number of stars to show lit. Every star's sprite is set again, but only
    /// stars that have just become lit start a burst and play the sound.
    /// </summary>
    void OnAchieveStar(int achieveIndex)
    {        
        for (int i = 0; i < stars.Length; ++i)
        {
            bool isAchieved = (i < achieveIndex);
            stars[i].spriteName = isAchieved ? "score_star_01" : "score_star";
            if (isAchieved == true && achievedScores[i] == false)
            {
                if (i == 0)
                {
                    StartCoroutine(CoStartAnimation(stars1));
                }
                else if( i == 1 )
                {
                    StartCoroutine(CoStartAnimation(stars2));
                }
                else if( i == 2 )
                {
                    StartCoroutine(CoStartAnimation(stars3));
                }
               

                achievedScores[i] = true;
                BMSoundHelper.Play("star_progress", false);
            }
        }
    }

    /// <summary>
    /// This makes the object grow to 1.2 times its size and back, using two yoyo loops. The tween
    /// id is the instance ID, so calling Complete first finishes any pulse still running on the
    /// same object.
    /// </summary>
    Tweener AnimateGain(GameObject go)
    {
        PriveLio.Diagnostics.Debugger.Assert(go != null, "ScoreProgress.AnimateGain go is null");
        HOTween.Complete(go.GetInstanceID());
        var animationParams = new TweenParms()
            .Prop("localScale", Vector3.one * 1.2f)
            .IntId(go.GetInstanceID())
            .Loops(2, LoopType.Yoyo)
            .Ease(EaseType.EaseInOutQuad);

        return HOTween.To(go.transform, 0.14f, animationParams);
    }

    private void UpdateStarPosition()
    {
        for (int i = 0; i < stars.Length; ++i)
        {
            stars[i].transform.localPosition = Vector3.zero;
            var scoreToReach = JMFUtils.GM.CurrentLevel.scoreToReach;            
            // The top star sits at x 2.34, and the others sit in proportion to it. For example,
            // thresholds 100, 300 and 1000 give x values of 0.234, 0.702 and 2.34.
            float normalizedPositionX = 0f + 2.34f * scoreToReach[i] / scoreToReach[2];
            stars[i].transform.localPosition = new Vector3(normalizedPositionX, 0f, 0f);
        }
    }

    /// <summary>
    /// Every sprite is first shown small and fully opaque. Each one then grows to 3 times its size
    /// over one second while fading out, and they start one after another at time / count. With
    /// four sprites, that is one every 0.25 s.
    /// </summary>
    IEnumerator CoStartAnimation( tk2dSprite[] sprite )
    {
        PriveLio.Diagnostics.Debugger.Assert(sprite != null, "ScoreProgress.CoStartAnimation sprite is null");
        for (int i = 0; i < sprite.Length; ++i)
        {
            sprite[i].gameObject.SetActive(true);

            sprite[i].transform.localScale = new Vector3(0.2f, 0.2f, 0.64f);
            sprite[i].color = new Color(1f, 1f, 1f, 1f);
        }

        float time = 1.0f;
        for( int i=0; i<sprite.Length; ++i)
        {
            HOTween.To(sprite[i].gameObject.transform, time, new TweenParms().Prop("localScale", new Vector3(3f, 3f, 1f)));
            HOTween.To(sprite[i], time, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)));
            yield return new WaitForSeconds(time / sprite.Length );
        }
    }
}
