using System.Collections.Generic;

/// <summary>
/// Typed lookup in push notification data: true only when the key holds a T.
/// </summary>
public static class DictionaryExtensions
{
    public static bool TryGetValue<T>(this Dictionary<string, object> dictionary, string key, out T value)
    {
        object found;
        if (dictionary.TryGetValue(key, out found) && found is T)
        {
            value = (T)found;
            return true;
        }
        value = default(T);
        return false;
    }
}
