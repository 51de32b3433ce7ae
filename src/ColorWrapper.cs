/*
 * Saves a colour to ObscuredPrefs as four float entries, keyed by the name plus ".r", ".g", ".b"
 * and ".a", and rebuilds it from those same four keys.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ColorWrapper
{
    public static void SetColor(string name, Color color)
    {
        ObscuredPrefs.SetFloat(name + ".r", color.r);
        ObscuredPrefs.SetFloat(name + ".g", color.g);
        ObscuredPrefs.SetFloat(name + ".b", color.b);
        ObscuredPrefs.SetFloat(name + ".a", color.a);
    }

    public static Color GetColor(string name)
    {
        return new Color(ObscuredPrefs.GetFloat(name + ".r"), ObscuredPrefs.GetFloat(name + ".g"), ObscuredPrefs.GetFloat(name + ".b"), ObscuredPrefs.GetFloat(name + ".a"));
    }
}
