/*
 * Marks a 3D electrode object with its name and recolors it to show highlighting.
 */
using UnityEngine;

public class EEGElectrode : MonoBehaviour
{
    public string electrodeName;

    public string ElectrodeName
    {
        get
        {
            return electrodeName;
        }

        set
        {
            electrodeName = value;
        }
    }

    public void HighLightElectrode(Color newColor)
    {
        // Recolors the Renderer on the first child, so the object's child order matters.
        var mat = gameObject.transform.GetChild(0).GetComponent<Renderer>().material;
        mat.color = newColor;
    }
    
}
