// Stand-in for Spine's SkeletonAnimation: holds the animation state the game drives.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public Spine.AnimationState state = new Spine.AnimationState();
	}
}
