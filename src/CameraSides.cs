/*
 * Surrounds the main camera's visible area with four BoxCollider2D walls built at start-up. Each
 * wall is a new child object scaled from the screen's size in world units and placed just outside
 * one screen edge. Every wall then gets the shared physics material, and each is found again by
 * name to receive a ScreenShakerNotifier.
 */
using UnityEngine;

public class CameraSides : MonoBehaviour {
	
	public PhysicsMaterial2D material;
	public float colDepth = 4;
	/// <summary>
	/// Half the visible width (x) and half the visible height (y) in world units, measured between
	/// the screen's corner points.
	/// </summary>
	Vector2 screenSize;
	Transform topCollider;
	Transform bottomCollider;
	Transform leftCollider;
	Transform rightCollider;
	Vector2 cameraPos;
	
	void Start () {
		
		topCollider = new GameObject().transform;
		bottomCollider = new GameObject().transform;
		rightCollider = new GameObject().transform;
		leftCollider = new GameObject().transform;
		
		topCollider.name = "TopCollider";
		bottomCollider.name = "BottomCollider";
		rightCollider.name = "RightCollider";
		leftCollider.name = "LeftCollider";
		
		topCollider.gameObject.AddComponent<BoxCollider2D>();
		bottomCollider.gameObject.AddComponent<BoxCollider2D>();
		rightCollider.gameObject.AddComponent<BoxCollider2D>();
		leftCollider.gameObject.AddComponent<BoxCollider2D>();
		
		topCollider.parent = transform;
		bottomCollider.parent = transform;
		rightCollider.parent = transform;
		leftCollider.parent = transform;
		
		// Wall positions come from the camera position read once here.
		cameraPos = Camera.main.transform.position;
		screenSize.x = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0,0)), Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0))) * 0.5f;
		screenSize.y = Vector2.Distance(Camera.main.ScreenToWorldPoint(new Vector2(0,0)), Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height))) * 0.5f;
		
		// Side walls are colDepth wide and span the full visible height. Shifting them by half
		// their width puts the inner face on the screen edge: with half-width 5 and colDepth 4,
		// the centre is at cameraPos.x + 7 and the inner face at + 5.
		rightCollider.localScale = new Vector2(colDepth, screenSize.y * 2);
		rightCollider.position = new Vector2(cameraPos.x + screenSize.x + rightCollider.localScale.x*0.5f, cameraPos.y);
		
		leftCollider.localScale = new Vector2(colDepth, screenSize.y * 2);
		leftCollider.position = new Vector2(cameraPos.x - screenSize.x - leftCollider.localScale.x*0.5f, cameraPos.y);
		
		// Top and bottom walls span the full visible width and are shifted by half of colDepth
		// above or below the screen in the same way.
		topCollider.localScale = new Vector2(screenSize.x * 2, colDepth);
		topCollider.position = new Vector2(cameraPos.x , cameraPos.y+screenSize.y + topCollider.localScale.y*0.5f);
		
		bottomCollider.localScale = new Vector2(screenSize.x * 2, colDepth);
		bottomCollider.position = new Vector2(cameraPos.x, cameraPos.y-screenSize.y - bottomCollider.localScale.y*0.5f);
		
		topCollider.GetComponent<Collider2D>().sharedMaterial = material;
		bottomCollider.GetComponent<Collider2D>().sharedMaterial = material;
		rightCollider.GetComponent<Collider2D>().sharedMaterial = material;
		leftCollider.GetComponent<Collider2D>().sharedMaterial = material;

		// Find looks up the names given above, so these strings must match them.
		GameObject.Find("TopCollider").AddComponent<ScreenShakerNotifier>();
		GameObject.Find("BottomCollider").AddComponent<ScreenShakerNotifier>();
		GameObject.Find("RightCollider").AddComponent<ScreenShakerNotifier>();
		GameObject.Find("LeftCollider").AddComponent<ScreenShakerNotifier>();
	}
}
