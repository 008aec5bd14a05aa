/*
 * Shows one of two sets of objects, for question mode or visual mode, based on the shared
 * SceneData.questionMode flag. It also shows SceneData.AIwaveMode by tinting an image green. Each
 * mode setter writes the flag first and then calls ReloadModeWaves, which turns one list on and
 * the other off. The file label is refreshed from WavesArtifact's current file on start and every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModeGameLoader : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> visualModeObjects;
    [SerializeField]
    private List<GameObject> questionModeObjects;

    [SerializeField]
    private Image AIWaveImage;

    [SerializeField]
    private Text fileNameText;


    private Color originalColor;

    // Start is called before the first frame update
    void Start()
    {
        ReloadModeWaves();
        // The image's own color is saved before any tint so turning the AI mode off can restore
        // it; saving it after the next line would store green.
        originalColor = AIWaveImage.color;
        AIWaveImage.color = SceneData.AIwaveMode ? Color.green : originalColor;

        UpdateFileName();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateFileName();
    }

    private void UpdateFileName()
    {
        // DirectoryInfo.Name keeps only the last path segment, so a path like data/run1.csv is
        // shown as run1.csv.
        string fileName = new System.IO.DirectoryInfo(WavesArtifact.Instance.currentFile).Name;
        fileNameText.text = "<i>file:</i> " + fileName;
    }

    public void ActiveDesactivateComponents(List<GameObject> gameObjects, bool activate)
    {
        if (gameObjects != null)
        {
            foreach (GameObject it in gameObjects)
            {
                it.SetActive(activate);

                // Only direct children are switched, not deeper descendants; a null list is
                // skipped entirely.
                foreach (Transform childTransform in it.transform)
                {
                    childTransform.gameObject.SetActive(activate);
                }
            }
        }
    }




    public void ReloadModeWaves()
    {
        //Activate Components  
        if (SceneData.questionMode)
        {
            ActiveDesactivateComponents(visualModeObjects, false);
            ActiveDesactivateComponents(questionModeObjects, true);
        }
        else
        {
            ActiveDesactivateComponents(visualModeObjects, true);
            ActiveDesactivateComponents(questionModeObjects, false);
        }

    }


    public void ReloadWaves()
    {
    }

    public void SetQuestionMode()
    {
        SceneData.questionMode = true;
        ReloadModeWaves();
    }

    public void SetVisualMode()
    {
        SceneData.questionMode = false;
        ReloadModeWaves();
    }

    public void ChangeAImode()
    {
        SceneData.AIwaveMode = !SceneData.AIwaveMode;
        AIWaveImage.color = SceneData.AIwaveMode ? Color.green : originalColor;
        WavesArtifact.Instance.ChangeWaves(WavesArtifact.instance.minTime);
    }
}
