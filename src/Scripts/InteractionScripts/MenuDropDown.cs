using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuDropDown : MonoBehaviour
{

    Dropdown dropdown;
    // Use this for initialization
    void Start()
    {
        dropdown = GetComponent<Dropdown>();
        dropdown.value = SceneData.feedbackOption;
        List<Dropdown.OptionData> options = dropdown.options;
        options.RemoveAt(options.Count - 1);//This option is added only in once. So, it's deleted because it is not used.
    }

    public void ChangeFeedback(int option)
    {
        Debug.Log("option:" + dropdown.value);
        SceneData.feedbackOption = dropdown.value;
    }
}
