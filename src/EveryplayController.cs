/*
 * Connects the game's recording options to the Everyplay API: three buttons choose no recording,
 * audio only or face camera, and set the static flags canRecordEveryplayVideo and
 * isRecordingStarted for other scripts. Awake resets those flags and subscribes to three recording
 * events, and each handler unsubscribes itself on its first call. A face camera request made
 * before permission is known is held in startFaceCamWhenPermissionGranted and carried out by the
 * permission callback. Sharing fills in score metadata, opens the sharing dialog and re-enables
 * the social buttons gathered in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class EveryplayController : MonoBehaviour
{
    bool faceCamPermissionGranted;
    bool startFaceCamWhenPermissionGranted;

    public static bool canRecordEveryplayVideo;//if true we capture gameplay, if false. gameplay won't be recorded
    public static bool isRecordingStarted;

    public GameObject EveryplayCanvas;
    public GameObject TutorialObject;
    public GameObject EveryplayWatchUI;
    public GameObject SocialButtons;
    Button[] social;
    public Animator Everyplay_Anim;
    public Button everyPlayShare;
    void Awake()
    {
        canRecordEveryplayVideo = false;
        isRecordingStarted = false;
        if (!Everyplay.IsRecordingSupported())
        {
            EveryplayCanvas.SetActive(false);
        }
        Everyplay.RecordingStarted += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;
        Everyplay.FaceCamRecordingPermission += FaceCamRecordingPermission;
    }
    void Start()
    {
        // Collected once at Start; by default only active children are included.
        social = SocialButtons.GetComponentsInChildren<Button>();
    }

    private void FaceCamRecordingPermission(bool granted)
    {
        // Removing the handler first means only the first permission answer after Awake is
        // handled.
        Everyplay.FaceCamRecordingPermission -= FaceCamRecordingPermission;
        faceCamPermissionGranted = granted;

        if (startFaceCamWhenPermissionGranted && granted)
        {
            Everyplay.FaceCamStartSession();

            // The pending request is cleared only once a session is confirmed running; otherwise
            // it stays set.
            if (Everyplay.FaceCamIsSessionRunning())
            {
                startFaceCamWhenPermissionGranted = false;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (CharacterControllerScript.gameIsRunning)
        {
            TutorialObject.SetActive(false);
        }
    }

    public void ShareEveryplay()
    {
        everyPlayShare.interactable = false;
        CloseEveryPlayWatchUI();
        // Scores are sent with one decimal, e.g. 12.34 becomes 12.3.
        Everyplay.SetMetadata("score", ObscuredPrefs.GetFloat("LastScore").ToString("F1"));
        Everyplay.SetMetadata("bestscore", ObscuredPrefs.GetFloat("BestScore").ToString("F1"));
        Everyplay.ShowSharingModal();
        foreach (Button b in social)
        {
            b.interactable = true;
        }
        Everyplay_Anim.SetTrigger("Everyplay_Hide");
    }
    void CloseEveryPlayWatchUI()
    {
        everyPlayShare.interactable = false;
        foreach (Button b in social)
        {
            b.interactable = true;
        }
        EveryplayWatchUI.SetActive(false);
    }
    void RecordingStarted()
    {
        Everyplay.RecordingStarted -= RecordingStarted;
        isRecordingStarted = true;
    }

    void RecordingStopped()
    {
        Everyplay.RecordingStopped -= RecordingStopped;
        isRecordingStarted = false;
    }



    //buttons

    public void OFF()
    {
        canRecordEveryplayVideo = false;
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }
        isRecordingStarted = false;
    }

    public void AudioOnly()
    {
        canRecordEveryplayVideo = true;
        if (Everyplay.FaceCamIsSessionRunning())
        {
            Everyplay.FaceCamStopSession();
        }
        Everyplay.FaceCamSetAudioOnly(true);
        // Set here without waiting for the RecordingStarted event.
        isRecordingStarted = true;
    }

    public void FaceCam()
    {
        canRecordEveryplayVideo = true;
        Everyplay.FaceCamSetAudioOnly(false);
        Everyplay.FaceCamSetPreviewVisible(true);

        if (faceCamPermissionGranted)
        {
            if (!Everyplay.FaceCamIsSessionRunning())
            {
                Everyplay.FaceCamStartSession();
            }
        }
        else
        {
            // Permission is asked for asynchronously, so the flag lets FaceCamRecordingPermission
            // start the session when the answer is yes.
            Everyplay.FaceCamRequestRecordingPermission();
            startFaceCamWhenPermissionGranted = true;
        }
        isRecordingStarted = true;
    }

}
