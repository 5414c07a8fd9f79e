// Stand-in for 2D Toolkit's tk2dSpriteAnimator: records whether its clip is playing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public bool Playing { get; private set; }

	public void Play()
	{
		Playing = true;
	}

	public void StopAndResetFrame()
	{
		Playing = false;
	}
}
