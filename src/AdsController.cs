/*
 * Shows interstitial ads and mirrors their visibility in the static adIsShown flag, which Start
 * resets. At Awake the object destroys itself when the stored Pro flag is set, so no ad calls
 * follow.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class AdsController : MonoBehaviour {

	private void Awake(){
		if (ObscuredPrefs.GetBool("Pro")){
			Destroy(gameObject);
		}
	}

	public static bool adIsShown;

	// Use this for initialization
	void Start(){
		adIsShown = false;
	}

	public void ShowInterestial(){
		HZInterstitialAd.show("default");

		// Only "show" sets the flag. "hide" and both failure states clear it, and any other state
		// leaves it as it was.
		HZInterstitialAd.AdDisplayListener listener = delegate(string adState, string adTag) {
			if(adState.Equals("show")){
				adIsShown = true;
			}
			if(adState.Equals("hide")){
				adIsShown = false;
			}
			if(adState.Equals("failed")){
				adIsShown = false;
			}
			if(adState.Equals("fetch_failed")){
				adIsShown = false;
			}
		};

		HZInterstitialAd.setDisplayListener(listener);
	}
}
