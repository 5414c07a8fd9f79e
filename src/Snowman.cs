/*
 * Declares a Panel subtype that adds no members of its own, so it behaves exactly as Panel does.
 */
using UnityEngine;

public class Snowman : Panel
{
}
