// Stand-in for 2D Toolkit's tk2dUIScrollableArea: a vertical scroll that moves its content container.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float ContentLength;
	public float VisibleAreaLength;
	float m_Value;

	public float Value
	{
		get { return m_Value; }
		set
		{
			m_Value = Mathf.Clamp01(value);
			Vector3 p = contentContainer.transform.localPosition;
			p.y = m_Value * (ContentLength - VisibleAreaLength);
			contentContainer.transform.localPosition = p;
		}
	}
}
