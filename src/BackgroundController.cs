/*
 * Tints every child particle system toward a colour and then back. Each call runs Blink twice: the
 * first pass sets finished and starts a second pass toward defaultColor, which clears the flag.
 * Update keeps defaultColor equal to GenerationController.currentBackColor, so the return tint
 * follows that value.
 */
using UnityEngine;
using System.Collections;

public class BackgroundController : MonoBehaviour {

	ParticleSystem[] backs;
	bool finished;
	Color defaultColor;

	// Use this for initialization
	void Start () {
		backs = GetComponentsInChildren<ParticleSystem>();

		// Needs at least one child particle system, because backs[0] is the colour reference.
		defaultColor = backs[0].GetComponent<Renderer>().material.GetColor("_Color");
	}



	public void BlinkBonus(Color col){
		StartCoroutine (Blink (col));
	}
	
	IEnumerator Blink(Color col)
	{
		if(!finished){
			
			float f = 0;
			while (f <= 1) {
				// Each frame lerps from the freshly read colour, so the steps compound and the
				// tint closes in faster than f alone would give; when f is 0 nothing changes.
				Color c = backs[0].GetComponent<Renderer>().material.GetColor("_Color");
				
				foreach(ParticleSystem ps in backs){
					ps.GetComponent<Renderer>().material.SetColor("_Color",Color.Lerp(c, col, f));
				}
				
				yield return null;
				f += 0.1F;
			}
			finished = true;
			StartCoroutine (Blink (defaultColor));
		}
		else{
			float f = 0;
			while (f <= 1) {
				Color c = backs[0].GetComponent<Renderer>().material.GetColor("_Color");
				
				foreach(ParticleSystem ps in backs){
					ps.GetComponent<Renderer>().material.SetColor("_Color",Color.Lerp(c, col, f));
				}
				
				yield return null;
				f += 0.1F;
			}
			finished = false;
		}
		
	}

	void Update(){
		defaultColor = GenerationController.currentBackColor;
	}
}
