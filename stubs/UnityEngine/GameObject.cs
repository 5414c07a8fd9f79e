// Stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_KeepOnLoad;
		internal bool m_Inert;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_Inert = EngineHost.s_PrefabDepth > 0;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!m_Inert) EngineHost.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is kept as the tag here; Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string t) { return m_Tag == t; }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) EngineHost.ActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = Component.Create(type, this);
			m_Components.Add(c);
			c.OnAdded();
			EngineHost.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
				if (type.IsInstanceOfType(m_Components[i]) && !m_Components[i].m_Destroyed) return m_Components[i];
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(this, typeof(T), list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, list, true, includeInactive);
			return list.Count > 0 ? list[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, typeof(T), list, true, includeInactive);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, Type type, List<T> list, bool deep, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			List<Component> cs = go.m_Components;
			for (int i = 0; i < cs.Count; i++)
				if (type.IsInstanceOfType(cs[i]) && !cs[i].m_Destroyed) list.Add((T)(object)cs[i]);
			if (!deep) return;
			List<Transform> ch = go.m_Transform.m_Children;
			for (int i = 0; i < ch.Count; i++) Collect(ch[i].m_GameObject, type, list, true, includeInactive);
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool absolute = name.StartsWith("/");
			string last = parts[parts.Length - 1];
			List<GameObject> all = EngineHost.s_Objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (go.name != last || go.m_Destroyed || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				bool ok = true;
				for (int p = parts.Length - 2; p >= (absolute ? 1 : 0); p--)
				{
					t = t.m_Parent;
					if (t == null || t.name != parts[p]) { ok = false; break; }
				}
				if (ok && (!absolute || t.m_Parent == null)) return go;
			}
			return null;
		}

	}
}
