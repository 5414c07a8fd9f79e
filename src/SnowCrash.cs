/*
 * Sets the particle renderer's material to the entry indexed by the crash type's integer value.
 */
using UnityEngine;

public class SnowCrash : MonoBehaviour
{
    public Material[] materials;
    public ParticleSystem ps;

    void Awake()
    {
    }

    public void ChangeMaterial(SNOW_CRASH_TYPE type)
    {
        ps.GetComponent<Renderer>().material = materials[(int)type];
    }
}
