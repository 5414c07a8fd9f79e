// Stand-in for HOTween's EaseType: the easing curves the game names.
namespace Holoville.HOTween
{
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseInOutQuad,
		EaseInCubic,
		EaseInOutCubic,
		EaseInQuart,
		EaseInOutQuint,
		EaseInOutSine,
		EaseInCirc,
		EaseInBack,
		EaseOutBack,
		EaseOutBounce
	}
}
