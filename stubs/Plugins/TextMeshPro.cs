// Stand-in for the TextMesh Pro plug-in (TMPro): text components and the font asset, kept as state. Draws nothing.
using UnityEngine;

namespace TMPro
{
    /// <summary>A font asset (Resources.Load finds a blank placeholder of its name).</summary>
    public class TextMeshProFont : Object
    {
    }

    /// <summary>World-space text.</summary>
    public class TextMeshPro : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float fontSize { get; set; } = 36;
        public TextMeshProFont font { get; set; }
    }

    /// <summary>Canvas (UI) text.</summary>
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float fontSize { get; set; } = 36;
        public TextMeshProFont font { get; set; }
    }
}
