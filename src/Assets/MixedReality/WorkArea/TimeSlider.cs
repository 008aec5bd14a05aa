/*
 * Keeps a timeline slider and its labels in step with WavesArtifact's playback time, and sends
 * positions the user picks back through ChangeWave. Only the first instance registers as Instance.
 * Every half second, Update refreshes the labels and sets the slider to the elapsed fraction. In
 * question mode the slider is locked and its handle hidden; otherwise the slider follows playback
 * only while userManipulatingIt is false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TimeSlider : MonoBehaviour
{
    public Text maxText;
    public Text timeText;
    public Text minIntervalText;
    Slider slider;
    public Text maxIntervalText;
    public GameObject handler;
    static TimeSlider instance;
    public static TimeSlider Instance { get { return instance; } }

    float countDelay = 0;
    float delayTime = 0.5f;

    bool userManipulatingIt = false;

    void Start()
    {
        // A later TimeSlider destroys only its own component and leaves the first one as Instance.
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;

        slider = GetComponent<Slider>();
        maxText.text = WavesArtifact.Instance.MAX_TIME.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        countDelay += Time.deltaTime;

        // countDelay adds up frame times and resets after each refresh, so the labels update about
        // every delayTime seconds rather than every frame.
        if (countDelay > delayTime)
        {
            minIntervalText.text = System.Math.Round(WavesArtifact.Instance.minTime, 2).ToString();
            maxIntervalText.text = System.Math.Round(WavesArtifact.Instance.maxTime, 2).ToString();
            maxText.text = WavesArtifact.Instance.MAX_TIME.ToString();

            ValueChangeCheck();

            countDelay = 0;

            if (SceneData.questionMode)
            {
                slider.interactable = false;
                handler.SetActive(false);
                // This is the elapsed fraction; for example, CurrentTime 3 with MAX_TIME 12 gives
                // 0.25.
                slider.value = WavesArtifact.CurrentTime / WavesArtifact.Instance.MAX_TIME;
            }

            else
            {
                slider.interactable = true;
                handler.SetActive(true);

                if (!userManipulatingIt)
                {
                    slider.value = WavesArtifact.CurrentTime / WavesArtifact.Instance.MAX_TIME;
                }
            }
        }
    }

    public void ValueChangeCheck()
    {
        double currentValue = System.Math.Round(WavesArtifact.CurrentTime, 2);
        timeText.text = currentValue.ToString();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log(gameObject.name + " Was Clicked.");

        float normalizedValue = slider.normalizedValue;

        print("You pushed me!");

        WavesArtifact.Instance.ChangeWave(normalizedValue);
    }

    public void ChangeTime()
    {
        // Ignored in question mode, which matches the locked slider.
        if (!SceneData.questionMode)
        {
            float normalizedValue = slider.normalizedValue;

            print("You pushed me!");

            WavesArtifact.Instance.ChangeWave(normalizedValue);

            slider.value = normalizedValue;
        }
    }

    public void UpdateSlide(float value)
    {
        slider.value = value;
    }

}
