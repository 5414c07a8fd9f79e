// Stand-in for Unity's UnityEngine.Object: fake null after Destroy, Instantiate, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;

		internal bool m_Destroyed;
		internal bool m_Dying;
		string m_Name;
		readonly int m_InstanceId = --s_NextId;

		public virtual string name
		{
			get { return m_Name ?? ""; }
			set { m_Name = value; }
		}

		public int GetInstanceID() { return m_InstanceId; }

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		static bool IsNull(Object o) { return (object)o == null || !o.IsAlive; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object other ? this == other : o == null && IsNull(this); }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) EngineHost.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) EngineHost.DestroyNow(obj);
		}

		/// <summary>
		/// A child object marks its root as kept here; Unity applies this only to root GameObjects
		/// and warns for others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		/// <summary>
		/// Only components are tested against T, so FindObjectOfType&lt;GameObject&gt;() gives null
		/// here; Unity finds active GameObjects too.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object
		{
			List<GameObject> all = EngineHost.s_Objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				List<Component> cs = go.m_Components;
				for (int j = 0; j < cs.Count; j++)
					if (cs[j] is T found) return found;
			}
			return null;
		}
	}
}
