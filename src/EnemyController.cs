/*
 * Drives an enemy ball: it spins the sprite, keeps a launched ball moving at exactly maxSpeed and
 * never too flat, and removes clones once the game stops. Update copies the running state into
 * hasBeenLaunched before PhysicsController uses it. A collision with the player starts death
 * handling and counts the death, and every collision tells GenerationController whether the stored
 * enemy and player colors match. The object named exactly Enemy also times how long the player
 * stays within 6 units.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class EnemyController : MonoBehaviour
{
    public float MinimumVerticalMovement;
    public float maxSpeed = 10;
    public float rotationSpeed = 1;
    [HideInInspector]
    public bool hasBeenLaunched;
    GameObject player;
    GameObject current_ball;
    public GameObject enemyDeath;
    GenerationController generationController;
    bool readyToBoom;
    float time;
    public int duetTime = 20;
    // Use this for initialization
    void Start ()
    {
        generationController = GameObject.FindWithTag("GameController").GetComponent<GenerationController>();
        player = GameObject.FindWithTag("Player");
    }

    //Responsible for all physics-related stuff Sometimes Kappa. Changes ball's direction to opposite direction. Increases speed by clamping it. Small help for player.
    public void PhysicsController()
    {
        //Simulates physically correct rotation of sprites (of balls) when they move (-_-)   
        transform.RotateAround(transform.position, transform.forward, Time.deltaTime * 50f * rotationSpeed);

        if (hasBeenLaunched)
        {
            //Small help for player if he knows it or not (o_0)
            Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
            float speed = velocity.magnitude;
            velocity.Normalize();
            // With MinimumVerticalMovement 0.2, a unit direction (0.999, 0.05) becomes (0.8, 0.2),
            // then about (0.97, 0.24). A zero velocity also lands here, since y 0 counts as
            // non-negative, and is pushed up and right.
            if (velocity.y < MinimumVerticalMovement && velocity.y > -MinimumVerticalMovement)
            {
                velocity.y = velocity.y < 0 ? -MinimumVerticalMovement : MinimumVerticalMovement;
                // x is set to 1 minus the minimum, then the direction is made unit length again.
                velocity.x = velocity.x < 0 ? -1f + MinimumVerticalMovement : 1f - MinimumVerticalMovement;
                velocity.Normalize();
                GetComponent<Rigidbody2D>().velocity = velocity * speed;
            }

            //Prevent from slow speed (^_^)
            if (speed < maxSpeed || speed > maxSpeed)
            {
                // Clamping between two equal bounds sets speed to maxSpeed, and velocity still
                // holds the unit direction, so the ball leaves each frame at exactly maxSpeed.
                speed = Mathf.Clamp(speed, maxSpeed, maxSpeed);
                GetComponent<Rigidbody2D>().velocity = velocity * speed;
            }
        }
    }



    void Update()
    {
        hasBeenLaunched = CharacterControllerScript.gameIsRunning;

        PhysicsController();

        if (!hasBeenLaunched)
        {
            if (gameObject.name.Contains("Clone"))
            {
                Destroy(gameObject);
            }
        }
        else if (gameObject.name == "Enemy")
        {
            if (Vector2.Distance(transform.position, player.transform.position) <= 6)
            {
                time += Time.deltaTime;
                // RoundToInt makes this true on every frame with time from about 19.5 to 20.5 when
                // duetTime is 20, so the flag may be saved more than once.
                if (Mathf.RoundToInt(time) == duetTime)
                {
                    ObscuredPrefs.SetBool("DUET", true);
                }
            }
            else
                time = 0;
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" && hasBeenLaunched)
        {
            CharacterControllerScript.isSuicid = false;
            player.GetComponent<CharacterControllerScript>().DeathAnalyser();            
            ObscuredPrefs.SetInt("Deaths", ObscuredPrefs.GetInt("Deaths") + 1);
            if (!CharacterControllerScript.isDead)
            {
                GetComponent<Rigidbody2D>().isKinematic = true;
            }            
        }
        // Runs for any collision, not only one with the player.
        if (ObscuredPrefs.GetColor("EnemyColor") == ObscuredPrefs.GetColor("PlayerColor"))
        {
            generationController.BackController(true);
        }
        else
        {
            generationController.BackController(false);
        }
    }

    public void Boom()
    {
        GameObject ddps = Instantiate(enemyDeath, transform.position, Quaternion.identity) as GameObject;

        if (ObscuredPrefs.GetBool("Inverted"))
        {
            ddps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", InvertColor(ObscuredPrefs.GetColor("EnemyColor")));
        }
        else
        {
            ddps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", ObscuredPrefs.GetColor("EnemyColor"));
        }
    }

    Color InvertColor(Color color)
    {
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }

    public void Launch()
    {
        //Generate balls in random direction
        Vector2 velocity = new Vector2(Random.Range(-360, 360), Mathf.Abs(Random.Range(-180, 180)));
        // Random.Range with int bounds excludes the upper bound, so x is in -360..359 and y in
        // 0..180, giving a level or upward launch. If both come out 0 the velocity stays zero
        // until PhysicsController pushes it.
        velocity = velocity.normalized * maxSpeed;
        GetComponent<Rigidbody2D>().velocity = velocity;
    }
}
