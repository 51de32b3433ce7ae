using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Menu settings: cycles the player and enemy colours and the multiplier, toggles inversion, and
/// stores each choice in ObscuredPrefs for the game scene.
/// </summary>
public class MenuColorsController : MonoBehaviour {
	//Text that should change colors
	TextMeshPro[] dynText;
	TextMeshProUGUI[] dynTextUI;
	//Objects that should do the same 
	SpriteRenderer[] spritesRend;
	//Images, you know
	Image[] images;
	//And lines
	LineRenderer[] lines;

	public GameObject enemyMenu;
	public GameObject enemySettings;
	public GameObject playerMenu;
	public TextMeshPro multiplierText;
	public Color[] enemyColors;
	public Color[] playerColors;
	public List<int> multipliers;

	public int defaultPlayerColor = 0;
	public int defaultEnemyColor  = 0;

	int iP, iE,iM = 0;
	public ParticleSystem enemyBackPS;
	public ParticleSystem playerBackPS;
	[Range(0f, 1f)]public float backgroundAlpha = 0.5f;

	// Use this for initialization
	void Start () {
		//Find all above
		dynText = Resources.FindObjectsOfTypeAll(typeof(TextMeshPro)) as TextMeshPro[];
		dynTextUI = Resources.FindObjectsOfTypeAll(typeof(TextMeshProUGUI)) as TextMeshProUGUI[];
		spritesRend = Resources.FindObjectsOfTypeAll(typeof(SpriteRenderer)) as SpriteRenderer[];
		images = Resources.FindObjectsOfTypeAll(typeof(Image)) as Image[];
		lines = Resources.FindObjectsOfTypeAll(typeof(LineRenderer)) as LineRenderer[];
		//get idex of objects (first is zero)
		iP = ObscuredPrefs.GetInt ("iP");
		iE = ObscuredPrefs.GetInt ("iE");
		iM = ObscuredPrefs.GetInt ("iM");
		//Check if this the first launch of game
		if (ObscuredPrefs.GetFloat ("BestScore") == 0) {
			ResetToDefaults();
		}else{
			//If inverted
			if (ObscuredPrefs.GetBool ("Inverted")){
				// Invert(true) leaves the pref alone and only flips the scene colours, which start
				// uninverted.
				Invert (true);
			}
			//set chosen color for enemy and player
			ChangeEnemyColor (true);//true means it is not changing it, but updating
			ChangePlayerColor(true);
			ChangeMultiplier (true);
		}

		ChangeParticlesColor ();
	}

	/// <summary>
	/// Every call flips the current colours of all found objects, so two calls restore them. The
	/// pref flips only when onStart is false.
	/// </summary>
	public void Invert(bool onStart){
		if(!onStart)
		ObscuredPrefs.SetBool ("Inverted", !ObscuredPrefs.GetBool ("Inverted"));

		//invert background color
		Camera.main.backgroundColor = InvertColor (Camera.main.backgroundColor);
		//all text objects
		foreach(TextMeshPro go in dynText){
			go.color = InvertColor(go.color);
		}
		foreach(TextMeshProUGUI go in dynTextUI){
			go.color = InvertColor(go.color);
		}
		//Different objects in game
		foreach(SpriteRenderer go in spritesRend){
			go.color = InvertColor(go.color);
		}
		foreach(Image go in images){
			go.color = InvertColor(go.color);
		}
		foreach (LineRenderer item in lines) {
			// Lines are set from the pref rather than flipped, so this relies on the pref having
			// been toggled above.
			if(ObscuredPrefs.GetBool("Inverted"))
			item.SetColors(Color.black, Color.black);
			else
			item.SetColors(Color.white, Color.white);
		}
		//Invert colors
		ChangeEnemyColor (true);
		ChangePlayerColor (true);
		ChangeParticlesColor ();
		ChangeMultiplier (true);
	}

	public void ResetToDefaults(){
		//Reset invert
		if (ObscuredPrefs.GetBool ("Inverted")) {
			// Invert(false) toggles the pref off and flips the scene colours back.
			Invert(false);
		}
		//reset color indexes
		iE = 0;
		iP = 0;
		iM = 0;
		//setto scored
		ObscuredPrefs.SetInt ("iE", iE);
		ObscuredPrefs.SetInt ("iP", iP);
		ObscuredPrefs.SetInt ("iM", iM);
		// Element 0 is read here, so multipliers, playerColors and enemyColors must be non-empty.
		ObscuredPrefs.SetInt ("Multipliers", multipliers[iM]);
		ObscuredPrefs.SetColor ("PlayerColor", playerColors [iP]);
		ObscuredPrefs.SetColor ("EnemyColor", enemyColors [iE]);
		//invert if needed
		ChangeEnemyColor (true);
		ChangePlayerColor (true);
		ChangeMultiplier (true);
	}
	
