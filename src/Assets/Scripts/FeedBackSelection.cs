using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FeedBackSelection : MonoBehaviour
{
    static FeedBackSelection instance;//Static, because we only need one instance 
    //Player score choices will appear in the canvas as a texts

    public GameObject humanFeedback, exactFeedback,exactFeedbackWithImages;

    private Dropdown dropdown;

    public static FeedBackSelection Instace { get { return instance; } }//Create a static propertie


    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        dropdown = this.GetComponent<Dropdown>();
        dropdown.value = SceneData.feedbackOption;
        ChangeFeedback(dropdown.value);
        this.HideContentFeedbackSystems();
        if(SceneData.feedbackOption == 0 ||SceneData.feedbackOption == 1)
        {
            dropdown.interactable = false;
        }
    }

    /**
     * https://stackoverflow.com/questions/32155104/unity-how-to-disable-dropdowns-last-item-in-selection-options-when-disabled-i
     */
    public void ChangeFeedback(int option)
    {
        option = dropdown.value;//This is obtained directly in the canvas
        ElectrodeButton selectedElectrode = ElectrodeButton.GetCurrentElectrodeButton();
        if (option == 0)
        {
           
            humanFeedback.SetActive(true);
            exactFeedback.SetActive(false);
            exactFeedbackWithImages.SetActive(false);
        }
        else if (option == 1)
        {
            humanFeedback.SetActive(false);
            exactFeedback.SetActive(false);
            exactFeedbackWithImages.SetActive(true);
        }
        else if(option == 2)
        {
            humanFeedback.SetActive(true);
            exactFeedback.SetActive(true);
            exactFeedbackWithImages.SetActive(false);
        }

        if (selectedElectrode != null && ScoreController.Instance.GetNumberAttempts(selectedElectrode.ElectrodeName) > 0)
        {
            //In order to change the FeedbackSelection after we have clicked
            ShowContentFeedbackSystems();
        }


    }

    //Called in the beggining
    public void HideContentFeedbackSystems()
    {
        //First we need to hide all the childs of both of them
        ShowHideChilds(humanFeedback, false);
        ShowHideChilds(exactFeedback, false);
        ShowHideChilds(exactFeedbackWithImages, false);

        //Then we show
        if (dropdown.value == 0)
        {
            humanFeedback.SetActive(true);
            exactFeedbackWithImages.SetActive(false);
            exactFeedback.SetActive(false);
        }
        else if(dropdown.value == 1)
        {
            humanFeedback.SetActive(false);
            exactFeedbackWithImages.SetActive(true);
            exactFeedback.SetActive(false);
        }
        else if (dropdown.value == 2)
        {
            humanFeedback.SetActive(true);
            exactFeedback.SetActive(true);
            exactFeedbackWithImages.SetActive(false);
        }
    }
    //Called whe a electrode is clicked
    public void ShowContentFeedbackSystems()
    {
        ShowHideChilds(humanFeedback, true);//WE always need the human feedback
        if (dropdown.value == 1)
        {
            ShowHideChilds(exactFeedbackWithImages, true);
        }
        else if (dropdown.value == 2)
        {
            ShowHideChilds(exactFeedback, true);
        }
    }

    private void ShowHideChilds(GameObject feedbackUI,bool show)
    {
        //This method is needed to hide or show the childs in the FeedbackSelection
        Transform feedback = feedbackUI.transform;
        for (int i = 0; i < feedback.childCount; i++)
        {//Borro las cosas de la ventana para que se pueda ver la nueva ventana
            GameObject child = feedback.GetChild(i).gameObject;
            if (!child.name.Equals("Title"))//We don't want to delete the "title"
            {
                child.SetActive(show);
            }
        }

    }
}
