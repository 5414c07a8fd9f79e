// One cell of the level editor's 9x9 grid.
using UnityEngine;

public class LECell : MonoBehaviour
{
	public Point PT { get; set; }
	public bool isSelectedForSpecialOfferPosition;
}