	public void ChangeMultiplier(bool OnStart){
		if (OnStart) {
			// With onStart the stored index is used unchanged, so it must be within the list.
			multiplierText.text = "x" + multipliers [iM];
		} else {
			iM++;
			// Wraps to the start: with 4 entries, index 3 advances to 0.
			if(iM == multipliers.Count)
				iM = 0;
			multiplierText.text = "x" + multipliers[iM];
			ObscuredPrefs.SetInt ("iM", iM);
			//Set multipliers, will be needed in the game
			ObscuredPrefs.SetInt ("Multipliers", multipliers[iM]);

		}

	}

	//The only thing that really interesting here
	public void ChangeEnemyColor(bool onStart){
		//Getting all children of main enemy
		SpriteRenderer[] enemyChildren = enemyMenu.GetComponentsInChildren<SpriteRenderer>();
		//same for settings enemy
		SpriteRenderer[] enemyChildrenSettings = enemySettings.GetComponentsInChildren<SpriteRenderer>();
		//And their effects
		ParticleSystem[] enemyEffects = enemyMenu.GetComponentsInChildren<ParticleSystem>();

		ParticleSystem[] enemyEffectsSettings = enemySettings.GetComponentsInChildren<ParticleSystem>();
		//If this funtion was called by button
		if (!onStart) {
			iE++; //Go forward in color list
			if(iE == enemyColors.Length) //If index is equal or bigger than maximum colors in collection
				iE = 0; //set it to first
		}
		//then set chosen color
		Color enemyColor;
		//check if function should invert color
		if(ObscuredPrefs.GetBool("Inverted"))
			enemyColor = InvertColor(enemyColors[iE]);
		else
			enemyColor = enemyColors[iE];

		foreach(SpriteRenderer go in enemyChildrenSettings){
			go.color = enemyColor;
		}

		foreach(ParticleSystem go in enemyEffectsSettings){
			go.GetComponent<Renderer>().material.SetColor("_Color", enemyColor);
		}
		foreach(ParticleSystem go in enemyEffects){
			go.GetComponent<Renderer>().material.SetColor("_Color", enemyColor);
		}

		foreach (SpriteRenderer item in enemyChildren) {
			item.color = enemyColor;
		}
		//set Enemy color
		ObscuredPrefs.SetColor ("EnemyColor", enemyColors[iE]);
		//Set index, will be needed in game
		ObscuredPrefs.SetInt("iE", iE);
		//invert background color
		ChangeParticlesColor ();
	}
	//The obout for player
	public void ChangePlayerColor(bool onStart){
		SpriteRenderer[] playerChildren = playerMenu.GetComponentsInChildren<SpriteRenderer>();
		if(!onStart){
			iP++;
			if(iP == playerColors.Length)
				iP = 0;

		}
		Color playerColor;
		if(ObscuredPrefs.GetBool("Inverted"))
			playerColor = InvertColor(playerColors[iP]);
		else
			playerColor = playerColors[iP];
		foreach (SpriteRenderer item in playerChildren) {
			item.color = playerColor;
		}
		ObscuredPrefs.SetColor ("PlayerColor", playerColors[iP]);
		ObscuredPrefs.SetInt("iP", iP);
		ChangeParticlesColor ();
	}

	/// <summary>
	/// Rebuilds both backdrop colours from prefs rather than scene colours, so it must run after
	/// the prefs are written.
	/// </summary>
	public void ChangeParticlesColor(){
		Color playerColor;
		Color enemyColor;
		if(ObscuredPrefs.GetBool("Inverted")){
			enemyColor = InvertColor(ObscuredPrefs.GetColor ("EnemyColor"));
			playerColor = InvertColor(ObscuredPrefs.GetColor ("PlayerColor"));
		}
		else{
			enemyColor = ObscuredPrefs.GetColor ("EnemyColor");
			playerColor = ObscuredPrefs.GetColor ("PlayerColor");
		}
		// Alpha is replaced by backgroundAlpha, whatever the stored colour carried.
		enemyColor = new Color (enemyColor.r, enemyColor.g, enemyColor.b, backgroundAlpha);
		playerColor = new Color (playerColor.r, playerColor.g, playerColor.b, backgroundAlpha);

		enemyBackPS.GetComponent<Renderer> ().material.SetColor ("_Color", enemyColor);
		playerBackPS.GetComponent<Renderer> ().material.SetColor ("_Color", playerColor);
	}
	Color InvertColor(Color color){
		return new Color (1 - color.r, 1 - color.g, 1 - color.b, color.a);
	}
}
