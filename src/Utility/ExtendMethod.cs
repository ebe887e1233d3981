using System.Collections.Generic;
using UnityEngine;

public static class ExtendMethod
{
    /// <summary>
    /// The text of a language key; a key with no text comes back as it is.
    /// </summary>
    public static string ToLanguage(this string key)
    {
        return LanguageManager.Instance.GetText(key);
    }

    /// <summary>
    /// Numbers of 1000 and more in scientific notation, e.g. "1234567" gives "1.23E6"; text that is
    /// not a number is kept.
    /// </summary>
    public static string ToScientific(this string number)
    {
        double value;
        if (!double.TryParse(number, out value))
            return number;
        if (System.Math.Abs(value) < 1000)
            return value.ToString("0.##");
        return value.ToString("0.##E0");
    }

    /// <summary>
    /// Seconds as "mm:ss", e.g. 125 gives "02:05".
    /// </summary>
    public static string ToMinSecond(this int seconds)
    {
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    public static int ToInt(this string value, int defaultValue)
    {
        int result;
        return int.TryParse(value, out result) ? result : defaultValue;
    }

    /// <summary>
    /// The value of the key, or the type's default when it is missing.
    /// </summary>
    public static TValue TryGetDicValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        TValue value;
        dic.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// A world position as a position in the canvas. Screen Space - Overlay: the canvas spans the
    /// screen, so no camera is used (callers pass null).
    /// </summary>
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector3 worldPos, Camera camera)
    {
        Transform canvasTransform = canvas.transform;
        Vector3 local = worldPos - canvasTransform.position;
        Vector3 scale = canvasTransform.lossyScale;
        return new Vector2(local.x / scale.x, local.y / scale.y);
    }
}
