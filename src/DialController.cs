/*
 * Keeps both dials' speed in step with the score multiplier, read again each LateUpdate; with
 * xScoreValue 4 and the default minimums, minutes gets 4 and seconds 2.
 */
using UnityEngine;

public class DialController : MonoBehaviour {

    public Rotation minutes, seconds;
    public float minutesMin = 1f, secondsMin = 0.5f;
    int xScore;
    // Use this for initialization
    void Start () {
        xScore = CharacterControllerScript.xScoreValue;
        minutes.speed = minutesMin * xScore;
        seconds.speed = secondsMin * xScore;
    }
  
    void LateUpdate()
    {
        xScore = CharacterControllerScript.xScoreValue;
        minutes.speed = minutesMin * xScore;
        seconds.speed = secondsMin * xScore;
    }
}
