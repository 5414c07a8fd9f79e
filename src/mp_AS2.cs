/*
 * Clickable panel marker that autoscales when enabled and reports clicks with its board point.
 */
using UnityEngine;

public class	PanelTracker	: MonoBehaviour
{
	public	Point						PT			= new Point();
	
	void			OnEnable()
	{
		JMFUtils.autoScale(gameObject);
	}

	void			OnMouseUpAsButton()
	{
		JMFRelay.FireOnClickPanel(PT);
	}
}


public class	SolvingOrder : MonoBehaviour
{
}
