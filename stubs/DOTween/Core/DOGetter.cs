// Stand-in for DOTween's DOGetter and DOSetter, the value accessors of DOTween.To.
namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}
