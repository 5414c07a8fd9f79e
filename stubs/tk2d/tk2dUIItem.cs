// Stand-in for 2D Toolkit's tk2dUIItem: a button; SimulateClick is a press.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnDownUIItem;

	public void SimulateClick()
	{
		if (OnDownUIItem != null) OnDownUIItem(this);
	}
}
