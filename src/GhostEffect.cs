/*
 * Pooled ghost sprite that grows and fades in, holds, then shrinks and fades out while its tk2d
 * animation plays. Reset restores the transparent, unit-scale state that Play starts from.
 */
using UnityEngine;
using Holoville.HOTween;
using Data;


public class GhostEffect : BMRecycler {
    public tk2dSprite sprite;
    tk2dSpriteAnimator animator;

    // Use this for initialization
	void Awake () {
        animator = sprite.GetComponent<tk2dSpriteAnimator>();
	}

    public override void Reset()
    {
        base.Reset();
        sprite.color = new Color(1, 1, 1, 0);
        this.transform.localScale = Vector3.one;
    }
    
    public void Play()
    {
        animator.Play();

        Sequence s = new Sequence(new SequenceParms().OnComplete(delegate
        {
            animator.StopAndResetFrame();
        }));
        s.Append(HOTween.To(this.transform, 0.5f, new TweenParms().Prop("localScale", 2f).Ease(EaseType.EaseInOutCubic)));
        // Inserted at time 0, the fade runs alongside the 0.5 second grow.
        s.Insert(0, HOTween.To(sprite, 0.5f, "color", Color.white)); //페이드 인 시작

        s.AppendInterval(1.5f);
        s.Append(HOTween.To(this.transform, 0.2f, new TweenParms().Prop("localScale", 0f).Ease(EaseType.EaseInOutCubic)));
        // Time 2 is the 0.5 second grow plus the 1.5 second hold, so the fade-out runs with the
        // 0.2 second shrink; the animation stops at 2.2 seconds.
        s.Insert(2, HOTween.To(sprite, 0.2f, "color", new Color(1,1,1,0)));

        s.Play();
    }
}
