using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Spawns extra enemies and bonuses while the main enemy is launched, and picks the playlist and
/// background colours from the score multiplier. It also fades the music when the game stops
/// running.
/// </summary>
public class GenerationController : MonoBehaviour {

	public GameObject player; //Player object  to get his stats
	public GameObject enemy; //Enemy object to get his stats
	public int maxEnemies = 2; // Maximum enemies that will spawn
	public int maxBonuses = 3; //Maximum bonuses that will spawn
	public GameObject enemyClone; //Enemy prefab 
	public GameObject bonus; // Bonus prefab
	public bool canGenerateEnemy = true; //Flag that check if after time ends a new enemy can spawn
	public bool canGenerateBonus = true; //Flag that check if after time ends a new bonus can spawn
	private float savedVolume; // Volume of music playerd in the game

	private int multipliers; //int that will shows to player multiplier (x2, x4, x8, x16)


	private PlaylistController musicController; //Music that will be played wile in game
	public bool hasBeenLaunch; // if true that game is fully launched

	private ParticleSystem[] backs; //background object
    public Color[] colorsBlockOne; // Colors for first block of background
    public Color[] colorsBlockTwo; // Colors for second block of background
    public Color[] colorsBlockThree; // Colors for third block of background
    public Color[] colorsBlockFinal; // Colors for final block of background

    public static Color currentBackColor; // Generall color that is changed

    public ParticleSystem playersBack;
    public ParticleSystem enemysBack;

	[Range(0f, 1f)]public float alpha = 0.4f; // Alpha of the background
    private int i; //used for iterration of backcolors


	void Start(){
		backs = GameObject.FindWithTag ("Background").GetComponentsInChildren<ParticleSystem> ();//Get background and all objects in it
		multipliers = CharacterControllerScript.xScoreValue;//set multipliers first value from character controller
		musicController = GameObject.FindWithTag("MusicController").GetComponent<PlaylistController>(); // get playlist of music from playlist controller
		// Maps the stored music setting linearly onto 0..1: 0 gives 1, -3 gives 0.5, -6 gives 0,
		// and values below -6 come out negative.
		savedVolume = 1 - Mathf.Abs (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetFloat ("Music") / -6) ; //set saved volume to the game music volume set in settings
		hasBeenLaunch = enemy.GetComponent<EnemyController> ().hasBeenLaunched; //Check if game is launched
		musicController.FadeToVolume (savedVolume, 0f); // set music volume in the game

		List<Color> tempList = new List<Color>(); // set temporary list of colors
		tempList.AddRange (colorsBlockOne); //add first block color in temporary list
		tempList.AddRange (colorsBlockTwo); //add second block color in temporary list
		tempList.AddRange (colorsBlockThree); // add third block in temp list
		// Overwrites any inspector value with the three blocks joined in order: lengths 3, 4 and 5
		// give 12 colours.
		colorsBlockFinal = tempList.ToArray(); // set blockfinal to be set as a temporary list but in a form of color array
        //Use of these colors will be explaned below
	}
	
	void Update () {
		// Needs at least one ParticleSystem under the Background-tagged object; the first one's
		// material colour is shared as the background colour.
		currentBackColor = backs [0].GetComponent<Renderer> ().material.GetColor("_Color");// get a current color of back object
		multipliers = CharacterControllerScript.xScoreValue; //set score multiplier
		hasBeenLaunch = enemy.GetComponent<EnemyController> ().hasBeenLaunched; //Check if game is launched
		// Cap by multiplier: below 2 allows 1 enemy, 2 to 15 allows 2, and 16 and above allows 3.
		if(hasBeenLaunch){ //if game is launched
			//Check how much enemies will spawn at one time
			if(multipliers >= 2 && multipliers < 16){
				maxEnemies = 2;
			}else if(multipliers >= 16){
				maxEnemies  = 3;
			}else{
				maxEnemies = 1;
			}
			//After all checks start smooth spawn of bonus and enemy
			if (canGenerateBonus) {//Check if is canGenerateBonus true
				StartCoroutine (GenerateBonus ());//set generate bonus 
			}if (canGenerateEnemy) {//Same as for bonus
				StartCoroutine (GenerateEnemy ());// set generate enemy
			}
		} 
		else{ //if game has not been launched
			StopAllCoroutines();//stop all enemy and generate bonus cours
		}
		
	}

