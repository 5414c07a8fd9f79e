// Stand-in-only: method lookup by name and Unity's SendMessage delivery.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			MethodInfo found;
			if (s_Cache.TryGetValue((type, name, paramCount), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
				}
			}
			s_Cache[(type, name, paramCount)] = found;
			return found;
		}

		static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool received = false;
			Component[] cs = go.m_Components.ToArray();
			for (int i = 0; i < cs.Length; i++)
			{
				if (!(cs[i] is MonoBehaviour mb) || mb.m_Destroyed) continue;
				Type type = mb.GetType();
				MethodInfo m = FindMethod(type, name, hasValue ? 1 : 0) ?? FindMethod(type, name, hasValue ? 0 : 1);
				if (m == null) continue;
				received = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				try
				{
					m.Invoke(mb, args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				catch (ArgumentException)
				{
					Debug.LogError("Failed to call function " + name + " of class " + type.Name);
				}
			}
			return received;
		}

		static void Check(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			Check(Deliver(go, name, value, hasValue), name, options);
		}

	}
}
