/*
 * Controls the cave boss: while enabled it is Yeti.Current and listens for health changes. Each
 * change updates the percentage label and bar. A later hit plays the hit animation. Reaching zero
 * plays the death fall, adds score and returns the object to the pool a second later. Reset clears
 * the dead state for reuse.
 */
using UnityEngine;
using Holoville.HOTween;
using PriveLio.Diagnostics;


public class Yeti : BMRecycler
{
    public tk2dTextMesh hpText;
    public GameObject progress;
    public GameObject body;
    public Animator animator;

    public static Yeti Current { get; private set; }

    bool dead = false;

    public int PrevAttackMove { get; set; }

    public bool Dead
    {
        get { return dead; }
        set { dead = value;}
    }

    void Awake ()
    {
        
    }

    void Update ()
    {

    }

    void OnEnable()
    {
        Current = this;
        animator.Play("raccoon_default");
        JMFRelay.OnChangeYetiHealth += OnChangeYetiHealth;
    }

    void OnDisable()
    {
        Current = null;
        JMFRelay.OnChangeYetiHealth -= OnChangeYetiHealth;
    }

    void OnChangeYetiHealth(int health, bool isInit)
    {
        if (dead)
            return;

        // The percent is rounded up from health over the level's boss health: 37 of 200 gives
        // 18.5, shown as 19%. Any positive health therefore shows at least 1%.
        float percent = Mathf.Ceil((float)health / (float)JMFUtils.GM.CurrentLevel.cavebossHealth * 100.0f);

        hpText.text = string.Format("{0:N0}%", percent);
        progress.GetComponent<tk2dProgress>().Percent = percent;

        // Initial values only set the display, with no animation or sound.
        if (isInit == true)
            return;

        if (health > 0) {
            animator.Play("raccoon_hit");
            BMSoundHelper.Play("boss_damage", false);
        }
        else {
            // Setting dead first makes later health events return at once, so death runs only once
            // until Reset.
            dead = true;
            animator.SetBool("dead", true);

            var seq = new Sequence();
            Vector3[] path = new Vector3[3];
            Vector3 start_pos = body.transform.position;
            // The body arcs 2 units left and up, then drops to 2.5 units left and 20 below its
            // start while rotating to 130 degrees.
            Vector3 mid_pos = new Vector3(start_pos.x - 2.0f, start_pos.y + 2.0f, start_pos.z);
            Vector3 end_pos = new Vector3(start_pos.x - 2.5f, start_pos.y - 20f, start_pos.z);

            path[0] = start_pos;
            path[1] = mid_pos;
            path[2] = end_pos;

            var prams = new TweenParms().Prop("position", new Holoville.HOTween.Plugins.PlugVector3Path(path, PathType.Curved)).Ease(EaseType.EaseInOutSine);
            seq.Append(HOTween.To(body.transform, 0.8f, prams));

            prams = new TweenParms().Prop("localRotation", new Vector3(0f, 0f, 130f)).Ease(EaseType.Linear);
            seq.Insert(0.1f, HOTween.To(body.transform, 0.7f, prams));

            seq.Play();

            BMSoundHelper.Play("boss_death", false);
            JMFUtils.GM.IncreaseScore(10000, this.transform.localPosition, 6);
            Invoke("Recycle", 1.0f);
        }
    }

    public override void Reset()
    {
        base.Reset();

        dead = false;
        animator.SetBool("dead", false);
        PrevAttackMove = 0;
    }

    public void Recycle()
    {
        Yeti.Current = null;

        // Restores the body's local position and rotation changed by the death tween before the
        // object goes back to the pool.
        body.transform.localPosition = new Vector3(0f, 0.624f, 1f);
        body.transform.localRotation = Quaternion.identity;
        BMPool.Abandon(this.gameObject);
    }

    public void ShowAnimation(string clipName)
    {
        Debugger.Assert(clipName != null, "Yeti.ShowAnimation clipName is null");

        animator.Play(clipName);
    }
}
