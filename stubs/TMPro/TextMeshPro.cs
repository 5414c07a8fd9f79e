// Stand-in for TextMesh Pro's TextMeshPro: holds the text the game sets.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
	}
}
