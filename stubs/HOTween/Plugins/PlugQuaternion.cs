// Stand-in for HOTween's PlugQuaternion: a rotation given in Euler angles, with its own easing.
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public class PlugQuaternion
	{
		internal Vector3 m_End;
		internal EaseType m_Ease;
		internal bool m_Beyond360;

		public PlugQuaternion(Vector3 endVal, EaseType easeType)
		{
			m_End = endVal;
			m_Ease = easeType;
		}

		public PlugQuaternion Beyond360()
		{
			m_Beyond360 = true;
			return this;
		}
	}
}
