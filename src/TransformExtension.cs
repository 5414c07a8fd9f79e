using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// Transform helpers the game calls as extension methods.
	/// </summary>
	public static class TransformExtension
	{
		public static void SetLocalPositionZ(this Transform transform, float z)
		{
			Vector3 p = transform.localPosition;
			transform.localPosition = new Vector3(p.x, p.y, z);
		}
	}
}
