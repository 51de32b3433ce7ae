/*
 * Plays a splash movie while the Menu scene loads in the background, and holds scene activation
 * until the movie call has returned.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
public class SplashScreen : MonoBehaviour {

    public string splashAdress = "splash.mp4";

    AsyncOperation async;

    void Start ()
    {
        // The coroutine runs up to its first yield before async is assigned, which is why it
        // touches async only after that yield.
        StartCoroutine(PlayStreamingVideo(splashAdress));

        async = Application.LoadLevelAsync("Menu");
        // Loading continues, but the scene does not switch until this is set to true again.
        async.allowSceneActivation = false;
    }

    IEnumerator PlayStreamingVideo(string URL)
    {
        
        // On handheld platforms this call pauses Unity during playback; CancelOnInput lets a tap
        // end the movie early.
        Handheld.PlayFullScreenMovie(URL, Color.clear, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        yield return new WaitForEndOfFrame();
        async.allowSceneActivation = true;

    }

    void Update()
    {

    }

    IEnumerator loadCoroutine()
    {
        Debug.Log("Loading starts");
        async = Application.LoadLevelAsync("Game");
        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            Debug.Log("Loading Progress : " + async.progress);
            if (async.progress == 0.9f)
            {
                Debug.Log("Loading done - ACTIVATE SCENE");
                yield return new WaitForSeconds(3);
                async.allowSceneActivation = true;
            }
            yield return 0;
        }
    }

}
