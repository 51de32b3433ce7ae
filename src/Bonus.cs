/*
 * Drives a collectible that flips between a good and a bad colour and reacts when the player
 * touches it. Start picks the colours and a random flip delay. Multiplier 32 forces bad and 1
 * forces good, and both go straight to ChangeAndDestroy; otherwise Start picks a random state and
 * begins the ChangeBonus chain, which also ends in ChangeAndDestroy. A player collision changes
 * the multiplier through CharacterControllerScript, bumps stored counters, blinks the text and
 * background and destroys the bonus. Static fields carry a countdown of bad hits across instances.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DarkTonic.MasterAudio;

using CodeStage.AntiCheat.ObscuredTypes;

public class Bonus : MonoBehaviour {

	public enum States {
		Good,
		Bad
	}

	private ParticleSystem[] allParticles;
	private SpriteRenderer sr;

	public States currentState;
	private Color goodColor;
	private Color badColor;

	private PlaylistController soundController;

	private Animator animController;
	
	private bool colorChanged;

	private int changes;
	
	private int[] animScales = new int[]{1, 2, 4}; 
	private float currentSpeed = 1F;
	
	public int maxChangesCount = 4;

	public GameObject addText;

	public GameObject goodBonusPS;
	public GameObject badBonusPS;

	/// <summary>
	/// These are static, so the countdown and its switch carry over from one bonus to the next, and
	/// only a good hit resets them.
	/// </summary>
	private static bool canCheckBadBonusToAch;
	public static int BadBonusesToAch = 5;

	// Use this for initialization
	void Start () {
		changes = 0;
		allParticles = GetComponentsInChildren<ParticleSystem> ();
		sr = GetComponent<SpriteRenderer> ();
		
		animController = GetComponent<Animator> ();

		// With Inverted set, both colours are flipped per channel, for example (1, 0.2, 0) becomes
		// (0, 0.8, 1), and alpha is kept.
		if(ObscuredPrefs.GetBool("Inverted")){
			goodColor = InvertColor(ObscuredPrefs.GetColor("PlayerColor"));
			badColor = InvertColor(ObscuredPrefs.GetColor("EnemyColor"));
		}else{
			goodColor = ObscuredPrefs.GetColor("PlayerColor");
			badColor = ObscuredPrefs.GetColor("EnemyColor");
		}
		
		
		soundController = GameObject.FindWithTag ("SoundController").GetComponent<PlaylistController> ();

		// The delay is 1, 2 or 4 seconds and the animator runs at its inverse, so a 4-second delay
		// plays the animation at quarter speed.
		currentSpeed = animScales[Random.Range(0, animScales.Length)];
		animController.speed = 1 / currentSpeed;

		if(CharacterControllerScript.xScoreValue == 32){
			foreach(ParticleSystem ps in allParticles){
				ps.GetComponent<Renderer>().material.SetColor("_Color", badColor);
			}
			sr.color = badColor;
			currentState = States.Bad;
			animController.SetTrigger("Bad");
			StartCoroutine(ChangeAndDestroy());
		}
		else if(CharacterControllerScript.xScoreValue == 1){
			foreach(ParticleSystem ps in allParticles){
				ps.GetComponent<Renderer>().material.SetColor("_Color", goodColor);

			}
			sr.color = goodColor;
			currentState = States.Good;
			animController.SetTrigger("Good");
			StartCoroutine(ChangeAndDestroy());
		}
		else{
			// The integer Range excludes its upper bound, so chance runs from 1 to 100, and 50 or
			// less gives an even split.
			int chance = Random.Range(1, 101);
			
			if(chance <= 50){
				foreach(ParticleSystem ps in allParticles){
					ps.GetComponent<Renderer>().material.SetColor("_Color", goodColor);
				}
				sr.color = goodColor;
				animController.SetTrigger("Good");
				currentState = States.Good;
			}
			else{
				foreach(ParticleSystem ps in allParticles){
					ps.GetComponent<Renderer>().material.SetColor("_Color", badColor);
				}
				sr.color = badColor;
				animController.SetTrigger("Bad");
				currentState = States.Bad;
			}
			
			StartCoroutine(ChangeBonus(currentSpeed));
		}



	}

	Color InvertColor(Color color)
	{
		return new Color(1.0F - color.r, 1.0F - color.g, 1.0F - color.b, color.a);
	}

	// Update is called once per frame
	void Update () {
	
		// Every bonus removes itself once isDead is set.
		if(CharacterControllerScript.isDead == true && gameObject != null)
			Destroy (gameObject);

	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		// Only objects tagged Player trigger anything; other collisions leave the bonus as it is.
		if (coll.gameObject.tag == "Player")
		{
			// Common Bonus

			if(currentState == States.Good){
				soundController.TriggerPlaylistClip("Good Bonus");


				ObscuredPrefs.SetInt("GoodBonusCount", ObscuredPrefs.GetInt("GoodBonusCount") + 1);

				GameObject.Find ("Bonus_Text").GetComponent<BonusTextBlink> ().BlinkBonus (goodColor);
				GameObject.FindWithTag ("Background").GetComponent<BackgroundController> ().BlinkBonus (goodColor);

				GameObject temp = Instantiate (addText, transform.position, transform.rotation) as GameObject;


				// The text shows +1 at multiplier 1 and +2 otherwise, read before XScore raises it.
				if (CharacterControllerScript.xScoreValue == 1)
					temp.GetComponent<TextMeshPro> ().text = "+1";
				else
					temp.GetComponent<TextMeshPro> ().text = "+2";
				GameObject.FindWithTag ("Player").GetComponent<CharacterControllerScript> ().XScore ();





				// A good hit cancels the bad-hit countdown and sets it back to 5.
				canCheckBadBonusToAch = false;
				BadBonusesToAch = 5;




				Destroy (gameObject);
			}
			// Evil Bonus
			else{
				if(ObscuredPrefs.GetBool("Vibration")){
					Handheld.Vibrate ();
				}
				
				soundController.TriggerPlaylistClip("Bad Bonus");

				GameObject temp = Instantiate (addText, transform.position, transform.rotation) as GameObject;
				temp.GetComponent<TextMeshPro> ().text = "÷2";



				// The countdown starts once a bad bonus is hit at multiplier 32, before the halving,
				// and continues on later bad hits until it reaches 0.
				if(CharacterControllerScript.xScoreValue == 32 && BadBonusesToAch != 0){
					canCheckBadBonusToAch = true;
				}
				GameObject.FindWithTag ("Player").GetComponent<CharacterControllerScript> ().XScoreDecrease ();


				ObscuredPrefs.SetInt("BadBonusCount", ObscuredPrefs.GetInt("BadBonusCount") + 1);

				GameObject.Find ("Bonus_Text").GetComponent<BonusTextBlink> ().BlinkBonus (badColor);
				GameObject.FindWithTag ("Background").GetComponent<BackgroundController> ().BlinkBonus (badColor);




				// Worked run: a bad hit at multiplier 32 sets the switch and drops 5 to 4. Four
				// more bad hits with no good hit between them bring it to 0 and submit the
				// achievement.
				if(canCheckBadBonusToAch && BadBonusesToAch != 0){
					BadBonusesToAch--;
				}
				// Once the count reaches 0 it stays there until a good hit resets it, so each
				// further bad hit submits the achievement again.
				if(BadBonusesToAch == 0){
					if(GameCenterManager.IsPlayerAuthenticated){
						GameCenterManager.SubmitAchievement(100, "back_to_the_future", true);
					}
				}





				Destroy (gameObject);
			}
		}
	}
	
	/// <summary>
	/// Counts the flip before waiting. Then it swaps the state, colours and animator trigger and
	/// draws a new delay for the next wait.
	/// </summary>
	IEnumerator ChangeBonus(float speedTime)
	{
		changes++;
		
		yield return new WaitForSeconds(speedTime);
		
		if(currentState == States.Good){
			animController.SetTrigger("Bad");
			sr.color = badColor;
			foreach(ParticleSystem particle in allParticles){
				particle.GetComponent<Renderer>().material.SetColor("_Color", badColor);
			}
			currentState = States.Bad;
		}
		else{
			sr.color = goodColor;
			animController.SetTrigger("Good");
			foreach(ParticleSystem particle in allParticles){
				particle.GetComponent<Renderer>().material.SetColor("_Color", goodColor);
			}
			currentState = States.Good;
		}
		
		currentSpeed = animScales[Random.Range(0, animScales.Length)];
		
		animController.speed = 1 / currentSpeed;
		
		// With maxChangesCount 4, changes goes 1, 2, 3, and at 3 this test fails, so three flips
		// happen before ChangeAndDestroy. The value must be at least 2 for the chain to end by
		// itself.
		if(changes+1 != maxChangesCount){
			StartCoroutine(ChangeBonus(currentSpeed));
		}
		else{
			StartCoroutine(ChangeAndDestroy());
		}
		
	}
	
	IEnumerator ChangeAndDestroy()
	{
		
		// Waits the last drawn delay, then spawns the burst prefab that matches the final state,
		// tints it and removes the bonus.
		yield return new WaitForSeconds(currentSpeed);
		
		if(currentState == States.Good){
			GameObject pps = Instantiate(goodBonusPS, transform.position, Quaternion.identity) as GameObject;
			pps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", goodColor);
		}
		else{
			GameObject pps = Instantiate(badBonusPS, transform.position, Quaternion.identity) as GameObject;
			pps.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_Color", badColor);
		}
		
		Destroy (gameObject);
	}
	
	IEnumerator WaitForAnimation(Animation animation)
	{
		do
		{
			yield return null;
		} while (animation.isPlaying);
	}
}
