/*
 * Shows one channel label per signal of the current recording beside the chart. The single live
 * instance is exposed through Instance, and CreateEEGelectrodeBar rebuilds every label from
 * WavesArtifact's signal names, spreading them evenly over the content's height.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * The bar of channel labels beside the chart.
 */
public class EEGElectrodesBar : MonoBehaviour
{
    public GameObject content;
    public GameObject labelPrefab;

    private static EEGElectrodesBar instance;
    public static EEGElectrodesBar Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        if (Instance != null)
        {
            // A second bar destroys only this component, not its GameObject, and leaves the first
            // instance in place.
            Destroy(this);
            return;
        }
        instance = this;
    }

    /**
     * One label per channel of the current recording, top to bottom in channel order.
     */
    public void CreateEEGelectrodeBar()
    {
        // Counting down means each child index stays valid while earlier labels are destroyed.
        for (int i = content.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(content.transform.GetChild(i).gameObject);
        }
        var names = WavesArtifact.Instance.GetSignalNames();
        // Example: a height of 500 with 4 names gives 125 per label. With no names the division
        // yields infinity, but the loop below then never runs.
        float height = content.GetComponent<RectTransform>().sizeDelta.y / names.Count;
        for (int i = 0; i < names.Count; i++)
        {
            GameObject label = Instantiate(labelPrefab);
            label.transform.SetParent(content.transform);
            // Positions are measured from the content's centre: with 4 labels of 125, i = 0 sits
            // at 187.5 and i = 3 at −187.5.
            label.transform.localPosition = new Vector3(0, height * (names.Count / 2f - i - 0.5f), 0);
            label.GetComponent<Text>().text = names[i];
        }
    }
}