	//Fixed update is for fixed frames, because update was not 
	//fast enough to start music change in first frames
	void FixedUpdate(){
		//this func will check player`s score multipliers, if multipler is smaller than 6 - first music will be played
		if (multipliers < 6) {
			// Comparing the name first keeps ChangePlaylist from being called on every physics
			// step while the playlist already matches.
			if(musicController.PlaylistName != "One") // if music is not playing
			musicController.ChangePlaylist ("One");// then start it, same for next if`s
		}//if multiplier is smaller than 22 and not smaller than 6 -> play the part two of the music `Two`
		else if (multipliers >= 6 && multipliers < 22) {
			if(musicController.PlaylistName != "Two")
			musicController.ChangePlaylist ("Two");
		}//if multipler is bigger than 22 the play the third part of the music
		else if(multipliers >= 22 && multipliers <= 32){
			// Multipliers above 32 match no branch, so the current playlist keeps playing.
			if(musicController.PlaylistName != "Three")
			musicController.ChangePlaylist ("Three");
		}
		// Runs every physics step, so while the game is not running the fade is requested again on
		// each step.
		MusicControl (); //then start music control function
	}
	//the generator will be choosen depending on score
	IEnumerator GenerateEnemy(){// funcion for Enemy generator
		// A coroutine that finds the cap reached exits without touching canGenerateEnemy, so
		// Update starts another one on the next frame.
		if (GameObject.FindGameObjectsWithTag ("Enemy").Length < maxEnemies) { // Check if scene contains enough enemies
			// Cleared before the first yield, which runs inside StartCoroutine, so Update cannot
			// start a second enemy generator during the wait.
			canGenerateEnemy = false; // disable generate enemy flag
			// The delay grows with the enemy count: 0 enemies wait 0 s, 1 waits 2 s, 2 wait 4 s.
			yield return new WaitForSeconds(GameObject.FindGameObjectsWithTag ("Enemy").Length * 2f);// start coroutine with time frame
			//create enemy genarator varying from 1 to 6 plus
			int generator = Random.Range(1, 7) + Random.Range(1, 7);
			//if monent comes and generator is equal one of this:  4, 5, 9, 10 - then spawn the enemy, else - miss this moment
			if(generator == 4 || generator == 5 || generator == 9 || generator == 10){
				//Instantiate new enmy, set speed and  rotation speed for it as a speed of main enemy
				GameObject current_ball = (GameObject)Instantiate(enemyClone,enemy.transform.position,Quaternion.identity);
				current_ball.GetComponent<EnemyController> ().maxSpeed = enemy.GetComponent<EnemyController> ().maxSpeed;
				current_ball.GetComponent<EnemyController> ().rotationSpeed = enemy.GetComponent<EnemyController> ().rotationSpeed;
				//halve the speed of all enemies
				foreach(GameObject go in GameObject.FindGameObjectsWithTag ("Enemy")){
					// Runs after the clone has copied the main enemy's speed, so every object
					// tagged Enemy is halved at this point. Spawns compound: two spawns leave a
					// quarter of the speed.
					go.GetComponent<EnemyController> ().maxSpeed /= 2;
				}
				//check and set color for generated object, also set inverted color if inversion is is checked in settings
				foreach(SpriteRenderer sr in current_ball.GetComponentsInChildren<SpriteRenderer>()){
					// Prefs hold the uninverted colour; inversion is applied at every use.
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Inverted")) 
					sr.color = InvertColor(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetColor("EnemyColor"));
					else sr.color = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetColor("EnemyColor");
				}//same as for generated object set a color for object effects and also invert it if inversion check
				foreach(ParticleSystem ps in current_ball.GetComponentsInChildren<ParticleSystem>()){
					if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Inverted"))
					ps.GetComponent<Renderer>().material.color = InvertColor(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetColor("EnemyColor"));
					else ps.GetComponent<Renderer>().material.color = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetColor("EnemyColor");
				}
				//start the new enemy
				current_ball.GetComponent<EnemyController> ().Launch ();
			}
			canGenerateEnemy = true; // enable generate enemy flag
		}
	}
	// same as for enemies, just cheched that number of bonuses does`t exceed maxBonuses var
	IEnumerator GenerateBonus(){
		if (GameObject.FindGameObjectsWithTag ("Bonus").Length < maxBonuses) {
			canGenerateBonus = false;
			// Bonus attempts keep a fixed 3 s pace, whatever the current bonus count.
			yield return new WaitForSeconds(3);
			// Two dice give totals from 2 to 12. A total of 4, 5, 9 or 10 comes up in 14 of 36
			// outcomes, about 39% per attempt. The enemy generator uses the same rule.
			int generator = Random.Range(1, 7) + Random.Range(1, 7);
			if(generator == 4 || generator == 5 || generator == 9 || generator == 10){
				Instantiate(bonus, enemy.transform.position, Quaternion.identity);
			}
			canGenerateBonus = true;
		}
	}
	 
