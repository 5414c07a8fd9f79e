// Stand-in for DOTween's Ease: the easing curves the game names.
namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		InQuad,
		OutQuad,
		OutSine,
		InExpo,
		OutExpo,
		InOutBack,
		OutElastic,
		OutBounce
	}
}
