// Stand-in for 2D Toolkit's tk2dCamera: a 720x1280 portrait screen at 100 pixels per world unit.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public tk2dCamera InheritConfig { get; set; }

	public Rect ScreenExtents { get { return new Rect(-3.6f, -6.4f, 7.2f, 12.8f); } }
}
