/*
 * A Panel subtype with no members; all behaviour comes from Panel.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using PriveLio.RefactorItems;


public class YetiCave : Panel
{
}
