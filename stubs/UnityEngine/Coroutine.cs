// Stand-in for Unity's Coroutine: one running routine and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal readonly string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_WaitFrame;
		internal float m_WaitTime;
		internal bool m_EndOfFrame;
		internal Coroutine m_WaitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_Owner = owner;
			m_Routine = routine;
			m_MethodName = methodName;
			m_Stack.Push(routine);
		}

		internal void Finish()
		{
			if (m_Done) return;
			m_Done = true;
			m_Stack.Clear();
			m_Owner.m_Coroutines?.Remove(this);
		}
	}
}
