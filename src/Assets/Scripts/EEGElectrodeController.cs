/*
 * Keeps a singleton registry that maps each electrode name to the electrode objects placed under
 * it, newest last. New electrodes are instantiated at a raycast hit and turned to face the
 * averaged normal of the hit triangles, and callers then register them by name. Highlighting
 * recolors only the newest object for a name and restores the last highlighted object's color
 * unless that object shows the OK or error color. Deletion removes a name's objects except an
 * optional kept one, and clearing destroys every object not showing the OK color and then drops
 * all entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class EEGElectrodeController : MonoBehaviour {

    public static Color SELECTION_ELECTRODE_COLOR = Color.yellow;
    public static Color PREVIOUS_ELECTRODE_COLOR = ColorUtilities.hexToColor("3182DFFF");
    public static Color OK_EEG_COLOR = Color.green;
    public static Color ERROR_EEG_COLOR = Color.red;


    public GameObject Electrode;

    /// <summary>
    /// Several objects may share one name, and because each list keeps insertion order, its last
    /// entry is the most recently added.
    /// </summary>
    public Dictionary<string, List<GameObject>> electrodes = new Dictionary<string, List<GameObject>>();
    
    private static EEGElectrodeController instance;
    public static EEGElectrodeController Instance
    {
        get
        {
            return instance;
        }
    }

    private GameObject currentElectrode;
    private Color previousColor;
    

    /// <summary>
    /// A second controller destroys only its own component, so the first one stays as Instance.
    /// </summary>
    void Start()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }



    public void AddElectrode(string electrodeName, GameObject eeg)
    {
        // The prefab's first child must carry an EEGElectrode component, and the name is written
        // onto it.
        eeg.transform.GetChild(0).GetComponent<EEGElectrode>().electrodeName = electrodeName;

        if (electrodes.ContainsKey(electrodeName))
        {
            electrodes[electrodeName].Add(eeg);
        }
        else
        {
            var list = new List<GameObject>();
            list.Add(eeg);
            electrodes[electrodeName] = list;
        }
    }

    public List<GameObject> GetEEGs(string electrodeName)
    {
        List<GameObject> eegs;
        // Returns null rather than an empty list for a name that was never added.
        electrodes.TryGetValue(electrodeName, out eegs);
        return eegs;
    }
    
    public void HighLightElectrode(string electrodeName, Color newColor)
    {
        var eegs = GetEEGs(electrodeName);
        if (eegs != null && eegs.Count > 0)
        {
            // For example, with three objects under one name, index 2 (the latest added) is the
            // one recolored.
            var currentEEG = eegs[eegs.Count - 1];
            var mat = currentEEG.transform.GetChild(0).GetComponent<Renderer>().material;
            if (mat != null)
            {
                if(currentElectrode != null)
                {
                    var color = currentElectrode.transform.GetChild(0).GetComponent<Renderer>().material.color;
                    // OK and error colors are status results, so the stored pre-highlight color
                    // does not overwrite them.
                    if (color != OK_EEG_COLOR && color != ERROR_EEG_COLOR)
                    {
                        currentElectrode.transform.GetChild(0).GetComponent<Renderer>().material.color = previousColor;
                    }
                }
                previousColor = mat.color;
                currentElectrode = currentEEG;
                mat.color = newColor;
            }
        }
    }
    

    public void CreateEEGElectrode(RaycastHit hit, out GameObject eeg, Transform t)
    {
        eeg = Instantiate(Electrode, hit.point, Quaternion.identity);
        var eegTransform = eeg.transform;
        eegTransform.SetParent(t);

        // LookRotation points the object's forward axis along the averaged surface normal at the
        // hit point.
        var normal = Controller.Instance.GetAvarageOfNormals(Controller.Instance.GetTrianglesIndexesOfHit(hit));
        eeg.transform.rotation = Quaternion.LookRotation(normal);
    }

    public void DeleteElectrodes(string electrodeName, GameObject noDeleteGO = null)
    {
        var eegs = GetEEGs(electrodeName);
        if (eegs != null && eegs.Count > 0)
        {
            // Targets are collected first because removing from the same list while enumerating it
            // would throw.
            var destroyList = new List<GameObject>();
            foreach (var eeg in eegs)
            {
                if(noDeleteGO != null && eeg.Equals(noDeleteGO))
                {
                    continue;
                }
                destroyList.Add(eeg);
            }
            foreach (var eeg in destroyList)
            {
                Destroy(eeg);
                electrodes[electrodeName].Remove(eeg);
            }
        }
    }


    public void ClearAllElectrodes()
    {
        if (electrodes.Count > 0)
        {
            foreach (var par in electrodes)
            {
                var list = par.Value;
                // Iterating backwards means Remove does not shift indices that are still to be
                // visited.
                for (int i = list.Count-1; i >= 0; i--)
                {
                    var go = list[i];
                    var meshColor = go.transform.GetChild(0).GetComponent<Renderer>().material.color;
                    if (meshColor != OK_EEG_COLOR)
                    {
                        Destroy(go);
                        list.Remove(go);
                    }
                }
            }
            // Every entry is dropped, including OK-colored objects, which stay in the scene but
            // are no longer tracked.
            electrodes.Clear();
            FeedBackSelection.Instace.HideContentFeedbackSystems();
        }
    }

}
