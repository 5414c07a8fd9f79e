// Stand-in-only: the blank values a Unity scene gives public or [SerializeField] fields left unset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Placeholders
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static void Fill(List<Component> built)
		{
			Dictionary<Component, int> depth = new Dictionary<Component, int>();
			for (int i = 0; i < built.Count; i++)
			{
				Component c = built[i];
				int d;
				depth.TryGetValue(c, out d);
				if (d >= 2 || c.m_Destroyed) continue;
				int start = built.Count;
				FillObject(c, c, 0);
				for (int j = start; j < built.Count; j++) depth[built[j]] = d + 1;
			}
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(object).Assembly && t.GetConstructor(Flags, null, Type.EmptyTypes, null) != null;
		}

		static bool IsElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializableClass(t)
				|| (t.IsValueType && (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine"));
		}

		static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] fields;
			if (s_Fields.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) list.Add(f);
				}
			}
			fields = list.ToArray();
			s_Fields[type] = fields;
			return fields;
		}

		static void FillObject(object target, Component owner, int nest)
		{
			FieldInfo[] fields = GetFields(target.GetType());
			for (int i = 0; i < fields.Length; i++)
			{
				FieldInfo f = fields[i];
				object v = f.GetValue(target);
				Type ft = f.FieldType;
				if (v == null)
				{
					v = Blank(ft, f.Name, owner, nest);
					if (v != null) f.SetValue(target, v);
				}
				else if (nest < 6)
				{
					FillNested(v, owner, nest);
				}
			}
		}

		static void FillNested(object v, Component owner, int nest)
		{
			Type t = v.GetType();
			if (IsSerializableClass(t))
			{
				FillObject(v, owner, nest + 1);
				return;
			}
			IList list = v as IList;
			if (list == null || v is string) return;
			Type et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
			if (et == null || !IsSerializableClass(et)) return;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null) list[i] = Activator.CreateInstance(et, true);
				FillObject(list[i], owner, nest + 1);
			}
		}

		static object Blank(Type ft, string name, Component owner, int nest)
		{
			if (ft == typeof(string)) return "";
			if (ft.IsArray && ft.GetArrayRank() == 1 && IsElement(ft.GetElementType())) return Array.CreateInstance(ft.GetElementType(), 0);
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsElement(ft.GetGenericArguments()[0])) return Activator.CreateInstance(ft);
			if (IsSerializableClass(ft))
			{
				object o = Activator.CreateInstance(ft, true);
				FillObject(o, owner, nest + 1);
				return o;
			}
			// Unset GameObject, Transform and component fields get a new child object named after
			// the field here, and unset asset fields get a blank asset; in a Unity scene such
			// references stay null.
			if (nest > 0 || ft.IsAbstract || !typeof(Object).IsAssignableFrom(ft)) return null;
			if (ft == typeof(GameObject)) return Child(owner, name);
			if (ft == typeof(Transform)) return Child(owner, name).transform;
			if (typeof(Component).IsAssignableFrom(ft)) return Child(owner, name).AddComponent(ft);
			if (ft.GetConstructor(Flags, null, Type.EmptyTypes, null) == null) return null;
			Object asset = (Object)Activator.CreateInstance(ft, true);
			asset.name = name;
			return asset;
		}

		static GameObject Child(Component owner, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}
