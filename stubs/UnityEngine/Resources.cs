// Stand-in for Unity's Resources: prefabs come from EngineHost registrations, other assets are blank.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_Assets = new Dictionary<(string, Type), Object>();

		public static Object Load(string path) { return EngineHost.LoadPrefab(path); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return EngineHost.LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(type)) return EngineHost.LoadPrefab(path)?.GetComponent(type);
			Object asset;
			if (s_Assets.TryGetValue((path, type), out asset) && asset != null) return asset;
			// Any path gives a cached blank asset here; Unity gives null when none exists.
			asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path.Substring(path.LastIndexOf('/') + 1);
			s_Assets[(path, type)] = asset;
			return asset;
		}
	}
}
