/*
 * Pooled object type that adds nothing to its BMRecycler base class.
 */
using UnityEngine;

public class IcelBall : BMRecycler
{

}
