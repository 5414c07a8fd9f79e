// Stand-in-only: Instantiate's copy of an object tree, re-pointing references inside the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CreateTree(srcGo, map, pairs);
			Transform rt = root.transform, st = srcGo.transform;
			rt.SetParent(parent, false);
			rt.localScale = st.localScale;
			if (parent != null)
			{
				rt.localPosition = st.localPosition;
				rt.localRotation = st.localRotation;
			}
			else
			{
				rt.position = st.position;
				rt.rotation = st.rotation;
			}
			root.name = srcGo.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.m_ActiveSelf = srcGo.m_ActiveSelf;
			for (int i = 1; i < pairs.Count; i += 2) EngineHost.ComponentAdded(pairs[i]);
			object result;
			map.TryGetValue(original, out result);
			return (Object)result;
		}

		static GameObject CreateTree(GameObject src, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = false;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			for (int i = 1; i < src.m_Components.Count; i++)
			{
				Component sc = src.m_Components[i];
				Component c = Component.Create(sc.GetType(), go);
				go.m_Components.Add(c);
				map[sc] = c;
				pairs.Add(sc);
				pairs.Add(c);
			}
			List<Transform> ch = src.transform.m_Children;
			for (int i = 0; i < ch.Count; i++)
			{
				Transform s = ch[i];
				GameObject child = CreateTree(s.m_GameObject, map, pairs);
				Transform t = child.transform;
				t.m_Parent = go.transform;
				go.transform.m_Children.Add(t);
				t.localPosition = s.localPosition;
				t.localRotation = s.localRotation;
				t.localScale = s.localScale;
				child.m_ActiveSelf = s.m_GameObject.m_ActiveSelf;
			}
			return go;
		}

		static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				// Private fields are copied as well, where Unity's Instantiate copies only
				// serialized fields; readonly, constant and delegate fields keep their constructor
				// values.
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsInitOnly && !f.IsLiteral && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
			FieldInfo[] fields = GetFields(src.GetType());
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo f = fields[i];
				object v = f.GetValue(src);
				bool copied;
				object nv = CopyValue(v, map, 0, out copied);
				if (copied) f.SetValue(dst, nv);
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth, out bool copied)
		{
			copied = true;
			if (v == null || v is string) return v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			object mapped;
			if (v is Object)
				return map.TryGetValue(v, out mapped) ? mapped : v;
			if (t.IsValueType) return v;
			// Past nesting depth 8 a reference field is not copied, so the clone keeps whatever
			// its constructor set.
			if (depth > 8)
			{
				copied = false;
				return null;
			}
			if (v is Array arr && arr.Rank == 1)
			{
				Type et = t.GetElementType();
				if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return arr.Clone();
				Array na = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					bool ok;
					object e = CopyValue(arr.GetValue(i), map, depth + 1, out ok);
					na.SetValue(ok ? e : arr.GetValue(i), i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, nl = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					bool ok;
					object e = CopyValue(item, map, depth + 1, out ok);
					nl.Add(ok ? e : item);
				}
				return nl;
			}
			if (Placeholders.IsSerializableClass(t))
			{
				// The map keeps an instance shared by several fields shared in the clone, whereas
				// Unity's serializer gives each field of a plain serializable class its own copy.
				if (map.TryGetValue(v, out mapped)) return mapped;
				object copy = Activator.CreateInstance(t, true);
				map[v] = copy;
				FieldInfo[] fields = GetFields(t);
				for (int i = 0; i < fields.Length; i++)
				{
					bool ok;
					object e = CopyValue(fields[i].GetValue(v), map, depth + 1, out ok);
					if (ok) fields[i].SetValue(copy, e);
				}
				return copy;
			}
			copied = false;
			return null;
		}
	}
}
