using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InversionAnimator : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {
		// Copies the pref every frame, so an inversion set elsewhere shows on the next frame.
		GetComponent<Animator>().SetBool("Inverted", ObscuredPrefs.GetBool ("Inverted"));
	}


}
