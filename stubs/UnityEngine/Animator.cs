// Stand-in for Unity's Animator: nothing is animated.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
		public void SetBool(string name, bool value) { }
	}
}
