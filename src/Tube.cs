/*
 * Block subtype that adds no fields or methods to Block.
 */
using UnityEngine;

public class Tube : Block
{

}
