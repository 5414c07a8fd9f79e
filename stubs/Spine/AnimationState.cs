// Stand-in for Spine's AnimationState: records the animation last set.
namespace Spine
{
	public class AnimationState
	{
		public string AnimationName { get; private set; }

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			AnimationName = animationName;
		}
	}
}
