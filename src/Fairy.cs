/*
 * Pooled object that plays the Spine bounce animation once, without looping, on track 0.
 */
using UnityEngine;
using Holoville.HOTween;
using Spine.Unity;

public class Fairy : BMRecycler {

	public SkeletonAnimation fairy;
	public void Play(){
		fairy.state.SetAnimation (0, "block_fairy_bounce", false);
	}
}
