/*
 * Keeps a bonus spinning and moving at a constant speed. Launch sets a random direction at
 * maxSpeed, and each physics step scales the velocity back to maxSpeed. When enabled, each step
 * also stops the direction from getting too flat.
 */
using UnityEngine;

public class BonusPhysics : MonoBehaviour {
	
    public float MinimumVerticalMovement = 0.0F;
    public float maxSpeed = 5.0F;
    public float rotationSpeed = 1.0F;

	// Use this for initialization
	void Start () {
		Launch ();
	}

	void FixedUpdate () 
	{
		transform.RotateAround(transform.position, transform.forward, Time.deltaTime * 50 * rotationSpeed);
		
		Vector2 v = this.GetComponent<Rigidbody2D>().velocity;
		float mag = v.magnitude;
		v.Normalize();
		// At the default of 0 this test can never hold, so the branch is off. At 0.2, a flat
		// heading becomes (±0.8, ±0.2) before it is scaled.
		if(v.y > -MinimumVerticalMovement && v.y < MinimumVerticalMovement)
		{
			v.y = v.y<0? -MinimumVerticalMovement: MinimumVerticalMovement;
			v.x = v.x<0? -1+MinimumVerticalMovement: 1-MinimumVerticalMovement;
			this.GetComponent<Rigidbody2D>().velocity = v * mag;
		}
		
		if(mag < maxSpeed || mag > maxSpeed)
		{
			// The two bounds are equal, so the clamp returns maxSpeed for any magnitude.
			mag = Mathf.Clamp(mag, maxSpeed, maxSpeed);
			this.GetComponent<Rigidbody2D>().velocity = v * mag;
		}
	}

	public void Launch()
	{
		// The integer Range excludes 180, so each component is from -180 to 179 before
		// normalising.
		Vector2 dir = new Vector2(Random.Range(-180, 180), Random.Range(-180, 180));
		dir = dir.normalized * maxSpeed;
		this.GetComponent<Rigidbody2D>().velocity = dir;
	}
}
