/*
 * Blinks the attached Light by flipping it every 0.2 seconds while the game is not stopped and
 * either blink mode is on or the head is in the HYPERVENTILATION state. In every other frame the
 * light is forced off. Blink mode is switched by the public methods, and the bulb is reachable
 * through Instance only after Start has run.
 */
using UnityEngine;

public class LightBulb : MonoBehaviour
{
    Light myLight;
    float time = 0;

    private static LightBulb instance;

    public static LightBulb Instance
    {
        get { return instance; }
    }

    float blinkTime = 0.2f;
    private bool blinkMode = false;
	// Use this for initialization
	void Start () {

        // A second bulb removes only its own component, so Instance keeps pointing to the first
        // one.
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }

        instance = this;
        myLight = GetComponent<Light>();

    }
	
	// Update is called once per frame
	void Update () {
        if (!WavesArtifact.Instance.StopGame && (blinkMode || HeadController.Instance.state == HeadController.State.HYPERVENTILATION))
        {
            time += Time.deltaTime;
            if (time >= blinkTime)
            {
                // Resetting to zero instead of subtracting drops any overshoot, so each flip waits
                // at least blinkTime.
                time = 0;
                changeLight();
            }
        }else { 
            myLight.enabled = false;
        }
	}

    public void ActivateBlinks()
    {
        blinkMode = true;
        time = 0;
    }

    public void DesactivateBlink()
    {
        blinkMode = false;
        TurnOffLight();
    }

    public void changeLight()
    { 
        myLight.enabled = !myLight.enabled;
    }

    public void TurnOnLight()
    {
        if (!myLight.isActiveAndEnabled) myLight.enabled = true;
    }

    public void TurnOffLight()
    {
        if (myLight.isActiveAndEnabled) myLight.enabled = false;
    }

    public void ControlBlink()
    {
        if (blinkMode)
        {
            DesactivateBlink();
        }
        else
        {
            ActivateBlinks();
        }
    }
}
