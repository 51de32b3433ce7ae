// Stand-in for the point-force physics plug-in: PointForceComponent pulls the other bodies toward its object each physics step.
using UnityEngine;

/// <summary>While enabled and active, each physics step adds direction x Force x dt to the velocity of
/// every other active non-kinematic Rigidbody2D.</summary>
public class PointForceComponent : MonoBehaviour
{
    public float Force;

    void OnEnable()
    {
        Physics2D.Stepped -= Pull;
        Physics2D.Stepped += Pull;
    }

    void OnDisable()
    {
        Physics2D.Stepped -= Pull;
    }

    void OnDestroy()
    {
        Physics2D.Stepped -= Pull;
    }

    void Pull(float dt)
    {
        if (!this || !enabled || !gameObject.activeInHierarchy)
        {
            return;
        }
        Vector2 here = transform.position;
        foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody2D)))
        {
            Rigidbody2D body = (Rigidbody2D)o;
            if (body.isKinematic || body.gameObject == gameObject)
            {
                continue;
            }
            Vector2 direction = (here - (Vector2)body.transform.position).normalized;
            body.velocity += direction * Force * dt;
        }
    }
}
