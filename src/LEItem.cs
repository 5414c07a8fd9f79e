// A palette item of the level editor (piece, panel, shade, portal...).
using UnityEngine;

public class LEItem : MonoBehaviour
{
}
