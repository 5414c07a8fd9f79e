// The level editor's level-wide settings.
using UnityEngine;

public class EditLevelConditions : MonoBehaviour
{
	public int levelIndex;
}
