// Stand-in for Unity's MonoBehaviour: coroutines and Invoke by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_Running;
		internal Action m_Update;
		internal Action m_LateUpdate;
		internal List<Coroutine> m_Coroutines;

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Messages.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return StartCoroutine(e, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, methodName);
			if (m_Coroutines == null) m_Coroutines = new List<Coroutine>();
			m_Coroutines.Add(co);
			EngineHost.s_Coroutines.Add(co);
			EngineHost.RunCoroutine(co);
			return co;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (m_Coroutines == null || routine == null) return;
			for (int i = m_Coroutines.Count - 1; i >= 0; i--)
				if (m_Coroutines[i].m_Routine == routine) m_Coroutines[i].Finish();
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this) routine.Finish();
		}
		public void StopCoroutine(string methodName)
		{
			if (m_Coroutines == null) return;
			for (int i = m_Coroutines.Count - 1; i >= 0; i--)
				if (m_Coroutines[i].m_MethodName == methodName) m_Coroutines[i].Finish();
		}
		public void StopAllCoroutines()
		{
			if (m_Coroutines == null) return;
			for (int i = m_Coroutines.Count - 1; i >= 0; i--) m_Coroutines[i].Finish();
		}

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineHost.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public bool IsInvoking() { return EngineHost.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
	}
}
