/*
 * A pooled effect for line, X, cross, frost-square and missile visuals. Each ShowEffect method
 * moves the object to the given position at a fixed z of -50 and chooses which line sprites and
 * missiles take part. It then prepares them through LineReset or MissileReset and starts tweens
 * through Play or Lunch. Every path schedules Recycle after 2 s, which hands the object back to
 * BMPool. Release and Reset hide all three child groups, so a reused instance shows nothing until
 * a ShowEffect call turns a group on.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class SpecialEffect : BMRecycler
{
    public GameObject frostSquare;
    public GameObject line;
    public GameObject missile;

    public tk2dSlicedSprite[] lines;
    public GameObject[] missiles;

    /// <summary>
    /// With the defaults, a line grows for 0.6 s, starts fading at 0.3 s and is fully transparent
    /// by 0.9 s, well before the 2 s recycle.
    /// </summary>
    public float lineEffectScaleDuringTime = 0.6f;
    public float lineEffectColorFadeStartTime = 0.3f;
    public float lineEffectColorFadeDuringTime = 0.6f;

    /// <summary>
    /// The index argument picks a line sprite from this array, so it must be 0 to 6.
    /// </summary>
    string[] sprites = new string[] { "effect_line_red", "effect_line_yellow", "effect_line_green", "effect_line_blue", "effect_line_purple", "effect_line_orange", "effect_line_skyblue" };

    public override void Release()
    {
        base.Release();
        frostSquare.SetActive(false);
        line.SetActive(false);
        missile.SetActive(false);
    }

    public override void Reset()
    {
        base.Reset();
        frostSquare.SetActive(false);
        line.SetActive(false);
        missile.SetActive(false);
    }
    #region ShowEffect
    public void ShowEffectHorizontal(Vector3 position, int index)
    {
        Vector3 _position = position;
        // The depth is always -50, whatever z the caller passes.
        _position.z = -50f;
        transform.position = _position;

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        // Horizontal effects use lines[0] and vertical effects use lines[1], including the missile
        // variants.
        lineList.Add(lines[0]);

        // A line starts at 128 x 100 and Play stretches it to 1500 x 100, so it grows only along
        // its length.
        LineReset(lineList, index, 128, 100);
        Play(lineList, 1500, 100);
    }

    public void ShowEffectVertical(Vector3 position, int index)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        lineList.Add(lines[1]);

        LineReset(lineList, index, 128, 100);
        Play(lineList, 1500, 100);
    }

    public void ShowEffectSquare(Vector3 position)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        frostSquare.SetActive(true);
        // The frost square has no tween; it is only shown and then recycled after 2 s.
        Invoke("Recycle", 2f);
    }

    //ボム　横
    public void ShowEffectMissileHorizontal(Vector3 position)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        List<GameObject> missileGroup = new List<GameObject>();
        missileGroup.Add(missiles[0]);
        missileGroup.Add(missiles[1]);

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        lineList.Add(lines[0]);

        // The sprite index is fixed at 0 here, while the vertical missile uses 4, instead of
        // taking a caller index.
        MissileReset(missileGroup, lineList, 0, 128, 100);
        // Lunch and Play each schedule their own call to Recycle after 2 s.
        Lunch(missileGroup, EFFECT_TYPE.HORIZONTAL);
        Play(lineList, 1500, 100);
    }

    //ボム　縦
    public void ShowEffectMissileVertical(Vector3 position)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        List<GameObject> missileGroup = new List<GameObject>();
        missileGroup.Add(missiles[2]);
        missileGroup.Add(missiles[3]);

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        lineList.Add(lines[1]);

        MissileReset(missileGroup, lineList, 4, 128, 100);
        Lunch(missileGroup, EFFECT_TYPE.VERTICAL);
        Play(lineList, 1500, 100);
    }

    public void ShowEffectX(Vector3 position, int index)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        lineList.Add(lines[2]);
        // X effects use lines[2] and lines[3], and the cross effect uses all four lines.
        lineList.Add(lines[3]);

        LineReset(lineList, index, 128, 100);
        Play(lineList, 1500, 100);
    }

    public void ShowEffectCrossLineX(Vector3 position, int index)
    {
        Vector3 _position = position;
        _position.z = -50f;
        transform.position = _position;

        List<tk2dSlicedSprite> lineList = new List<tk2dSlicedSprite>();
        lineList.Add(lines[0]);
        lineList.Add(lines[1]);
        lineList.Add(lines[2]);
        lineList.Add(lines[3]);

        LineReset(lineList, index, 128, 100);
        Play(lineList, 1500, 100);
    }
    #endregion
    #region Play
    /// <summary>
    /// Every line's stretch starts at time 0, and its fade to alpha 0 is inserted at
    /// lineEffectColorFadeStartTime. Because the fade targets white, it also resets any tint.
    /// </summary>
    void Play( List<tk2dSlicedSprite> _lines, int x, int y)
    {
        PriveLio.Diagnostics.Debugger.Assert(_lines != null, "SpecialEffect.Play _lines is null");
        Sequence sequence = new Sequence();
        for (int i = 0, count = _lines.Count; i < count; ++i)
        {
            sequence.Insert(0, HOTween.To(_lines[i], lineEffectScaleDuringTime, new TweenParms().Prop("dimensions", new Vector2(x, y))));
            sequence.Insert(lineEffectColorFadeStartTime, HOTween.To(_lines[i], lineEffectColorFadeDuringTime, new TweenParms().Prop("color", new Color(1, 1, 1, 0))));
        }

        sequence.Play();
        Invoke("Recycle", 2f);
    }

    /// <summary>
    /// The two missiles fly 13 units in opposite directions from the centre over 1.5 s. Any other
    /// type only schedules Recycle.
    /// </summary>
    void Lunch( List<GameObject> _missiles, EFFECT_TYPE type )
    {
        PriveLio.Diagnostics.Debugger.Assert(_missiles != null, "SpecialEffect.Lunch _missiles is null");
        Sequence sequence = new Sequence();

        if (type == EFFECT_TYPE.HORIZONTAL)
        {
            sequence.Insert(0, HOTween.To(_missiles[0].transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(-13, 0, 0))));
            sequence.Insert(0, HOTween.To(_missiles[1].transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(13, 0, 0))));
        }
        else if (type == EFFECT_TYPE.VERTICAL)
        {
            sequence.Insert(0, HOTween.To(_missiles[0].transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, 13, 0))));
            sequence.Insert(0, HOTween.To(_missiles[1].transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, -13, 0))));
        }

        sequence.Play();
        Invoke("Recycle", 2f);
    }
    #endregion
    #region Reset
    void LineReset(List<tk2dSlicedSprite> _lines, int index, int x, int y)
    {
        PriveLio.Diagnostics.Debugger.Assert(_lines != null, "SpecialEffect.LineReset _lines is null");
        //Recycle로 비활성화 될 때 색 updtae 안되는 문제 reset함수에서 처리
        Reset();
        // The line group is turned on after Reset, because Reset hides it.
        line.SetActive(true);

        // Every line is hidden first and only the requested ones are shown again, so lines left
        // over from an earlier use stay hidden.
        for (int i = 0; i < lines.Length; ++i)
        {
            lines[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _lines.Count; ++i)
        {
            _lines[i].dimensions = new Vector2(x, y);
            _lines[i].spriteName = sprites[index];
            _lines[i].gameObject.SetActive(true);
            _lines[i].transform.localPosition = Vector3.zero;
            // Alpha is set back to 0.7 because the previous Play faded the line to 0.
            _lines[i].color = new Color(1f, 1f, 1f, 0.7f);
        }
    }

    void MissileReset(List<GameObject> _missiles, List<tk2dSlicedSprite> _lines, int index, int x, int y)
    {
        PriveLio.Diagnostics.Debugger.Assert(_missiles != null, "SpecialEffect.MissileReset _missiles is null");
        //Recycle로 비활성화 될 때 색 updtae 안되는 문제 reset함수에서 처리
        Reset();
        // Both groups are turned on after Reset, because Reset hides them.
        missile.SetActive(true);
        line.SetActive(true);

        for (int i = 0; i < missiles.Length; ++i)
        {
            missiles[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _missiles.Count; ++i)
        {
            // Missiles go back to the centre because Lunch left them 13 units away.
            _missiles[i].transform.localPosition = Vector3.zero;
            _missiles[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < lines.Length; ++i)
        {
            lines[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < _lines.Count; ++i)
        {
            _lines[i].dimensions = new Vector2(x, y);
            _lines[i].spriteName = sprites[index];
            _lines[i].gameObject.SetActive(true);
            _lines[i].transform.localPosition = Vector3.zero;
            _lines[i].color = new Color(1f, 1f, 1f, 0.7f);
        }
    }
    #endregion
    /// <summary>
    /// Invoke calls this by its name string, so renaming the method would silently stop recycling.
    /// </summary>
    void Recycle()
    {
        BMPool.Abandon(gameObject);
    }
}
