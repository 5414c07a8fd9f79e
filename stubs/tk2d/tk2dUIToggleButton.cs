// Stand-in for 2D Toolkit's tk2dUIToggleButton: holds whether it is on.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn { get; set; }
}
