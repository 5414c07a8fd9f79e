/*
 * Shows the remaining-move count on a shared text label and adds warning effects as moves run low.
 * Enabling the component subscribes to game relay events and disabling it unsubscribes. On each
 * move-count change it updates the label and starts or stops a looping red colour pulse. At
 * exactly the warning threshold it also plays a sound and slides a warning message in and out.
 * Every update ends with a short scale bounce on the label.
 */
using UnityEngine;
using PriveLio.Diagnostics;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class Move : MonoBehaviour
{
    /// <summary>
    /// The colour pulse covers remaining moves 1 to 5; the sound and sliding message fire only at
    /// exactly 5.
    /// </summary>
    const int WARNING_MOVE_AMOUNT = 5;

    /// <summary>
    /// Static, so every instance writes to the same label; it may still be null when the first move
    /// updates arrive.
    /// </summary>
    public static tk2dTextMesh textMesh;

    public GameObject warningMessage;

    /// <summary>
    /// Captured in Start and restored when the slide sequence completes, so each warning starts
    /// from the same place.
    /// </summary>
    Vector3 warningStartPos;

    /// <summary>
    /// Null means no pulse is running; the null check below keeps a second pulse from stacking on
    /// the first.
    /// </summary>
    Tweener textTweener = null;

    // Use this for initialization
    void Start()
    {
        warningStartPos = warningMessage.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
    }

    //---------------------------------------
    // 이벤트 리스너 등록 및 삭제
    //---------------------------------------
    void OnEnable()
    {
        JMFRelay.OnGameReady += OnGameReady;
        JMFRelay.OnChangeRemainMove += OnChangeRemainMove;
    }

    void OnDisable()
    {
        JMFRelay.OnGameReady -= OnGameReady;
        JMFRelay.OnChangeRemainMove -= OnChangeRemainMove;
    }

    void OnGameReady()
    {
    }

    void OnChangeRemainMove(int remainMove)
    {
        // The overlay binds the label a moment after entering; a start booster's moves come before.
        if (textMesh == null)
            return;
        // Negative counts display as "0", for example -1 shows "0".
        textMesh.text = Mathf.Max(0, remainMove).ToString();

        // For example, 3 moves left in PLAY with no continues used starts the pulse; once a
        // continue has been used, the pulse is stopped instead.
        if (remainMove > 0 && remainMove <= WARNING_MOVE_AMOUNT)
        {
            if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY && textTweener == null && JMFUtils.GM.CountinueCount == 0)
            {
                textTweener = StartWarningEffect();
            }
            else if (JMFUtils.GM.CountinueCount > 0)
            {
                StopWarningEffect();
            }
        }
        else
        {
            StopWarningEffect();
        }

        // Requires a level allowing at least 20 moves.
        if (remainMove > 0 && remainMove == WARNING_MOVE_AMOUNT && JMFUtils.GM.AllowedMoves >= 20 && JMFUtils.GM.State == JMF_GAMESTATE.PLAY)
        {
            BMSoundHelper.Play("5moves_left", false, 1f);
            warningMessage.SetActive(true);

            Vector3 localPos1 = warningMessage.transform.localPosition;
            localPos1.x -= 15f;
            Vector3 localPos2 = warningMessage.transform.localPosition;
            localPos2.x -= 15f;

            Sequence sequence = new Sequence(new SequenceParms()
                .OnComplete(delegate()
                    {
                        warningMessage.SetActive(false);
                        warningMessage.transform.localPosition = warningStartPos;
                    }));

            TweenParms tweenParms1 = new TweenParms().Prop("localPosition", localPos1).Ease(EaseType.EaseOutBack);
            TweenParms tweenParms2 = new TweenParms().Prop("localPosition", localPos2).Ease(EaseType.EaseOutBack);

            // The From tween slides the message in from 15 units left over 0.5s; at 4s the To
            // tween moves it back left over 1s, then the message is hidden.
            sequence.Append(HOTween.From(warningMessage.transform, 0.5f, tweenParms1));
            sequence.Insert(4.0f, HOTween.To(warningMessage.transform, 1f, tweenParms2));

            sequence.Play();
        }

        if (textMesh != null)
        {
            AnimateGain(textMesh.gameObject);
        }
    }

    Tweener StartWarningEffect()
    {
        Color warningColor = new Color(255 / 255.0f, 73 / 255.0f, 73 / 255.0f, 255 / 255.0f);
        HOTween.Complete(textTweener);

        // Loops forever until StopWarningEffect kills it.
        TweenParms parms = new TweenParms().Prop("color", warningColor).Loops(-1, LoopType.Yoyo);
        return HOTween.To(Move.textMesh, 0.5f, parms);
    }

    void StopWarningEffect()
    {
        if (textTweener != null)
        {
            HOTween.Kill(textTweener);
            textTweener = null;
        }
        textMesh.color = Color.white;
    }

    Tweener AnimateGain(GameObject go)
    {
        Debugger.Assert(go != null, "Move.AnimateGain go is null");

        // Finishing the previous bounce first means a rapid update starts from the settled scale
        // rather than an enlarged one.
        HOTween.Complete(go.GetInstanceID());

        // Two yoyo loops grow the label to 1.2 in 0.14s and shrink it back, 0.28s in all.
        TweenParms tweenParms = new TweenParms().Prop("localScale", Vector3.one * 1.2f).IntId(go.GetInstanceID()).Loops(2, LoopType.Yoyo).Ease(EaseType.EaseInOutQuad);
        return HOTween.To(go.transform, 0.14f, tweenParms);
    }

    void InitWarningTextEffect()
    {
        textMesh.transform.localScale = Vector3.one;
        textMesh.color = Color.white;
    }
}
