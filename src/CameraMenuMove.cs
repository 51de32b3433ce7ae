/*
 * Slides the camera between a left point, a right point and a centre point at (0,0,-10), one step
 * at a time. SwipeStats and SwipeSettings pick the next target by setting one of three move flags
 * and resetting t, and Update also calls them when Escape is released. LateUpdate then moves the
 * camera toward the chosen target each frame.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class CameraMenuMove : MonoBehaviour {

	
	public Vector3 moveToRight;
	public Vector3 moveToLeft;
	public float duration = 1;
	bool stopped;
	bool moveLeft;
	bool moveRight;
	bool moveCenter;
	/// <summary>
	/// Maximum distance per frame passed to MoveTowards; each swipe resets it to 0 and LateUpdate
	/// raises it by deltaTime/duration until it reaches 1, so each slide starts slow and speeds up.
	/// </summary>
	float t;
	PlaylistController soundController;
	
	void Start()
	{
		soundController = GameObject.FindWithTag("SoundController").GetComponent<PlaylistController>();
		moveCenter =true;
		stopped=true;
	}
	
	
	void LateUpdate () {
		
		// stopped blocks the swipe methods until the camera sits on one of the three points.
		if(transform.position == moveToLeft || transform.position == moveToRight || transform.position == new Vector3(0,0,-10))
		{
			stopped = true;
		}
		
		if(moveLeft)
		{
			transform.position = Vector3.MoveTowards(transform.position,moveToLeft, t);
		}
		
		if(moveRight)
		{
			transform.position = Vector3.MoveTowards(transform.position,moveToRight, t);
		}
		
		if(moveCenter)
		{
			transform.position = Vector3.MoveTowards(transform.position,new Vector3(0,0,-10), t);
			
		} 
		
		if(t<1)
		{
			t+= Time.deltaTime/duration;
		}
		
	}
	
	void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			
			if(Camera.main.transform.position.x >0)
			{
				SwipeSettings();
			}
			else if(Camera.main.transform.position.x <0)
			{
				SwipeStats();
			}
		}
	}
	
	public void SwipeStats()
	{
		// Clearing stopped here keeps the check below from also firing, so one call moves only one
		// step, from left to centre or from centre to right.
		if(moveLeft && stopped)
		{
			moveCenter =true;
			moveLeft = false;
			moveRight = false;
			stopped=false;
		}
		if(moveCenter && stopped)
		{
			moveRight = true;
			moveLeft = false;
			moveCenter = false;
			stopped=false;
		}
		t=0;
		soundController.TriggerPlaylistClip("Swipe");
	}
	
	public void SwipeSettings()
	{
		
		if(moveRight && stopped)
		{
			moveCenter =true;
			moveLeft = false;
			moveRight = false;
			stopped=false;
		}
		if(moveCenter && stopped)
		{
			moveLeft = true;
			moveRight = false;
			moveCenter = false;
			stopped=false;
		}
		t=0;
		soundController.TriggerPlaylistClip("Swipe");
	}
}
