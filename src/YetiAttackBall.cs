/*
 * Animates a pooled ball that flies to the cave boss and costs it one health point on arrival.
 * SetSprite picks the sprite collection and sprite name for the piece or panel the ball stands
 * for. Play then runs the flight; on completion it lowers the boss health, returns the ball to the
 * pool and plays a hit effect at the boss. IsContainsMission reads the current level's boss-attack
 * flags.
 */
using UnityEngine;
using PriveLio;
using PriveLio.Diagnostics;
using Boomlagoon.JSON;
using Holoville.HOTween;
using PriveLio.RefactorItems;


public class YetiAttackBall : BMRecycler
{
    public tk2dSpriteCollectionData[] _spriteCollection;
    public tk2dSprite attackBlockImage;

    /// <summary>
    /// A piece other than NONE wins and uses collection 0; otherwise the panel is used with
    /// collection 1. Coloured sprites append the lowercased COLOR_TYPE name, so a NORMAL piece gets
    /// block_ followed by that name.
    /// </summary>
    public void SetSprite(PIECES _piece = PIECES.NONE, PANELS _panel = PANELS.NONE,int _colorIndex = -1)
    {
        if (_piece != PIECES.NONE)
        {
            attackBlockImage.Collection = _spriteCollection[0];
            SetPieceImage(_piece, _colorIndex);
        }
        else
        {
            attackBlockImage.Collection = _spriteCollection[1];
            SetPanelImage(_panel, _colorIndex);
        }
    }

    /// <summary>
    /// A piece type not listed here keeps whatever sprite name the image already had.
    /// </summary>
    private void SetPieceImage(PIECES _piece, int _colorIndex)
    {
        switch (_piece)
        {
            case PIECES.NORMAL:                         { attackBlockImage.spriteName = "block_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower(); break; }
            case PIECES.BOOSTER_EFFECT_ABSORBER_1:      { attackBlockImage.spriteName = "boost_effect_absorber_1"; break; }
            case PIECES.BOOSTER_EFFECT_ABSORBER_2:      { attackBlockImage.spriteName = "boost_effect_absorber_2_1"; break; }
            case PIECES.BOOSTER_EFFECT_ABSORBER_3:      { attackBlockImage.spriteName = "boost_effect_absorber_3"; break; }
            case PIECES.BOSS_ATTACKER:                  { attackBlockImage.spriteName = "boss_attacker_"+((COLOR_TYPE)_colorIndex).ToString().ToLower(); break; }
            case PIECES.BOMB:                           { attackBlockImage.spriteName = "bomb_"+((COLOR_TYPE)_colorIndex).ToString().ToLower(); break; }
            case PIECES.HORIZONTAL:                     { attackBlockImage.spriteName = "h_"+((COLOR_TYPE)_colorIndex).ToString().ToLower(); break; }
            case PIECES.VERTICAL:                       { attackBlockImage.spriteName = "v_"+((COLOR_TYPE)_colorIndex).ToString().ToLower(); break; }
        }
    }

    private void SetPanelImage(PANELS _panel, int _colorIndex)
    {
        switch (_panel)
        {
            case PANELS.CAGE:                           { attackBlockImage.spriteName = "cage_0"; break; }
            case PANELS.COVERED_BLOCKER:                { attackBlockImage.spriteName = "covered_blocker_0"; break;  }
            case PANELS.INCREASER:                      { attackBlockImage.spriteName = "increaser_0"; break; }
            case PANELS.COLOR_MATCH_BLOCKER:            { attackBlockImage.spriteName = "colorblock_" + ((COLOR_TYPE)_colorIndex).ToString().ToLower();  break; }
            case PANELS.FIXED_MULTI_BLOCKER:            { attackBlockImage.spriteName = "fixed_multi_blocker_0"; break;  }
        }
    }

    public void Play(Vector3 scale)
    {
        // With no boss active there is no target, so nothing is animated.
        if (Yeti.Current == null)
            return;

        transform.localScale = scale;
        transform.SetLocalPositionZ(transform.localPosition.z - 20.0f);

        Vector3 targetPos = Yeti.Current.transform.position;
        // The target is captured once, one unit lower on z than the boss, so a boss that moves
        // during the flight is not followed.
        targetPos.z -= 1.0f;

        var seq = new Sequence(new SequenceParms().OnComplete(() =>
            {
                // Health is only lowered while above zero, so this step never drives it negative.
                if (JMFUtils.GM.YetiHealth > 0)
                    JMFUtils.GM.YetiHealth--;
                BMPool.Abandon(this.gameObject);

                EffectManager.EM.PlayYetiAttackBall(targetPos);
            }));

        // The ball grows to 1.5 times its size in 0.2 s and shrinks back in 0.3 s. Meanwhile, from
        // time 0, it moves to the target over the same 0.5 s.
        var prams = new TweenParms().Prop("localScale", scale * 1.5f).Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(transform, 0.2f, prams));

        prams = new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseOutQuad);
        seq.Append(HOTween.To(transform, 0.3f, prams));

        prams = new TweenParms().Prop("position", targetPos).Ease(EaseType.EaseInQuad);
        seq.Insert(0f, HOTween.To(transform, 0.5f, prams));

        seq.Play();
    }


    public bool IsContainsMission( YETI_ATTACK_BLOCK_TYPE aType )
    {
        // The enum's integer value indexes the level's flag array, so both must keep the same
        // order.
        int attackBlockIdx = (int)aType;
        if( JMFUtils.GM.CurrentLevel.bossAttackBlocks[attackBlockIdx] )
        {
            return true;
        }

        return false;
    }
    
}
