/*
 * Lets a UI Dropdown pick one of seven EDF+ recordings under the streaming assets folder and loads
 * the chosen file through WavesArtifact. Start fills the shared static path table and restores the
 * last selection from SceneData, and DropdownValueChanged saves the new index and loads that file.
 * GetFile reads the same table, so it works only after some instance has run Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RecordingsDropDown : MonoBehaviour
{
    const int N = 7;
    static string[] files;
    private string path;
    private Dropdown dropdown;

    void Start()
    {
        files = new string[N];

        path = Application.streamingAssetsPath;
        var subPath = "/waveFiles/EDF+/"; 
          
        files[0] = path + subPath + "Recording.edf"; 
        files[1] = path + subPath + "Recording1.edf"; 
        files[2] = path + subPath + "Recording2.edf"; 
        files[3] = path + subPath + "Recording3.edf"; 
        files[4] = path + subPath + "Recording4.edf";
        files[5] = path + subPath + "Recording5.edf";
        files[6] = path + subPath + "Recording6.edf";

        dropdown = GetComponent<Dropdown>();
        dropdown.value = SceneData.eegLastSampleFileOption;
        
    }

    void Update() { }

    public static string GetFile(int index)
    {
        return files[index];
    }

    public void DropdownValueChanged(int value)
    {
        SceneData.eegLastSampleFileOption = dropdown.value;
        // Option index i maps to files[i], so the dropdown needs exactly seven options in this
        // order.
        var file = files[dropdown.value];
        WavesArtifact.instance.LoadNewFile(file);
    }
}
