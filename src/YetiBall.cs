/*
 * Keeps a static count of enabled YetiBall blocks, raised on enable and lowered on disable.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using PriveLio.RefactorItems;


public class YetiBall : Block
{
    public static int TotalCount { get; private set;}

    void OnEnable() 
    {
        TotalCount++;
    }

    void OnDisable() 
    {
        TotalCount--;
    }
}
