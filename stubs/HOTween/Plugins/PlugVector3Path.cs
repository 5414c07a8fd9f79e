// Stand-in for HOTween's PlugVector3Path: a Catmull-Rom curve from the current value through the path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		readonly Vector3[] m_Path;

		public PlugVector3Path(Vector3[] path, PathType pathType)
		{
			m_Path = path;
		}

		internal Func<float, Vector3> Curve(Vector3 start)
		{
			List<Vector3> pts = new List<Vector3> { start };
			foreach (Vector3 v in m_Path)
			{
				Vector3 last = pts[pts.Count - 1];
				if (v.x != last.x || v.y != last.y || v.z != last.z) pts.Add(v);
			}
			int n = pts.Count - 1;
			return t => {
				if (n == 0) return start;
				float x = Mathf.Clamp01(t) * n;
				int i = Math.Min((int)x, n - 1);
				float u = x - i;
				Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, n)];
				return new Vector3(At(p0.x, p1.x, p2.x, p3.x, u), At(p0.y, p1.y, p2.y, p3.y, u), At(p0.z, p1.z, p2.z, p3.z, u));
			};
		}

		static float At(float p0, float p1, float p2, float p3, float u)
		{
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u * u + (3f * p1 - p0 - 3f * p2 + p3) * u * u * u);
		}
	}
}
