/*
 * Destroys its object once the attached particle system has no live particles left; with no
 * particle system it never does.
 */
using UnityEngine;

public class ParticlesDelete : MonoBehaviour
{
    private ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
    }

    void LateUpdate()
    {
        if (ps && !ps.IsAlive())
        {
            Destroy(gameObject);
        }
    }
}
