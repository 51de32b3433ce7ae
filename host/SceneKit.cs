using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, made in code: the builders' shared helpers.
/// </summary>
static class SceneKit
{
    /// <summary>A GameObject in the scene being built, at a local position under parent.</summary>
    public static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
        {
            go.tag = tag;
        }
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>The scene's orthographic camera, tagged MainCamera, at z = -10.</summary>
    public static Camera MainCamera()
    {
        GameObject go = Make("Main Camera", null, 0, 0, "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    public static TextMeshPro Text(string name, Transform parent, string text = "", float x = 0, float y = 0)
    {
        TextMeshPro tmp = Make(name, parent, x, y).AddComponent<TextMeshPro>();
        tmp.text = text;
        tmp.color = Color.white;
        return tmp;
    }

    public static TextMeshProUGUI UIText(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI tmp = Make(name, parent).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        tmp.color = Color.white;
        return tmp;
    }

    public static SpriteRenderer Sprite(string name, Transform parent, float x = 0, float y = 0)
    {
        SpriteRenderer sr = Make(name, parent, x, y).AddComponent<SpriteRenderer>();
        sr.sprite = Placeholder<Sprite>(name);
        return sr;
    }

    public static ParticleSystem Particles(string name, Transform parent, bool loop = true, float duration = 1)
    {
        ParticleSystem ps = Make(name, parent).AddComponent<ParticleSystem>();
        ps.loop = loop;
        ps.duration = duration;
        return ps;
    }

    /// <summary>A blank asset named as src/ names it (art and sound are placeholders).</summary>
    public static T Placeholder<T>(string name) where T : Object, new()
    {
        T asset = new T();
        asset.name = name;
        return asset;
    }

    /// <summary>Keeps go out of the scene, as a prefab asset.</summary>
    public static GameObject Prefab(GameObject go)
    {
        Player.MakePrefab(go);
        return go;
    }
}
