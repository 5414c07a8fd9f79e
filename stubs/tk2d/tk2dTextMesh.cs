// Stand-in for 2D Toolkit's tk2dTextMesh: holds the text, colour and scale the game sets.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	public void Commit()
	{
	}
}