	/// <summary>
	/// When isSameColor is true the background takes the enemy colour. Otherwise it cycles the
	/// block chosen by multiplier, and nothing changes while the player is dead.
	/// </summary>
	public void BackController(bool isSameColor){
		if (isSameColor) { //If function have gotten this variable as true, then colors of bg and player are same
			//Set a colors
			Color backColor = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetColor("EnemyColor");
			// The background alpha is applied before inversion, which leaves alpha untouched.
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Inverted"))
				backColor = InvertColor(new Color(backColor.r, backColor.g, backColor.b, alpha));
			else 
				backColor = new Color(backColor.r, backColor.g, backColor.b, alpha);
			//For all children of BG apply color with alpha
			foreach(ParticleSystem ps in backs){
				ps.GetComponent<Renderer> ().material.SetColor("_Color",backColor);
			}
		}//If colors are not the same prepare bg 
		else if(!CharacterControllerScript.isDead) {//check if player is not dead - then start changing colors
			//change colors depending on player`s multipliers
			if(multipliers <= 6){
				// Ranges: up to 6 uses block one, 7 to 22 block two, 23 to 31 block three, and 32
				// and above the joined final block.
				ChangeBackground(colorsBlockOne);
			}else if(multipliers > 6 && multipliers <= 22){
				ChangeBackground(colorsBlockTwo);
			}else if(multipliers > 22 && multipliers < 32){
				ChangeBackground(colorsBlockThree);
			}else{
				ChangeBackground(colorsBlockFinal);
			}
		}
	}

	//Function for changing background colors
	void ChangeBackground(Color[] colors){
		// i is shared by all blocks and kept between calls, so each call shows the next colour.
		// After a switch to a shorter block, an out-of-range i restarts at 0. With 3 colours,
		// calls show 0, 1, 2, 0, 1.
		if (i < colors.Length) {//Check if counts have not gone furter than colors array
			Color backColor = new Color(colors[i].r, colors[i].g, colors[i].b, alpha); //get the color and set its alpha
			//Invert if needed
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Inverted"))
				backColor = InvertColor(backColor);
			//change all the chidren`s of bg colors
			foreach(ParticleSystem go in backs){
				go.GetComponent<Renderer>().material.SetColor("_Color", backColor);
			}
			i++; // go next by block colors
		} else { //If count are bigger than maximum colors in block - reset them and start from beginning
            i = 0;
            //same functions are upper
			Color backColor = new Color(colors[i].r, colors[i].g, colors[i].b, alpha);
			if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Inverted"))
				backColor = InvertColor(backColor);
			foreach(ParticleSystem go in backs){
				go.GetComponent<Renderer>().material.SetColor("_Color", backColor);
			}
			i++;
		}
	}
	//invert color puls ones from their own
	Color InvertColor(Color color){
		// Alpha is kept: (0.2, 0.5, 1, 0.4) becomes (0.8, 0.5, 0, 0.4).
		return new Color (1 - color.r, 1 - color.g, 1 - color.b, color.a);
	}
	// volume of music
	void MusicControl(){
		// Acts only while the game is not running. On death the music fades to 0.15 over 0.5 s, or
		// to 0 when the saved volume is 0 or below; otherwise it returns to the saved volume.
		if (!CharacterControllerScript.gameIsRunning) {
			if (CharacterControllerScript.isDead) {//check if player is ded
				if(savedVolume > 0)
					musicController.FadeToVolume (0.15f, 0.5f); // if volume is grater than zero, set it as a new value
				else
					musicController.FadeToVolume (0, 0.5f); //set new volume 0
			} //else set new volume after the revive
	        else musicController.FadeToVolume(savedVolume, 0.5f);
		}
		
	}
}
