// Stand-in for 2D Toolkit's tk2dBaseSprite: holds the sprite name, colour and scale the game sets.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string spriteName;

	public tk2dSpriteCollectionData Collection { get; set; }

	public void SetSprite(string spriteName)
	{
		this.spriteName = spriteName;
	}
}
