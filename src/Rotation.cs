/*
 * Spins its object about the local z axis at 100 × speed degrees per second, so a speed of 0.5
 * gives 50. Setting mirror reverses the direction.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{

    public float speed;
    public bool mirror;

    // Update is called once per frame
    void Update()
    {
        if (mirror)
        {
            transform.Rotate(Vector3.forward * Time.deltaTime * 100.0f * speed, Space.Self);
        } 
        else
        {
            transform.Rotate(-Vector3.forward * Time.deltaTime * 100.0f * speed, Space.Self);
        }
    }
}
