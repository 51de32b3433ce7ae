using UnityEngine;
using TMPro;

public class CreditsTextChange : MonoBehaviour
{

    public string[] title;
    public string[] subTitle;
    public TextMeshPro titleText, subTitleText;
    float alpha;
    bool canChangeText;
    int i;
    public float duration = 5f;

	void Update ()
    {
        LerpAlpha();
        // Alpha below 5 out of 255 counts as faded out. The flag makes the text change only once
        // per fade-out, and only a frame above the threshold re-arms it.
        if (titleText.color.a * 255 < 5 && canChangeText)
        {
            ChangeText();
            canChangeText = false;
        }
        else if (titleText.color.a * 255 >= 5)
        {
            canChangeText = true;
        }
	}

    void LerpAlpha()
    {
        // PingPong runs t from 0 up to duration and back. Lerp clamps t to 1, so with duration 5
        // the text stays fully opaque for most of each cycle.
        float t = Mathf.PingPong(Time.fixedTime, duration);
        alpha = Mathf.Lerp(0, 1, t);
        titleText.color = new Color(titleText.color.r, titleText.color.g, titleText.color.b, alpha);
        subTitleText.color = new Color(subTitleText.color.r, subTitleText.color.g, subTitleText.color.b, alpha);
    }

    void ChangeText()
    {
        titleText.text = title[i];
        subTitleText.text = subTitle[i];        
        i++;
        // Wraps to the first entry. subTitle is indexed by the same i, so it needs at least as
        // many entries as title.
        if (i == title.Length)
        {
            i = 0;
        }
    }
}
