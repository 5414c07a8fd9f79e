// The burst shown where a colour block breaks; EffectManager returns it to the pool.
using UnityEngine;

public class ColorBlockCrash : BMRecycler
{
	public ParticleSystem ps;

	public void Play(Material material)
	{
		ps.GetComponent<Renderer>().material = material;
		ps.Play();
	}
}
