// Stand-in for Unity's Scene: the loaded scene's name and root objects.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string m_Name;

		internal Scene(string name) { m_Name = name; }

		public string name { get { return m_Name ?? ""; } }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			List<GameObject> all = EngineHost.s_Objects;
			for (int i = 0; i < all.Count; i++)
			{
				GameObject go = all[i];
				if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_KeepOnLoad) roots.Add(go);
			}
			return roots.ToArray();
		}
	}
}
