/*
 * Makes objects whose name contains Clone disappear by chance: every destroyTimeRepeat seconds a
 * dice roll may burst one into colored particles, remove it and double maxSpeed on every object
 * tagged Enemy. Update starts the roll, and the canRepeat flag keeps only one roll pending at a
 * time.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class DestroyDublicate : MonoBehaviour
{

    public GameObject enemyDeathParticle;
    bool canRepeat;
    public float destroyTimeRepeat = 3f;
	void Start () {
        canRepeat = true;
    }
	void Update () {
        if (gameObject.name.Contains("Clone") && canRepeat)
        {
            StartCoroutine(DestroyEnemy());
        }        
	}

    public IEnumerator DestroyEnemy()
    {
        canRepeat = false;
        yield return new WaitForSeconds(destroyTimeRepeat);
        // Two six-sided rolls sum to 2..12; sums 4, 5, 9 and 10 cover 14 of the 36 outcomes, about
        // 39% per roll.
        int generator = Random.Range(1, 7) + Random.Range(1, 7);
        if ((generator >= 4 && generator <= 5) || (generator >= 9 && generator <= 10))
        {
            GameObject ddps = Instantiate(enemyDeathParticle, transform.position, Quaternion.identity) as GameObject;

            if (ObscuredPrefs.GetBool("Inverted"))
            {
                ddps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", InvertColor(ObscuredPrefs.GetColor("EnemyColor")));
            }
            else
            {
                ddps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", ObscuredPrefs.GetColor("EnemyColor"));
            }

            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

            foreach (GameObject enemy in enemies)
            {
                enemy.GetComponent<EnemyController>().maxSpeed = enemy.GetComponent<EnemyController>().maxSpeed * 2;
            }
            Destroy(gameObject);
        }
        // Destroy takes effect at frame end, so this still runs and lets Update schedule the next
        // roll.
        canRepeat = true;
    }

    Color InvertColor(Color color)
    {
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }
}
