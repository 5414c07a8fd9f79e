/*
 * Pooled popup that shows one word image with a bounce-in, a hold and a rise-and-fade, plays a
 * matching sound, then runs an optional callback and returns itself to BMPool.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class WordEffect : BMRecycler
{
	public tk2dSprite image;
	public GameObject coloredPapaer;

	/// <summary>
	/// Indexed by the WORD_TYPE value, so this order must follow that enum.
	/// </summary>
	static readonly string[] WORDS = new string[]
	{
		"img_yummy",
		"img_tasty",
		"img_delicious",
		"img_heavenly",
		"img_shuffling",
		"img_fruitsparty"
	};

	/// <summary>
	/// Leaves the popup at its parent's origin and fully transparent, ready for the next ShowWord.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		transform.localPosition = Vector3.zero;
		image.color = new Color( 1, 1, 1, 0 );
	}

	public void ShowWord( WORD_TYPE wordType, System.Action callback = null )
	{
		Vector3 destPos = new Vector3( 0, 1, 0 );

		// The root sits one unit up; the coroutines move only the image, relative to this point.
		transform.localPosition = destPos;
		image.color = new Color( 1, 1, 1, 0 );
		image.spriteName = WORDS[(int)wordType];

		// Shuffle and bonus have their own sounds; every other word plays combo_ plus the part
		// after the underscore, e.g. img_yummy gives combo_yummy. The bonus branch leaves
		// coloredPapaer as it was.
		if( wordType == WORD_TYPE.SHUFFLE )
		{
			BMSoundHelper.Play( "shuffling" );
            coloredPapaer.SetActive( false );
			StartCoroutine( CoComboAnimation( callback ) );	
		}
		else if(wordType == WORD_TYPE.BONUS)
		{
			BMSoundHelper.Play( "bonus_time" );
			StartCoroutine( CoCompleteAnimation( callback ) );	
		}
		else
		{
            string[] nn = WORDS[(int)wordType].Split('_');
            BMSoundHelper.Play( "combo_"+nn[1] );

            coloredPapaer.SetActive( false );

            StartCoroutine( CoComboAnimation( callback ) );	
		}
	}

	/// <summary>
	/// The image scales from 0 to 1 and fades in over 0.7 s with a bounce, holds until 1 s, then
	/// rises one unit and fades out over 0.3 s. The callback runs before the object returns to the
	/// pool, about 1.3 s after the start.
	/// </summary>
	IEnumerator CoComboAnimation( System.Action callback )
	{
		image.color = new Color( 1, 1, 1, 0 );
		image.transform.localScale = new Vector3( 0, 0, 1 );
		image.transform.localPosition = Vector3.zero;

		HOTween.To( image.transform,
		            0.7f,
		            new TweenParms()
		            .Prop( "localScale", new Vector3( 1, 1, 1 ) )
		            .Ease( EaseType.EaseOutBounce )
		);

		HOTween.To( image,
		           0.7f,
		           new TweenParms()
		           .Prop( "color", new Color( 1, 1, 1, 1 ) )
		           .Ease( EaseType.EaseOutBounce )
		);

		yield return new WaitForSeconds( 1.0f );

		HOTween.To( image.transform,
		0.3f,
		new TweenParms()
		.Prop( "localPosition", Vector3.up*1f ));

		HOTween.To( image,
		           0.3f,
				   new TweenParms()
		 		   .Prop( "color", new Color( 1, 1, 1, 0 ))
		);

		yield return new WaitForSeconds( 0.3f );
		if( callback != null )
			callback();
		BMPool.Abandon( gameObject );
	}

	/// <summary>
	/// Same timeline as CoComboAnimation, except that the rise uses EaseInBack.
	/// </summary>
	IEnumerator CoCompleteAnimation( System.Action callback )
	{
		image.color = new Color( 1, 1, 1, 0 );
		image.transform.localScale = new Vector3( 0, 0, 1 );
		image.transform.localPosition = Vector3.zero;

		HOTween.To( image.transform,
		            0.7f,
		            new TweenParms()
		            .Prop( "localScale", new Vector3( 1, 1, 1 ) )
		            .Ease( EaseType.EaseOutBounce )
		);

		HOTween.To( image,
		           0.7f,
		           new TweenParms()
		           .Prop( "color", new Color( 1, 1, 1, 1 ) )
		           .Ease( EaseType.EaseOutBounce )
		);

		yield return new WaitForSeconds( 1.0f );

		HOTween.To( image.transform,
		0.3f,
		new TweenParms()
		.Prop( "localPosition", Vector3.up*1f )
		.Ease(EaseType.EaseInBack)
		);

		HOTween.To( image,
		0.3f,
		new TweenParms()
		.Prop( "color", new Color( 1, 1, 1, 0 ))
		);

		yield return new WaitForSeconds( 0.3f );
		if( callback != null )
			callback();
		BMPool.Abandon( gameObject );
	}
}
