/*
 * Turns a sprite knob into a horizontal slider for the Music or Sound setting, stored as the
 * knob's local x between minX (off) and 0 (on). Start restores the saved position, rotation,
 * sprite and line end. Update drags the knob with the first touch, snaps it near either end, and
 * saves on every dragged frame. The static touchedObject flag is raised while a knob is held so
 * SwipeDetector ignores that touch.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SoundSettingsController : MonoBehaviour
{

    /// <summary>
    /// Enum names double as the preference keys through ToString.
    /// </summary>
    public enum SoundSetting { Music, Sound }

    public SoundSetting setting;

    public Sprite enabledSprite;
    public Sprite disabledSprite;

    LineRenderer line;
    SpriteRenderer sr;

    /// <summary>
    /// Local x of the fully off position; it is expected below zero, since 0 is the on end.
    /// </summary>
    public float minX;


    bool canDrag;

    /// <summary>
    /// Shared by all instances and reset to false in every Start.
    /// </summary>
    public static bool touchedObject;

    // Use this for initialization
    void Start()
    {
        sr = GetComponentInChildren<SpriteRenderer>();
        line = GetComponentInChildren<LineRenderer>();
        // The sprite is first chosen from the scene-placed position, then the saved value replaces
        // the position; only the minX case is rechecked afterwards.
        if(sr.transform.localPosition.x <= 0)
        {
            sr.sprite = enabledSprite;
        }
        else
        {
            if(sr.transform.localPosition.x == minX)
            {
                sr.sprite = disabledSprite;
            }
        }
        sr.transform.localPosition = new Vector2(ObscuredPrefs.GetFloat(setting.ToString()), 0.68f);
        // Rotation is 360 times |x / minX|; with minX = -6 and x = -3 it is 180 degrees, and x = 0
        // makes the ratio infinite, which yields 0.
        sr.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, (360 / Mathf.Abs(minX / sr.transform.localPosition.x))));
        if (sr.transform.localPosition.x == minX)
        {
            sr.sprite = disabledSprite;
        }
        touchedObject = false;
        line.SetPosition(0, new Vector3(sr.transform.localPosition.x, 0.135f, 0));
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.touchCount > 0)
        {
            Vector2 touchPosition = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            // Only a touch that begins on the knob's own collider starts a drag.
            if (sr.gameObject.GetComponent<Collider2D>() == Physics2D.OverlapPoint(touchPosition))
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    canDrag = true;
                    touchedObject = true;
                    
                }
            }

            // Handle finger movements based on touch phase.
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                if (canDrag)
                {
                    // Knob x becomes the pointer's world x relative to this object, keeping the
                    // fixed y of 0.68.
                    sr.transform.localPosition = new Vector2((Camera.main.ScreenToWorldPoint(Input.mousePosition).x-transform.position.x), 0.68f);

                    // Within 0.5 of either end the knob snaps; with minX = -6, x = -0.3 snaps to 0
                    // (enabled) and x = -5.7 snaps to -6 (disabled).
                    if (sr.transform.localPosition.x > -0.5f)
                    {
                        sr.transform.localPosition = new Vector2(0, 0.68f);
                        sr.sprite = enabledSprite;
                    }
                    else if (sr.transform.localPosition.x < minX + 0.5f)
                    {
                        sr.transform.localPosition = new Vector2(minX, 0.68f);
                        sr.sprite = disabledSprite;
                    }
                    else
                    {
                        sr.sprite = enabledSprite;
                    }
                    sr.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(360/Mathf.Abs(minX / sr.transform.localPosition.x))));
                    line.SetPosition(0, new Vector3(sr.transform.localPosition.x, 0.135f, 0));
                    // Saved and flushed on every dragged frame, so the value is kept even if the
                    // touch never ends normally.
                    ObscuredPrefs.SetFloat(setting.ToString(), sr.transform.localPosition.x);
                    PlayerPrefs.Save();
                }
                
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {

                // Ending the drag clears touchedObject so swipes work again.
                if (canDrag)
                {
                    canDrag = false;
                    touchedObject = false;
                    
                }
            }
        }
    }
}
