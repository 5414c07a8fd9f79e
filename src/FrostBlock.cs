/*
 * Fades in a frost sprite after startDelay and holds it for destroyDelay. It then hides the sprite
 * and restarts every particle system.
 */
using UnityEngine;
using Holoville.HOTween;

public class FrostBlock : MonoBehaviour {
	public SpriteRenderer sprite;
	public ParticleSystem[] particles;

	public void ShowEffect(float startDelay ,float destroyDelay = 0){
		sprite.gameObject.SetActive (true);
		sprite.color = new Color (1, 1, 1, 0);
		Sequence s = new Sequence(new SequenceParms().OnComplete(delegate 
		{
			sprite.gameObject.SetActive (false);
			for(int i=0;i<particles.Length;i++){
				// Stop before Play restarts any system that is still running from an earlier call.
				particles[i].Stop ();
				particles[i].Play ();
			}
		}));
		s.AppendInterval (startDelay);
		s.Append (HOTween.To(sprite, 0.3f, "color", Color.white)); //페이드 인 시작

		s.AppendInterval(destroyDelay);
		s.Play ();
	}
}
