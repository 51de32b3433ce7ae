/*
 * Shows the current multiplier as "x N" on every LateUpdate. On BlinkBonus, the text and child
 * sprites pulse to a colour while the font and dial grow. They then return to black or white,
 * chosen by the Inverted setting, while the font and dial shrink back. The shared finished flag
 * decides which of the two passes a call runs.
 */
using UnityEngine;
using System.Collections;
using TMPro;

using CodeStage.AntiCheat.ObscuredTypes;

public class BonusTextBlink : MonoBehaviour {

	TextMeshPro txt;
	bool finished;
	Color defaultColor;

	SpriteRenderer[] sprites;

	public Transform dial;

	// Use this for initialization
	void Start () {
		txt = GetComponentInChildren<TextMeshPro> ();

		sprites = GetComponentsInChildren<SpriteRenderer> ();
		
		if(ObscuredPrefs.GetBool("Inverted")){
			defaultColor = Color.black;
		}else{
			defaultColor = Color.white;
		}
	}

	public void BlinkBonus(Color col){
		StartCoroutine (Blink (col));
	}

	// Update is called once per frame
	void LateUpdate () {
		if (txt != null)
			txt.text = "x " + CharacterControllerScript.xScoreValue;
	}

	IEnumerator Blink(Color col)
	{
		if(!finished){
			
			float f = 0;
			while (f <= 1) {
				Color c = txt.color;
				txt.color = Color.Lerp(c, col, f);

				// The font grows by 0.1 per frame until it passes 3, and the dial stops once its x
				// scale reaches 2.
				if(txt.fontSize < 3F)
					txt.fontSize += 0.1F;

				foreach(SpriteRenderer sr in sprites){
					// Sprites lerp from the text's colour, not their own, so they end up matching
					// it.
					sr.color = Color.Lerp(c, col, f);
				}

				// up
				
				if(dial.localScale.x < 2F) 
					dial.localScale += new Vector3(0.1F, 0.1F, 0.1F);

				yield return null;
				f += 0.1F;
			}
			finished = true;
			StartCoroutine (Blink (defaultColor));
		}
		else{
			float f = 0;
			while (f <= 1) {
				Color c = txt.color;
				txt.color = Color.Lerp(c, col, f);

				// Shrinks the font to 0.5 and the dial back to 1, undoing the growth pass.
				if(txt.fontSize > 0.5F)
					txt.fontSize -= 0.1F;
				
				foreach(SpriteRenderer sr in sprites){
					sr.color = Color.Lerp(c, col, f);
				}
				
				if(dial.localScale.x > 1F) 
					dial.localScale -= new Vector3(0.1F, 0.1F, 0.1F);

				yield return null;
				f += 0.1F;
			}
			finished = false;
		}
		
	}
}
