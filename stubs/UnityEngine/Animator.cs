// Stand-in for Unity's Animator: nothing is animated; it keeps the state last played.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// Stand-in only: the state Play was last given, so the host can show it.
		public string State { get; private set; }

		public void Play(string stateName) { State = stateName; }
		public void SetBool(string name, bool value) { }
	}
}
