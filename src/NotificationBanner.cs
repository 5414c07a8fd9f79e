/*
 * While enabled, shows a title banner whenever a quest is reported achieved: the banner slides
 * down, holds, then slides back.
 */
using System.Collections;
using PriveLio.Quest;
using TMPro;
using UnityEngine;

public class NotificationBanner : MonoBehaviour
{
    public TextMeshPro title;
    public tk2dCamera cam;

    void OnEnable()
    {
        QuestManager.OnAchievedQuest += OnAchievedQuest;
    }

    void OnDisable()
    {
        QuestManager.OnAchievedQuest -= OnAchievedQuest;
    }

    #region SubRoutines

    public IEnumerator OnAchievedQuest(Quest quest)
    {
        title.text = quest.Title;

        // Links the banner camera to the main camera's tk2dCamera settings only when no link is
        // set yet.
        if (cam.InheritConfig == null) {
            cam.InheritConfig = Camera.main.GetComponent<tk2dCamera>();
        }

        yield return StartCoroutine(CoAnimateBanner().WaitForCompletion());
    }

    Holoville.HOTween.Sequence CoAnimateBanner()
    {
        BMSoundHelper.Play("quest_complete", false, 1f);
        Holoville.HOTween.Sequence s = new Holoville.HOTween.Sequence();

        // Timeline: 0.5 s down to local y -3.8, a 1.5 s pause, then 0.5 s back to the origin, 2.5
        // s in total.
        var parms = new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.down * 3.8f);
        s.Append(Holoville.HOTween.HOTween.To(this.transform, 0.5f, parms));

        s.AppendInterval(1.5f);

        parms = new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero);
        s.Append(Holoville.HOTween.HOTween.To(this.transform, 0.5f, parms));

        s.Play();

        return s;
    }
    #endregion
}
