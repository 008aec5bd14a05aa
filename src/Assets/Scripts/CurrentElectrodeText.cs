/*
 * Singleton label that shows the name of the current electrode. The static SetMessage needs Awake
 * to have set the instance first.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentElectrodeText : MonoBehaviour
{
    private static CurrentElectrodeText instance;
    public static CurrentElectrodeText Instance
    {
        get
        {
            return instance;
        }
    }
    
    public Text electrodeText;
    
    private void Awake()
    {
        // A later duplicate destroys only this component, not its GameObject, and keeps the first
        // instance.
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public static void SetMessage(string s)
    {
        // An empty string clears the label instead of showing a bare prefix.
        if (s.Length > 0)
        {
            instance.electrodeText.text = "Electrode:\n" + s;
        }
        else
        {
            instance.electrodeText.text = s;
        }
    }

}
