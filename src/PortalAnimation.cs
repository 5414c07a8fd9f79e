/*
 * Spins the object at 180 degrees per second about its z axis, reversing direction when isReverse
 * is set.
 */
using UnityEngine;

public class PortalAnimation : MonoBehaviour
{
    public bool isReverse;

    void Update()
    {
        gameObject.transform.Rotate((isReverse ? Vector3.back : Vector3.forward) * 180 * Time.deltaTime);
    }
}
