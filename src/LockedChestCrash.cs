/*
 * Sets the crash particles' material by type, using the type's value to index materials; negative
 * types are skipped.
 */
using UnityEngine;

public class LockedChestCrash : MonoBehaviour {
	public Material[] materials;
	public ParticleSystem ps;

	void Awake(){
	}

	public void ChangeMaterial(CHEST_CRASH_TYPE type){
		if(type<0)
			return;
		ps.GetComponent<Renderer>().material = materials[(int)type];
	}
}
