// Stand-in for the social sharing plug-in (SPShareUtility, SPInstagram): logs the network, the text and the image's size. Posts nothing.
using UnityEngine;

public static class SPShareUtility
{
    public static void TwitterShare(string status, Texture2D texture)
    {
        Log("Twitter", status, texture);
    }

    public static void FacebookShare(string message, Texture2D texture)
    {
        Log("Facebook", message, texture);
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Log("other (" + caption + ")", message, texture);
    }

    internal static void Log(string network, string text, Texture2D texture)
    {
        string image = texture == null ? "no image" : "image " + texture.width + "x" + texture.height;
        Debug.Log("[Share] " + network + ": " + text + " (" + image + ")");
    }
}

public class SPInstagram
{
    public static readonly SPInstagram instance = new SPInstagram();

    public void Share(Texture2D texture, string message)
    {
        SPShareUtility.Log("Instagram", message, texture);
    }
}
