using UnityEngine;

// The game's fill bar (not part of 2D Toolkit): a fill sprite shown Percent (0-100) full.
public class tk2dProgress : MonoBehaviour
{
	public float Percent;
	public string spriteName;
}
