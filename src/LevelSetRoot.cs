// The cheat selector that switches the level data set between A and B.
using System;
using UnityEngine;

public class LevelSetRoot : MonoBehaviour
{
	public static LevelSetRoot Instance;

	void Awake()
	{
		Instance = this;
	}

	public void Toggle(Action onChanged)
	{
		Data.DataContainer<Data.Root>.SetPostfix(Data.DataContainer<Data.Root>.GetPostfix() == "A" ? "B" : "A");
		if( onChanged != null ) {
			onChanged();
		}
	}
}
