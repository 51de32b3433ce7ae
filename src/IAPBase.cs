/*
 * Runs in-app purchasing for a premium unlock and a consumable credit pack, and stores the results
 * in ObscuredPrefs. Start connects billing when needed and shows or hides xBlock from the stored
 * flags, and the connect callback later checks ownership with the store. Each purchase method
 * subscribes its handler just before buying, and the handler unsubscribes on its first result. The
 * static canExit flag tracks whether the purchase panel is open, so Escape can close it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class IAPBase : MonoBehaviour {

    public string appPurchaseId = "Finger Dodge Premium";
	public string[] appPurchasingPacks;
	public Animator iAPControlAnimator;
	public static bool canExit = false;


	public GameObject xBlock;
	public GameObject restoreButton;
	public GameObject score;

	void Start(){
		canExit = true;
		if(!SA_Singleton<UM_InAppPurchaseManager>.instance.IsInited) {
			UM_InAppPurchaseManager.OnBillingConnectFinishedAction +=  OnBillingConnectFinishedAction;
			SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
		}
		if(isProVersion()){
			xBlock.SetActive (false);
			ObscuredPrefs.SetBool("Pro",true);
		}else{
			xBlock.SetActive(true);
			ObscuredPrefs.SetBool("Pro", false);
		}
		restoreButton.SetActive (false);
	}

	/// <summary>
	/// Returns true when either the "isPro" or the "Pro" flag is stored; Start then writes "Pro" to
	/// match, so a stored "isPro" alone also sets "Pro".
	/// </summary>
	bool isProVersion(){
		if (ObscuredPrefs.GetBool ("isPro") || ObscuredPrefs.GetBool ("Pro"))
			return true;
		else
			return false;
	}

	void Update(){
		// Escape closes the panel only while it is open: Show_Purchase_Flow clears canExit and
		// Hide_Purchase_Flow sets it again.
		if (Input.GetKeyUp (KeyCode.Escape) && !canExit) {
			Hide_Purchase_Flow();
		}
	}

	public void Show_Purchase_Flow() {
		canExit = false;

		iAPControlAnimator.SetTrigger("iAP_Show");
		if (Application.loadedLevelName == "Game") {
			score.SetActive(false);

		}
	}
	
	
	public void Hide_Purchase_Flow() {
		canExit = true;

		iAPControlAnimator.SetTrigger("iAP_Hide");
		if (Application.loadedLevelName == "Game") {
			score.SetActive(true);
		}
	}

	public void Purchase() {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(appPurchaseId);
	}

	public void PurchaseCredits(){
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedActionConsumable;
		SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(appPurchasingPacks[0]);

	}

	public void Restore(){
		IOSInAppPurchaseManager.instance.restorePurchases();
	}

	void ErrorMessage(){
		MobileNativeMessage msg = new MobileNativeMessage(I2.Loc.ScriptLocalization.Error_Header, I2.Loc.ScriptLocalization.Error_Message);
	}


	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {

		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		Hide_Purchase_Flow ();
		if(result.isSuccess){
			xBlock.SetActive (false);
			ObscuredPrefs.SetBool("Pro", true);
			// A successful premium purchase also adds 5 credits on top of unlocking Pro.
			ObscuredPrefs.SetInt("Credits", ObscuredPrefs.GetInt("Credits") + 5);
		}else{
			ErrorMessage();
		}
	}
	void OnPurchaseFlowFinishedActionConsumable(UM_PurchaseResult result) {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedActionConsumable;
		// On success 10 credits are added and the game continues; on failure the player's
		// LoseButton path runs instead.
		if(result.isSuccess){
			ObscuredPrefs.SetInt("Credits", ObscuredPrefs.GetInt("Credits") + 10);
			GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterControllerScript> ().ContinueGame ();
		}else{
			GameObject.FindGameObjectWithTag ("Player").GetComponent<CharacterControllerScript> ().LoseButton ();
		}
	}

	void OnBillingConnectFinishedAction(UM_BillingConnectionResult result){
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		if(result.isSuccess)
		{
			// Pro stays unlocked if the store reports the product as owned or "Pro" is already
			// stored; on a failed connection xBlock keeps the state Start gave it.
			if(SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased(appPurchaseId) || 
				ObscuredPrefs.GetBool("Pro"))
			{
				xBlock.SetActive (false);
				ObscuredPrefs.SetBool("Pro", true);

			}else{
				xBlock.SetActive (true);
			}
		}
	}
}
