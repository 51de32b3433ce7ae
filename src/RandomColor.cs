/*
 * Every 5 to 9 seconds, gives each child particle system its own random start color.
 */
using UnityEngine;
using System.Collections;

public class RandomColor : MonoBehaviour
{

    private ParticleSystem[] ps;
    private Color newColor;
    private bool change = true;

    void Start()
    {
        ps = GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        // The coroutine clears this flag before it waits, so only one color change is pending at a
        // time.
        if (change)
        {
            StartCoroutine(ChangeColor());
        }
    }

    IEnumerator ChangeColor()
    {
        change = false;
        // The integer Range excludes its upper bound, so the wait is a whole number of seconds
        // from 5 to 9.
        yield return new WaitForSeconds(UnityEngine.Random.Range(5, 10));

        foreach (ParticleSystem psc in ps)
        {
            psc.startColor = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
        }

        change = true;
    }

}
