/*
 * Runs a per-level gauge that fills as blocks of one chosen color are collected and, when asked,
 * flies a large bubble from the gauge onto a board cell and turns that cell's piece into the
 * level's special piece. Init reads the level's settings into static and instance state
 * (collecting color, special piece type, reserved receive cells) and must run before any send.
 * Small bubbles flown from board cells to the gauge refresh the shown progress when they land.
 * SendSpecialOffer picks a target through GetCandidates, animates the bubble, then resets the
 * count and clears SpecialOfferPump.processing. Pooled effects go back to BMPool after fixed
 * delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PriveLio;

public class SpecialOfferManager : MonoBehaviour
{
    /// <summary>
    /// Provides the overlay camera used to map board positions, as seen by the scene camera, into
    /// overlay world space for the bubble effects.
    /// </summary>
    public PlayOverlayHandler _playOverlayHandler = null;
    /// <summary>
    /// Static handle to the instance, set in Awake.
    /// </summary>
    public static SpecialOfferManager SO
    {
        get { return instance; }
        // The setter lets other code replace the handle that Awake assigns.
        set { instance = value; }
    }

    /// <summary>
    /// Color value collected this level, set in Init; it keys sprite and prefab names and indexes
    /// bubbleMaterials for every effect, including small bubbles of another color.
    /// </summary>
    public static int collectingColor {get;set;}
    static SpecialOfferManager instance;

    /// <summary>
    /// Blocks counted toward the offer; -1 until Init sets it to 0, and set back to 0 whenever a
    /// special offer lands.
    /// </summary>
    public int currentCollectingBlockNumberForSpecialOffer = -1;

    /// <summary>
    /// Cells the level reserves to receive the special piece, used up one per send by
    /// GetCandidates; null when the level lists none.
    /// </summary>
    public static List<Point> fixedTagetPositions {get;set;}
    public PieceDefinition specialOfferBlock {get;set;}

    public tk2dProgress progress = null;
    public tk2dTextMesh progressText = null;
    public tk2dSprite collectingTargetImg = null;
    public tk2dSprite specialOfferImg = null;
    public tk2dSprite specialOfferBgImg = null;

    public MeshRenderer waveReflection = null;

    public Sprite[] gaugeLineSprites = null;

    /// <summary>
    /// Particle materials indexed by the color value, so there must be an entry for each color a
    /// level can collect.
    /// </summary>
    public Material[] bubbleMaterials = null;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Restarts the gauge for the current level; it stops running coroutines and the bubble's flight
    /// first so a bubble from the previous level cannot finish against the new setup, and lets the
    /// offer pump send again.
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        DOTween.Kill(this);
        SpecialOfferPump.processing = false;
        // Level code picks the special piece: 0 horizontal, 1 vertical, 2 bomb, 3 X, anything else
        // horizontal. The icon switch further down must map the codes the same way so the icon
        // matches the piece.
        switch(JMFUtils.GM.CurrentLevel.specialOfferBlock)
        {
            case 0:
                specialOfferBlock = JMFUtils.GM.GetPieceType<HorizontalPiece>();
                break;
            case 1:
                specialOfferBlock = JMFUtils.GM.GetPieceType<VerticalPiece>();
                break;
            case 2:
                specialOfferBlock = JMFUtils.GM.GetPieceType<BombPiece>();
                break;
            case 3:
                specialOfferBlock = JMFUtils.GM.GetPieceType<XPiece>();
                break;
            default:
                specialOfferBlock = JMFUtils.GM.GetPieceType<HorizontalPiece>();
                break;
        }

        SpecialOfferManager.collectingColor = JMFUtils.GM.CurrentLevel.collectedBlockForSpecialOffer;
        // The lowercase enum name keys the sprite names, e.g. green gives Booster_green_fill,
        // block_green and Booster_green_bg.
        string str = ((COLOR_TYPE)collectingColor).ToString().ToLower();
        progress.spriteName = "Booster_"+str+"_fill";
        progress.Percent = 0;

        // Scale goes back to one before the per-color placement so a 0.98 or 1.02 from an earlier
        // level's color does not carry over.
        progress.gameObject.transform.localScale = Vector3.one;
        switch(str)
        {
            case "green":
                progress.gameObject.transform.localPosition = new Vector3(-6.79f, 0.54f, -0.1f);
                break;
            case "blue":
                progress.gameObject.transform.localPosition = new Vector3(-6.77f, 0.6f, -0.1f);
                progress.gameObject.transform.localScale = Vector3.one * 0.98f;
                break;
            case "purple":
                progress.gameObject.transform.localPosition = new Vector3(-6.75f, 0.58f, -0.1f);
                break;
            case "orange":
                progress.gameObject.transform.localPosition = new Vector3(-6.768f, 0.599f, -0.1f);
                progress.gameObject.transform.localScale = Vector3.one * 1.02f;
                break;
            default:
                progress.gameObject.transform.localPosition = new Vector3(-6.73f, 0.58f, -0.1f);
                break;
        }
        collectingTargetImg.spriteName = "block_"+str;

        specialOfferBgImg.spriteName = "Booster_"+str+"_bg";

        switch(JMFUtils.GM.CurrentLevel.specialOfferBlock)
        {
            case 0:
                specialOfferImg.spriteName = "h_"+str;
                break;
            case 1:
                specialOfferImg.spriteName = "v_"+str;
                break;
            case 2:
                specialOfferImg.spriteName = "bomb_"+str;
                break;
            case 3:
                specialOfferImg.spriteName = "x_"+str;
                break;
            default:
                specialOfferImg.spriteName = "h_"+str;
                break;
        }

        progressText.text = "0/"+JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;

        currentCollectingBlockNumberForSpecialOffer = 0;
        fixedTagetPositions = new List<Point>();
        // Receive cells are stored flat as x,y pairs, and only pairs inside 0..8 on both axes are
        // kept, so {2,3,9,0} yields just (2,3). If every pair is dropped the list stays empty
        // rather than null, which GetCandidates treats the same way.
        if(JMFUtils.GM.CurrentLevel.specialOfferReceiveCells != null && JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length != 0)
        {
            for(int i = 0; i < JMFUtils.GM.CurrentLevel.specialOfferReceiveCells.Length; i+=2)
            {
                int x = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i];
                int y = JMFUtils.GM.CurrentLevel.specialOfferReceiveCells[i+1];
                if(-1 < x && x < 9 && -1 < y && y < 9)
                {
                    fixedTagetPositions.Add(new Point(x, y));
                }
            }
        }
        else
        {
            fixedTagetPositions = null;
        }

        // With the count at 0 this sets the text and the fill to zero.
        UpdateProgress();
    }
    public void UpdateProgress()
    {
        // The text is capped at the target but the fill is not: a target of 10 with 12 collected
        // shows 10/10 and sets Percent to 120.
        if(JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer <= currentCollectingBlockNumberForSpecialOffer)
        {
            progressText.text = JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer+"/"+JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        }
        else
        {
            progressText.text = currentCollectingBlockNumberForSpecialOffer+"/"+JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        }
        // Float division keeps partial progress, e.g. 3 of 8 gives 37.5 percent.
        float max = (float)JMFUtils.GM.CurrentLevel.howManyTargetBlockForSpecialOffer;
        float cur = (float)currentCollectingBlockNumberForSpecialOffer;
        progress.Percent = cur/max*100f;
    }

    /// <summary>
    /// Returns at once; the bubble lands about 1.7 seconds later (a 0.5 s wait plus the 1.2 s
    /// sequence).
    /// </summary>
    public void SendSpecialOffer()
    {
        StartCoroutine(CoSendSpecialOffer());
    }

    IEnumerator CoSendSpecialOffer()
    {
        yield return new WaitForSeconds(0.5f);
        // The target is chosen after the wait, so it reflects the board at that moment.
        Board bd = GetCandidates(SpecialOfferManager.collectingColor);
        string str = ((COLOR_TYPE)SpecialOfferManager.collectingColor).ToString().ToLower();
        string cellName = string.Empty;
        if(specialOfferBlock is VerticalPiece)
        {
            cellName = "v_";
        }
        else if(specialOfferBlock is HorizontalPiece)
        {
            cellName = "h_";
        }
        else if(specialOfferBlock is XPiece)
        {
            cellName = "x_";
        }
        else if(specialOfferBlock is BombPiece)
        {
            cellName = "bomb_";
        }
        else
        {
            cellName = "v_";
        }
        cellName += str;

        // Maps the chosen cell's piece from scene-camera world space through screen space into
        // overlay-camera world space so the bubble can fly between the two views; both ends get
        // the same 10 unit z shift.
        Vector3 screenPos = Scene.SceneCamera.WorldToScreenPoint(bd.Piece.GO.transform.position);
        Vector3 targetPos = _playOverlayHandler.cam.ScreenToWorldPoint(screenPos);
        targetPos.z -= 10f;
        Vector3 effectTargetLocalPos = collectingTargetImg.gameObject.transform.position;
        effectTargetLocalPos.z -= 10f;

        // The burst at the gauge takes the collected color's material and is released only when
        // the sequence completes.
        GameObject createEffectObj = BMPool.GetItem("Effect_Prefabs/BoosterFull", JMFUtils.GM.gameObject.transform);
        createEffectObj.GetComponent<ParticlePlayer>().subParticleSystems[0].GetComponent<ParticleSystemRenderer>().material = bubbleMaterials[SpecialOfferManager.collectingColor];
        createEffectObj.transform.position = effectTargetLocalPos;
        BMSoundHelper.Play("BoosterPop", false);
        GameObject effectObj = BMPool.GetItem("Effect_Prefabs/BoosterBallLarge_"+str, JMFUtils.GM.gameObject.transform);
        effectObj.transform.Find("bubble").gameObject.SetActive(true);
        effectObj.transform.position = effectTargetLocalPos;
        BMSoundHelper.Play("BoosterWave", false);

        // Tagging the sequence with this manager lets Init's DOTween.Kill(this) cancel a flight in
        // progress.
        var seq = DOTween.Sequence().SetId(this);
        // Timeline: the move runs from 0 to 1.2 s; the bubble grows to three times its scale from
        // 0.4 to 0.75 s and shrinks back from 0.95 to 1.2 s, so all three tweens end together.
        var tw = DOTween.To(()=>effectObj.gameObject.transform.position, x=>effectObj.gameObject.transform.position = x, targetPos, 1.2f);
        tw.SetEase(Ease.OutSine);
        seq.Insert(0, tw);

        var oldScale = effectObj.transform.localScale;
        var upsize = oldScale * 3;
        tw = DOTween.To(()=>effectObj.gameObject.transform.localScale, x=>effectObj.gameObject.transform.localScale = x, upsize, 0.35f);
        tw.SetEase(Ease.OutQuad);
        seq.Insert(0.4f, tw);

        tw = DOTween.To(()=>effectObj.gameObject.transform.localScale, x=>effectObj.gameObject.transform.localScale = x, oldScale, 0.25f);
        tw.SetEase(Ease.OutQuad);
        seq.Insert(0.95f, tw);

        // On landing the counter returns to zero, the target cell's piece becomes the special
        // piece in the collecting color, and processing is cleared; the large bubble goes back to
        // the pool one second later.
        seq.OnComplete(()=>
        {
            BMSoundHelper.Play("BoosterArrive", false);
            StartCoroutine(ShowArriveEffect(true, targetPos));
            effectObj.transform.Find("bubble").gameObject.SetActive(false);
            StartCoroutine(Recycle(effectObj.gameObject));
            BMPool.Abandon(createEffectObj.gameObject);

            currentCollectingBlockNumberForSpecialOffer = 0;
            bd.ResetPiece(specialOfferBlock, SpecialOfferManager.collectingColor);
            SpecialOfferPump.processing = false;
            UpdateProgress();
        });
        seq.Play();
    }
    /// <summary>
    /// Chooses the receiving cell in priority order: a reserved cell, then a cell of the collecting
    /// color beside a special piece, then any cell of that color, then any cell. Every tier only
    /// accepts a NormalPiece whose PND is not isFront.
    /// </summary>
    Board GetCandidates(int _colorIndex)
    {
        if(fixedTagetPositions != null && fixedTagetPositions.Count > 0)
        {
            // Reserved cells are tried in list order with no color check. The first acceptable one
            // is removed so it is used only once, and returning right after Remove stops the loop
            // from going on over the changed list.
            foreach(var p in fixedTagetPositions)
            {
                Board bb = JMFUtils.GM[p.x, p.y];
                if(bb.PD is NormalPiece && !bb.PND.isFront)
                {
                    fixedTagetPositions.Remove(p);
                    return bb;
                }
            }
        }

        // A cell qualifies here if at least one of its four neighbours holds one of these special
        // types; one is then picked at random among all that qualify.
        List<PIECES> compares = new List<PIECES>(){PIECES.HORIZONTAL, PIECES.VERTICAL, PIECES.BOMB, PIECES.X, PIECES.DESTROY_ALL};
        HashSet<Board> certain = new HashSet<Board>();
        foreach(Board b in JMFUtils.GM.Boards)
        {
            if(b.PD is NormalPiece && b.ColorIndex == _colorIndex && !b.PND.isFront)
            {
                if(b.Bottom !=null && b.Bottom.Piece != null && compares.Contains(b.Bottom.Piece._myType))
                {
                    certain.Add(b);
                }
                else if(b.Top != null && b.Top.Piece != null && compares.Contains(b.Top.Piece._myType))
                {
                    certain.Add(b);
                }
                else if(b.Left != null && b.Left.Piece != null && compares.Contains(b.Left.Piece._myType))
                {
                    certain.Add(b);
                }
                else if(b.Right != null && b.Right.Piece != null && compares.Contains(b.Right.Piece._myType))
                {
                    certain.Add(b);
                }
            }
        }
        if(certain.Count > 0)
        {
            List<Board> lb = new List<Board>(certain);
            // Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can
            // be picked.
            return lb[Random.Range(0, lb.Count)];
        }

        List<Board> maybe = new List<Board>();
        foreach(Board b in JMFUtils.GM.Boards)
        {
            if(b.PD is NormalPiece && b.ColorIndex == _colorIndex)
            {
                if(!b.PND.isFront)
                {
                    maybe.Add(b);
                    continue;
                }
            }
        }
        // When no cell of the collecting color is free, the color requirement is dropped.
        if(maybe.Count == 0)
        {
            foreach(Board b in JMFUtils.GM.Boards)
            {
                if(b.PD is NormalPiece && !b.PND.isFront)
                {
                    maybe.Add(b);
                    continue;
                }
            }
        }

        return maybe[Random.Range(0, maybe.Count)];
    }

    /// <summary>
    /// Flies a small bubble of the given color from board cell _p to the collecting target image in
    /// 0.75 s. UpdateProgress runs on landing and reads the counter at that moment, so the gauge
    /// catches up only when the bubble arrives. This tween has no id, so Init's DOTween.Kill(this)
    /// leaves it running.
    /// </summary>
    public void SendSmallBubbleToOverayBoard(Point _p, int _color)
    {
        Board bd = JMFUtils.GM[_p.x, _p.y];
        Vector3 screenPos = Scene.SceneCamera.WorldToScreenPoint(bd.Position);
        Vector3 targetPos = _playOverlayHandler.cam.ScreenToWorldPoint(screenPos);
        targetPos.z -= 10f;
        Vector3 effectTargetLocalPos = collectingTargetImg.gameObject.transform.position;
        effectTargetLocalPos.z -= 10f;

        string str = ((COLOR_TYPE)_color).ToString().ToLower();
        GameObject effectObj = BMPool.GetItem("Effect_Prefabs/BoosterBallSmall_"+str, JMFUtils.GM.gameObject.transform);
        // A pooled object can come back with the ball faded out by an earlier landing, so it is
        // made opaque again here.
        effectObj.transform.Find("CenterBall").GetComponent<SpriteRenderer>().color = Color.white;
        effectObj.transform.position = targetPos;

        var tw = DOTween.To(()=>effectObj.gameObject.transform.position, x=>effectObj.gameObject.transform.position = x, effectTargetLocalPos, 0.75f);
        tw.SetEase(Ease.OutQuad);
        tw.OnComplete(()=>
        {
            UpdateProgress();

            StartCoroutine(ShowArriveEffect(false, effectTargetLocalPos));
            Color col = Color.white;
            col.a = 0f;
            // The ball is hidden at once, while the object stays alive one more second before it
            // returns to the pool.
            effectObj.transform.Find("CenterBall").GetComponent<SpriteRenderer>().color = col;
            StartCoroutine(Recycle(effectObj));
            BMSoundHelper.Play("BubbleCollect", false);
        });
        BMSoundHelper.Play("Bubblewave", false);
    }

    /// <summary>
    /// Plays the large arrive burst or the small gain burst at the given position, tinted by
    /// collectingColor rather than by the bubble's own color, and returns it to the pool after one
    /// second.
    /// </summary>
    IEnumerator ShowArriveEffect(bool isBig, Vector3 _createPosition)
    {
        GameObject crashEffect;
        if(isBig)
        {
            crashEffect = BMPool.GetItem("Effect_Prefabs/BoosterArrive", null);
        }
        else
        {
            crashEffect = BMPool.GetItem("Effect_Prefabs/BoosterGain", null);
        }
        crashEffect.GetComponent<ParticlePlayer>().subParticleSystems[0].GetComponent<ParticleSystemRenderer>().material = bubbleMaterials[SpecialOfferManager.collectingColor];

        crashEffect.transform.position = _createPosition;

        yield return new WaitForSeconds(1f);

        BMPool.Abandon(crashEffect);
    }

    /// <summary>
    /// Returns the object to the pool after a one second delay.
    /// </summary>
    IEnumerator Recycle(GameObject obj)
    {
        yield return new WaitForSeconds(1f);
        BMPool.Abandon(obj);
    }
}
