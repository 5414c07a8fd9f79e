// Pools GameObjects by name; a new one is instantiated from the prefab at Resources "Prefabs/<name>".
using System.Collections.Generic;
using UnityEngine;

public static class BMPool
{
	static readonly Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
	static readonly HashSet<GameObject> idle = new HashSet<GameObject>();

	static BMPool()
	{
		EngineHost.OnReset += () => {
			pools.Clear();
			idle.Clear();
		};
	}

	/// <summary>
	/// Takes a free object of that name (skipping ones destroyed with their scene), activates it
	/// under parent, keeping its local values, and resets its recyclers.
	/// </summary>
	public static GameObject GetItem(string name, Transform parent = null)
	{
		GameObject go = null;
		List<GameObject> list;
		if (pools.TryGetValue(name, out list)) {
			while (go == null && list.Count > 0) {
				go = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				idle.Remove(go);
			}
		}
		if (go == null) {
			go = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + name));
			go.name = name;
		}
		go.transform.SetParent(parent, false);
		go.SetActive(true);
		foreach (BMRecycler recycler in go.GetComponents<BMRecycler>()) {
			recycler.Reset();
		}
		return go;
	}

	public static T GetItem<T>(string name, Transform parent = null) where T : Component
	{
		return GetItem(name, parent).GetComponent<T>();
	}

	/// <summary>
	/// Releases the recyclers (which may rename the object back to its pool name), deactivates the
	/// object and files it under its name. An object already in the pool is left alone.
	/// </summary>
	public static void Abandon(GameObject go)
	{
		if (!idle.Add(go)) {
			return;
		}
		foreach (BMRecycler recycler in go.GetComponents<BMRecycler>()) {
			recycler.Release();
		}
		go.SetActive(false);
		List<GameObject> list;
		if (!pools.TryGetValue(go.name, out list)) {
			list = new List<GameObject>();
			pools.Add(go.name, list);
		}
		list.Add(go);
	}
}
