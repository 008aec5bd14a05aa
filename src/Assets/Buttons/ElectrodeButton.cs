/*
 * Drives one clickable electrode button and tracks, in a static field shared by all buttons, which
 * button is the current selection. Each button's state lives only in its Image color: white is
 * untouched, light blue was attempted before, yellow is selected, green is done and red is failed.
 * A click moves the selection and recolors the previous button. It also syncs the 3D electrode
 * highlight and the feedback panels, then refreshes the electrode name and attempt labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectrodeButton : MonoBehaviour
{

    private static Color selectedColor = Color.yellow;
    private static Color selectedInBackgroundColor = ColorUtilities.hexToColor("36C0EEFF");
    private static Color doneColor = Color.green;
    private static Color defaultColor = Color.white;
    private static Color errorColor = Color.red;


    /// <summary>
    /// Current selection shared across every button; it is set on each accepted click and cleared
    /// to null when an electrode is validated or invalidated.
    /// </summary>
    private static ElectrodeButton electrodeButton = null;

    private string electrodeName;
    private Image img;


    public string ElectrodeName
    {
        get
        {
            return electrodeName;
        }
    }

    
    public static ElectrodeButton Instance
    {
        get
        {
            return electrodeButton;
        }
    }

    void Start()
    {
        // The electrode name comes from the child Text label, and GetIndex and the score and
        // highlight calls all look electrodes up by this string.
        electrodeName = GetComponentInChildren<Text>().text;
        img = GetComponent<Image>();
    }

    public void OnAction()
    {
        // Clicks are ignored before Start has set img, and on buttons already green or red, since
        // no code here turns those colors back.
        if (img != null && img.color != doneColor && img.color != errorColor)
        {
            //Unselect previous electrode
            if (electrodeButton != null && electrodeButton.img.color != doneColor && electrodeButton.img.color != errorColor)
            {
                // Only a previous electrode that is still yellow has its 3D highlight switched to
                // the previous-electrode color.
                if(electrodeButton.img.color == selectedColor)
                {
                    EEGElectrodeController.Instance.HighLightElectrode(electrodeButton.electrodeName, EEGElectrodeController.PREVIOUS_ELECTRODE_COLOR);
                }
                electrodeButton.img.color = defaultColor;
                // A previous electrode with at least one attempt turns light blue instead of
                // white, marking it as attempted.
                if (ScoreController.Instance.GetNumberAttempts(electrodeButton.electrodeName) > 0)
                {
                    electrodeButton.img.color = selectedInBackgroundColor;
                }
            }

            electrodeButton = this;

            if (img.color == selectedInBackgroundColor)
            {
                EEGElectrodeController.Instance.HighLightElectrode(electrodeName, EEGElectrodeController.SELECTION_ELECTRODE_COLOR);
                var eegs = EEGElectrodeController.Instance.GetEEGs(electrodeName);
                if (eegs != null && eegs.Count > 0)
                {
                    var localEEG = eegs[eegs.Count - 1].transform.localPosition;
                    FeedbackSystem.Instance.CalculateFeedBack(localEEG);
                    FeedBackSelection.Instace.ShowContentFeedbackSystems();
                }
                else
                {
                    FeedBackSelection.Instace.HideContentFeedbackSystems();
                }
            }
            else if(img.color == defaultColor)
            {
                FeedBackSelection.Instace.HideContentFeedbackSystems();
            }
            img.color = selectedColor;
            NotificationController.Instance.ClearAll();            
            CurrentElectrodeText.SetMessage(electrodeName);
            ElectrodeNumberAttempts.ShowNumberAttempts(electrodeName);
        }
    }

    
    public void ValidateElectrode()
    {
        
        // Acts only while the current selection is still yellow: this button turns green and the
        // selection clears, so ElectrodeSelected returns false until the next click.
        if (electrodeButton != null && electrodeButton.img.color == selectedColor)
        {
            img.color = doneColor;
            electrodeButton = null;
        }
    }

    /// <summary>
    /// Same rule as ValidateElectrode, but the button turns red.
    /// </summary>
    public void InvalidateElectrode()
    {
        if (electrodeButton != null && electrodeButton.img.color == selectedColor)
        {
            img.color = errorColor;
            electrodeButton = null;
        }
    }

    public static ElectrodeButton GetCurrentElectrodeButton()
    {
        return electrodeButton;
    }

    public int GetIndex(string electrodeName)
    {
        // The Dictionary indexer throws KeyNotFoundException for any name that is not one of the
        // 21 keys.
        return ElectrodesOrganization.ElecrodesDictionary[electrodeName];
    }

    public static bool ElectrodeSelected()
    {
        // True only while a button is selected and its color is still yellow.
        return electrodeButton != null && electrodeButton.img.color == selectedColor;
    }
    
}
