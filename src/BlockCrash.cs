// The burst shown where a piece breaks, in the piece's colour; it goes back to the pool when done.
using UnityEngine;

public class BlockCrash : BMRecycler
{
	public ParticleSystem ps;

	public void Play(Material material, Color color)
	{
		ps.GetComponent<Renderer>().material = material;
		ps.startColor = color;
		ps.Play();
		Invoke("Recycle", ps.duration + ps.startLifetime);
	}

	void Recycle()
	{
		BMPool.Abandon(gameObject);
	}
}
