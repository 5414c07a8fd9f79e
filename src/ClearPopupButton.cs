/*
 * Fades a popup button in from transparent. ResetButton finishes any running fade on the button
 * sprite and on the optional text and image. It also makes them fully transparent and disables the
 * collider. FadeIn calls it first, then tweens each present part to opaque over the given
 * duration.
 */
using UnityEngine;
using Holoville.HOTween;


public class ClearPopupButton : MonoBehaviour
{
    public BoxCollider buttonCollider;
    public tk2dBaseSprite buttonSprite;
    public tk2dTextMesh textSprite;
    public tk2dSprite imageSprite;


    public void ResetButton()
    {
        // Tweens are tagged with each GameObject's instance ID, so Complete here finishes the ones
        // FadeIn started on the same object and a new fade begins from a known state.
        HOTween.Complete(buttonSprite.gameObject.GetInstanceID());
        buttonCollider.enabled = false;
        buttonSprite.color = new Color(1f, 1f, 1f, 0f);

        if (textSprite != null)
        {
            HOTween.Complete(textSprite.gameObject.GetInstanceID());
            buttonCollider.enabled = false;
            textSprite.color = new Color(1f, 1f, 1f, 0f);
        }

        if (imageSprite != null)
        {
            HOTween.Complete(imageSprite.gameObject.GetInstanceID());
            buttonCollider.enabled = false;
            imageSprite.color = new Color(1f, 1f, 1f, 0f);
        }
    }

    public void FadeIn(float duration)
    {
        ResetButton();

        var buttonObject = buttonSprite as tk2dBaseSprite;
        // After the reset the colour is white with zero alpha, so the target is opaque white, and
        // the text and image reuse that same target colour.
        var color = buttonObject.color;
        color.a = 1f;
        var parameters = new TweenParms().Prop("color", color).Ease(EaseType.EaseInQuad).IntId(buttonObject.gameObject.GetInstanceID());
        HOTween.To(buttonObject, duration, parameters);

        if (textSprite != null)
        {
            var textObject = textSprite as tk2dTextMesh;
            parameters = new TweenParms().Prop("color", color).Ease(EaseType.EaseInQuad).IntId(textObject.gameObject.GetInstanceID());
            HOTween.To(textObject, duration, parameters);
        }

        if (imageSprite != null)
        {
            var imgObject = imageSprite as tk2dSprite;
            parameters = new TweenParms().Prop("color", color).Ease(EaseType.EaseInQuad).IntId(imgObject.gameObject.GetInstanceID());
            HOTween.To(imgObject, duration, parameters);
        }
    }
}
