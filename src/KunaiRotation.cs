using UnityEngine;

/// <summary>
/// The speeds are in degrees per second about the local axes. Scaling by deltaTime keeps the spin
/// independent of frame rate.
/// </summary>
public class KunaiRotation : MonoBehaviour {
    public float xSpeed = 0.0f;
    public float ySpeed = 0.0f;
    public float zSpeed = 0.0f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        this.gameObject.transform.Rotate(xSpeed * Time.deltaTime, ySpeed * Time.deltaTime, zSpeed * Time.deltaTime);
	}
}
