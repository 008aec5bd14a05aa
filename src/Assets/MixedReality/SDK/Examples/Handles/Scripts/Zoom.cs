/*
 * Maps a UI slider onto the main camera's field of view in reverse, so slider value 1 gives 10
 * degrees and 0 gives 80.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zoom : MonoBehaviour
{
    private Slider slider;

    private const float xMax = 0;
    private const float xMin = 1;
    private const float a = 10;
    private const float b = 80;

    static float defaultValue = 45f;
    /// <summary>
    /// With the arguments swapped, this computes 1 + (45 - 10) * (0 - 1) / (80 - 10) = 0.5, the
    /// slider position for 45 degrees.
    /// </summary>
    static float sliderDefaultValue = Normalize(defaultValue, a, b, xMin, xMax);

    void Start()
    {
        slider = GetComponent<Slider>();
        slider.value = sliderDefaultValue;
    }

    public void ChangeZoomCamera(float value)
    {
        Camera.main.fieldOfView = Normalize(value, xMin, xMax, a, b);

    }

    static float Normalize(float x, float xMin, float xMax, float a, float b)
    {
        return a + (x - xMin) * (b - a) / (xMax - xMin);
    }

}
