/*
 * Declares a Block subtype that adds no members of its own, so it behaves exactly as Block does.
 */
using UnityEngine;

public class Sandbox : Block
{
}
