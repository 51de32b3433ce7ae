/*
 * Holds tag strings as constants so every lookup uses one spelling; each must exactly match a tag
 * defined in the project.
 */
using UnityEngine;

public class Tags : MonoBehaviour {

	public const string Enemy = "Enemy";
	public const string Player = "Player";
    public const string Little = "Little";
    public const string Rocket = "Rocket";
    public const string SoundController = "SoundController";
    public const string MusicController = "MusicController";
    public const string GameController = "GameController";

}
