/*
 * Finds the scene's ScreenShaker once at Start, then passes the relative velocity of each 2D
 * collision to it as a shake impulse.
 */
using UnityEngine;

public class ScreenShakerNotifier : MonoBehaviour
{
    private ScreenShaker shaker;

    void Start()
    {
        shaker = FindObjectOfType(typeof(ScreenShaker)) as ScreenShaker;
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        // Shake from the collision
        shaker.Shake(c.relativeVelocity);
    }
}
