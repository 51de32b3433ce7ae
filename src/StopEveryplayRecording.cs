/*
 * Ends the face-cam session and switches to the watch view, disabling the social buttons while it
 * is open and re-enabling them when it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class StopEveryplayRecording : MonoBehaviour {

	public GameObject EveryplayWatchUI;

    public EveryplayFaceCamSettings  efcs;

    public GameObject SocialButtons;
    Button[] social;
	// Use this for initialization
	void Start () {
        // Buttons are collected once here, so any added under SocialButtons later are not toggled.
        social = SocialButtons.GetComponentsInChildren<Button>();
	}

	// Update is called once per frame
	void Update () {

	}

	public void EveryPlayStop(){
        Everyplay.FaceCamStopSession();
        Everyplay.FaceCamSetPreviewVisible(false);
        EveryplayWatchUI.SetActive(true);
        foreach(Button b in social)
        {
            b.interactable = false;
        }
    }

	public void CloseEveryPlayWatchUI(){
		// Only fires the hide animation trigger; the UI itself is closed by HideEveryplayWatchUI.
		GetComponent<Animator> ().SetTrigger ("Everyplay_Hide");
	}

    public void CustomHide()
    {
        GetComponent<Animator>().SetTrigger("Custom_Hide");
    }

    public void HideEveryplayWatchUI()
    {
        foreach (Button b in social)
        {
            b.interactable = true;
        }
        EveryplayWatchUI.SetActive(false);
    }

    void OnDestroy()
    {
        // Stops a face-cam session that is still running when this object is destroyed.
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }
        
    }
}
