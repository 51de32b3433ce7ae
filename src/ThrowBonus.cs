/*
 * Once the enemy on this object is launched, spawns a bonus after a random delay, sends it Launch
 * and removes it ten seconds later, after which the cycle can repeat.
 */
using UnityEngine;
using System.Collections;

public class ThrowBonus : MonoBehaviour {

    public GameObject bonus;

    bool haveBonus;

    GameObject bonus_clone;



	// Use this for initialization
	void Start () {
        if (!name.Contains("Clone"))
        {
            haveBonus = false;
        }
        
	}
	
	// Update is called once per frame
	void Update () {

        if (!haveBonus && GetComponent<EnemyController>().hasBeenLaunched)
        {
            // Integer Random.Range excludes its maximum, so the delay is a whole 5 to 24 seconds;
            // haveBonus, set first thing in StartBonus, stops Update from starting another.
            StartCoroutine(StartBonus(Random.Range(5,25)));
        }
	}

    IEnumerator StartBonus(float time)
    {
        haveBonus = true;
        yield return new WaitForSeconds(time);
        // Started before the spawn, so the ten-second lifetime counts from the moment the bonus
        // appears.
        StartCoroutine(DestroyBonus());
        bonus_clone = (GameObject)Instantiate(bonus, transform.position, Quaternion.identity);
        bonus_clone.SendMessage("Launch");

    }

    IEnumerator DestroyBonus()
    {
        yield return new WaitForSeconds(10);
        haveBonus = false;
        Destroy(bonus_clone);
    }

}
