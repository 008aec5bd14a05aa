/*
 * Keeps a Dropdown in sync with SceneData.selectedHeadOption: Start loads the stored index, and
 * ChangeFeedback writes dropdown.value back.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadDropDown : MonoBehaviour
{
    Dropdown dropdown;
    // Start is called before the first frame update
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.value = SceneData.selectedHeadOption;
    }

    public void ChangeFeedback(int option)
    {
        Debug.Log("option:" + dropdown.value);
        SceneData.selectedHeadOption = dropdown.value;
    }
}
