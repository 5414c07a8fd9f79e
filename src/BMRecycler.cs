// A pooled behaviour: BMPool calls Reset when it hands the object out and Release when it takes it back.
using UnityEngine;

public class BMRecycler : MonoBehaviour
{
	public virtual void Reset()
	{
	}

	public virtual void Release()
	{
	}
}
