/*
 * Plays a pooled group of particle systems on the Particle sorting layer and returns it to the
 * pool once the longest one has had time to finish.
 */
using UnityEngine;

public class ParticlePlayer : BMRecycler {
    public ParticleSystem[] particleSystems;
    public ParticleSystem[] subParticleSystems;

    private void Awake()
    {
        foreach (ParticleSystem _ps in particleSystems)
            _ps.GetComponent<Renderer>().sortingLayerName = "Particle";

        foreach (ParticleSystem _subPs in subParticleSystems)
            _subPs.GetComponent<Renderer>().sortingLayerName = "Particle";
    }
   
    public float Play()
    {
        float maxPlayTime = 0f;
        foreach (ParticleSystem _ps in particleSystems)
        {
            _ps.Play();

            maxPlayTime = Mathf.Max(maxPlayTime, _ps.duration + _ps.startLifetime);
        }

        // The delay is the largest duration plus start lifetime. For example, systems of 1+0.5 and
        // 0.8+1 seconds give 1.8 seconds.
        Invoke("Recycle", maxPlayTime);

        return maxPlayTime;
    }

    void Recycle()
    {
        BMPool.Abandon(gameObject);
    }
}
