using System;
using UnityEngine;

/// <summary>
/// A path of cubic Bezier curves joined end to end: points 0-3 make the first curve, 3-6 the next,
/// and a shorter tail makes a quadratic or straight piece. Points are relative to this object.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points;

	static readonly Vector3[] verticalLine = { Vector3.zero, new Vector3(0f, -80f, 0f) };

	/// <summary>
	/// The point at this share (0..1) of the path's length, so equal steps are equal distances.
	/// </summary>
	public Vector3 GetPointByDistance(float distance)
	{
		var p = points != null && points.Length > 1 ? points : verticalLine;
		int steps = 32 * p.Length;
		var lengths = new float[steps + 1];
		Vector3 prev = GetPoint(p, 0f);
		for (int i = 1; i <= steps; i++) {
			Vector3 cur = GetPoint(p, (float)i / steps);
			lengths[i] = lengths[i - 1] + (cur - prev).magnitude;
			prev = cur;
		}

		float target = Mathf.Clamp01(distance) * lengths[steps];
		int k = 1;
		while (k < steps && lengths[k] < target) {
			k++;
		}
		float span = lengths[k] - lengths[k - 1];
		float f = span > 0f ? (target - lengths[k - 1]) / span : 0f;
		return transform.position + GetPoint(p, (k - 1 + f) / steps);
	}

	static Vector3 GetPoint(Vector3[] p, float t)
	{
		int curves = (p.Length + 1) / 3;
		float s = Mathf.Clamp01(t) * curves;
		int c = Mathf.Min((int)s, curves - 1);
		int start = c * 3;
		var q = new Vector3[Mathf.Min(start + 3, p.Length - 1) - start + 1];
		Array.Copy(p, start, q, 0, q.Length);
		for (int r = q.Length - 1; r > 0; r--) {
			for (int j = 0; j < r; j++) {
				q[j] = Vector3.LerpUnclamped(q[j], q[j + 1], s - c);
			}
		}
		return q[0];
	}
}
