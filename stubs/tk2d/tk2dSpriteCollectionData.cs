// Stand-in for 2D Toolkit's tk2dSpriteCollectionData: a sprite collection, held by reference only.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
