/*
 * Shows the parent Slider's value in this object's Text through formatText, rewriting it each time
 * the slider raises onValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderValueText : MonoBehaviour
{
    private Text tmproText;

    [SerializeField, Tooltip("The text shown will be formatted using this string.  {0} is replaced with the actual value")]
    private string formatText = "{0}°";

    void Start()
    {
        tmproText = GetComponent<Text>();

        // The text updates only on changes, not on the initial value.
        GetComponentInParent<Slider>().onValueChanged.AddListener(HandleValueChanged);
    }

    private void HandleValueChanged(float value)
    {
        tmproText.text = string.Format(formatText, value);
    }

}
