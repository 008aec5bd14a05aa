/*
 * Turns a hex color string into a Unity Color: "0x" and "#" are removed, then digit pairs give
 * red, green, blue and, for eight digits, alpha.
 */
using System;
using UnityEngine;

/// <summary>
/// https://forum.unity.com/threads/hexadecimal-rgb-to-hex-vector3.536978/
/// </summary>

public class ColorUtilities
{
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte alpha = 0xff;
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        // With six digits, such as "FF8000", alpha stays 255 and the result is opaque (255,128,0).
        if (hex.Length == 8)
        {
            alpha = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, alpha);
    }
}
