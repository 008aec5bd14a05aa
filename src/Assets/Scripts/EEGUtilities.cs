/*
 * Static helpers for EEG values, which lie in a fixed symmetric range, and for simple scene points
 * and markers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EEGUtilities
{

    private static float minEEGValue = -21.450f;
    private static float maxEEGValue = 21.450f;

    /// <summary>
    /// Maps a value linearly from the fixed EEG range to [minNew, maxNew]; for example 0 mapped to
    /// [0, 1] gives 0 + (21.45 / 42.9) * 1 = 0.5.
    /// </summary>
    public static float normalizate(float minNew, float maxNew, float value)
    {
        return minNew + ((value - minEEGValue) / (maxEEGValue - minEEGValue) * (maxNew - minNew));
    }

    /// <summary>
    /// The same mapping from a caller-given range [a, b]; if a equals b, the float division yields
    /// infinity or NaN.
    /// </summary>
    public static float normalizate(float minNew, float maxNew, float a, float b, float value)
    {
        return minNew + ((value - a) / (b - a) * (maxNew - minNew));
    }

    public static float GenerateRandom()
    {
        // Unity's float Random.Range includes both ends of the range.
        return UnityEngine.Random.Range(EEGUtilities.minEEGValue, EEGUtilities.maxEEGValue);
    }

    public static List<float> GenerateRandom(int n)
    {
        var random = new List<float>();
        for (int i = 0; i < n; i++)
        {
            random.Add(GenerateRandom());
        }
        return random;
    }

    public static Vector3 ConvertPixelTo3dPoint(Vector3 screenPoint)
    {
        // The z of screenPoint is taken as the distance from Camera.main.
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(screenPoint);
        Debug.Log("screenPoint: " + screenPoint + " worldPoint: " + worldPoint);
        return worldPoint;
    }

    public static GameObject CreateSphere(Vector3 point, Color c)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        float scale = 0.1f;
        Vector3 localScale = new Vector3(scale, scale, scale);
        go.transform.position = point;
        go.GetComponent<Renderer>().material.color = c;
        go.transform.localScale = localScale;
        // Disables the collider so that physics and raycasts ignore the marker.
        go.GetComponent<Collider>().enabled = false;
        go.GetComponent<SphereCollider>().enabled = false;
        return go;
    }

}
