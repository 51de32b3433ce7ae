using UnityEngine;
using TMPro;

public class DeleteText : MonoBehaviour
{
    TextMeshPro text;
    float duration = 1f;
    Color txtColor;
    float t;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<TextMeshPro>();
        txtColor = text.color;
    }

    // Update is called once per frame
    void Update()
    {
        // Resets to the starting colour every frame, so the lerp below always starts from the
        // original colour and t alone sets the fade.
        text.color = txtColor;
        // The object is destroyed once the fade has run for its whole duration.
        if (t < 1f)
        {
            text.color = Color.Lerp(text.color, new Color(0, 0, 0, 0), t);
            t += Time.deltaTime / duration;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
