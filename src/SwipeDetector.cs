using UnityEngine;

/// <summary>
/// A horizontal swipe moves the menu camera; a vertical swipe is measured but does nothing.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
	// determines if a swipe is detected as left or right
	public float minSwipeDistY;
	public float minSwipeDistX;

	// Holds where the last touch began
	private Vector2 startPos;


	// Update is called once per frame
	void Update () 
	{
		// Ignored while a sound slider knob is held, so a drag is not read as a swipe.
		if (Input.touchCount > 0 && !SoundSettingsController.touchedObject) {
			var touch = Input.touches[0];
			switch (touch.phase) {
			case TouchPhase.Began:
				startPos = touch.position;
				break;
			// Only the begin and end points are compared. The axes are checked separately, so a
			// diagonal swipe can pass both.
			case TouchPhase.Ended:
				
				// Calculate direction of movement
				Vector3 swipeVectorY = new Vector3 (0, touch.position.y, 0) - new Vector3 (0, startPos.y, 0);
				float swipeDistY = swipeVectorY.magnitude;

				if (swipeDistY > minSwipeDistY) {
					float swipeValue = Mathf.Sign (touch.position.y - startPos.y);
					if (swipeValue > 0)
                    {  
                    }
                    else if (swipeValue < 0)
                    {
                    }
				}

				// Calculate direction of movement
				Vector3 swipeVectorX = new Vector3 (touch.position.x, 0, 0) - new Vector3 (startPos.x, 0, 0);
				float swipeDistX = swipeVectorX.magnitude;

				// Example: minSwipeDistX 100, start x 300, end x 150 gives a distance of 150, a
				// left swipe and SwipeStats.
				if (swipeDistX > minSwipeDistX) {
					float swipeValue = Mathf.Sign (touch.position.x - startPos.x);
					if (swipeValue > 0) {
						
                        // Right swipe
                        GetComponent<CameraMenuMove>().SwipeSettings();
                    } else if (swipeValue < 0) {
                        // Left swipe			
                        GetComponent<CameraMenuMove>().SwipeStats();
					}
				}
				break;
			}
		}
	}
}
