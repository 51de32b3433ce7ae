/*
 * Moves its object on a damped spring toward x = 0, y = 0. Shake adds an impulse to the velocity,
 * and FixedUpdate lets the motion swing and settle.
 */
using UnityEngine;

public class ScreenShaker : MonoBehaviour 
{
    public float Drag = 6.0f;
    public float Elasticity = 200.0f;

    Vector3 position = Vector3.zero;
    Vector3 velocity = Vector3.zero;

    void Awake () 
    {

    }

    void Start () 
    {
        // z keeps its starting value, while x and y are pulled toward zero rather than back to
        // where the object began.
        position = transform.position;
    }
	
	void FixedUpdate () 
    {
        // Damped spring: Elasticity pulls back, Drag bleeds off velocity, both per second.
        velocity.x -= (position.x * Elasticity + velocity.x * Drag) * Time.deltaTime;
        velocity.y -= (position.y * Elasticity + velocity.y * Drag) * Time.deltaTime;
        
        // Worked step with dt 0.02: x = 0.1 and v = 0 give v = -0.4, then x = 0.092.
        position.x += velocity.x * Time.deltaTime;
        position.y += velocity.y * Time.deltaTime;
        
        transform.position = position;
    }
	
    public void Shake (Vector3 power)
    {
        velocity.x += power.x;
        velocity.y += power.y;
    }
}
