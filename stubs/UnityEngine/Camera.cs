// Stand-in for Unity's Camera: an orthographic camera over the 720 x 1280 screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();

		float m_Aspect = -1f;

		public Camera() { s_All.Add(this); }

		public static Camera main
		{
			get
			{
				Camera first = null;
				for (int i = s_All.Count - 1; i >= 0; i--)
				{
					Camera c = s_All[i];
					if (c.m_Destroyed) { s_All.RemoveAt(i); continue; }
					if (c.m_GameObject == null || c.m_GameObject.m_Inert || !c.isActiveAndEnabled) continue;
					if (c.m_GameObject.CompareTag("MainCamera")) first = c;
				}
				if (first != null) return first;
				// With no active camera tagged MainCamera, this falls back to the first active
				// camera, where Unity returns null.
				for (int i = 0; i < s_All.Count; i++)
				{
					Camera c = s_All[i];
					if (c.m_GameObject != null && !c.m_GameObject.m_Inert && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; } set { m_Aspect = value; } }
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 6.4f;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		}

		/// <summary>
		/// Ignores the camera's rotation and always projects orthographically, even with
		/// orthographic false, unlike Unity, which uses the camera's full view and projection.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(c.x + (p.x - 0.5f) * 2f * h * aspect, c.y + (p.y - 0.5f) * 2f * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(((p.x - c.x) / (2f * h * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2f * h) + 0.5f) * Screen.height, p.z - c.z);
		}
	}
}
