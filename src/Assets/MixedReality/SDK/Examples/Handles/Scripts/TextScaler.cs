using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextScaler : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        SetSizes();
    }

    // This is the method you need to call whenever you change one of the text fields.
    // Set them all to the max value and then let the code figure out the right size.
    public void SetSizes()
    {
        // Raising the cap first lets best fit find each field's largest fitting size again, not
        // the old shared size.
        foreach (Text t in m_TextList)
            t.resizeTextMaxSize = 1000;

        StartCoroutine(WaitFrame());
    }

    // Need to wait until the next frame so the resize can take effect.
    public IEnumerator WaitFrame()
    {
        // Best-fit sizes in cachedTextGenerator are only refreshed after the next layout pass.
        yield return 0;
        ApplySizes();
    }

    // Go through the text fields, find the smallest size and set all of them to match.
    public void ApplySizes()
    {
        if (m_TextList.Length > 0)
        {
            // Seeds from the first field even if it is inactive; an empty list keeps the previous
            // size.
            m_Size = m_TextList[0].cachedTextGenerator.fontSizeUsedForBestFit;
        }

        foreach (Text t in m_TextList)
        {
            if (!t.isActiveAndEnabled)
            {
                continue;
            }

            if (t.cachedTextGenerator.fontSizeUsedForBestFit < m_Size)
            {
                m_Size = t.cachedTextGenerator.fontSizeUsedForBestFit;
            }
        }

        // Clamp, so a best fit of 52 becomes 40.
        m_Size = m_Size > maxFontSize ? maxFontSize : m_Size;

        foreach (Text t in m_TextList)
        {
            t.resizeTextMaxSize = m_Size;
        }

    }

    // List of all the Text fields to match in size
    public Text[] m_TextList;
    private int m_Size = 1;

    [SerializeField]
    private int maxFontSize = 40;


}
