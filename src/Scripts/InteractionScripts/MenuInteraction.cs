/*
 * Backs the menu buttons. They switch Controller.currentMode, forward actions to Controller,
 * EEGElectrodeController and FeedbackSystem, or set flags on Controller. A dropdown picks how many
 * percentage marks are drawn on the selected line: GetOptionPercentage turns its index into the
 * list of fractions that ChangePercentages passes to Line.DrawMarksLine. The first instance is
 * kept in a static field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using enumerations;

public class MenuInteraction : MonoBehaviour
{
    public GameObject percentagesUI;
    Dropdown percentageDrowDown;
    private static MenuInteraction _instance;

    public static MenuInteraction Instance
    {
        get
        {
            return _instance;
        }
    }
    public GameObject Head;
    public GameObject help;

    private bool hasDots;
    private bool hasLines;

    void Start()
    {
        // Keeps only the first instance. A later instance destroys its own component, not its
        // GameObject, and skips the dropdown setup.
        if (_instance != null)
        {
            Destroy(this);
        }
        else
        {
            _instance = this;
            percentageDrowDown = percentagesUI.GetComponent<Dropdown>();
            // When SceneData turns percentages off, index 5 (no percentages) is selected and the
            // dropdown is disabled so it can't be changed.
            if (!SceneData.showPercentages)
            {
                SetPercentageOption(5);
                percentageDrowDown.enabled = false;
            }
        }
    }

    public void activateDrawOnHeadOption()
    {
        Debug.Log("activating!");
        Controller.currentMode = Mode.DRAW_MARKS;

    }
    public void activateLineOption()
    {
        Debug.Log("activating!");
        Controller.currentMode = Mode.DRAW_LINES;
        DiscartLine();

    }

    public void activateElectrodeOption()
    {
        Debug.Log("activating!");
        Controller.currentMode = Mode.PLACE_ELECTRODE;
    }

    public void ClearAllElectrodes()
    {
        EEGElectrodeController.Instance.ClearAllElectrodes();
    }

    public void ResetHeadOrientation()
    {
        Controller.Instance.ResetRotation();
        // Feedback is recalculated after the reset so that it uses the restored orientation.
        FeedbackSystem.Instance.RecalculateFeedBackTakingIntoAccountRotation();
    }

    public void Exit()
    {
        SceneController.ShowEEGMenuS();
    }

    public void DeleteSelectedElectrode()
    {
        Controller.currentMode = Mode.DELETE_SELECTING_ELECTRODE;
    }

    /*Lines*/
    public void SaveLine()
    {
        // The line actions only set a flag on Controller.Instance; nothing is drawn or removed
        // here.
        Controller.Instance.SaveLineFlag = true;
    }

    public void UndoLastSectionLine()
    {
        Controller.Instance.UndoLineFlag = true;
    }

    public void DiscartLine()
    {
        Controller.Instance.DiscartLineFlag = true;
    }

    public void CleanAllMarks()
    {
        Controller.Instance.RenewTexture();
    }

    public void undoLastDraw()
    {
        Controller.Instance.RemoveLastDraw();
    }

    public void ChangePercentages(int option)
    {
        ListLineController listLine = ListLineController.Instance;
        // The option argument is ignored and the dropdown value is read instead. Nothing happens
        // when there is no ListLineController or no line is selected (selectedLineId below 0).
        // Otherwise the line's marks are removed and redrawn from the new list.
        if (listLine != null)
        {
            if (listLine.selectedLineId >= 0)
            {
                Line line = listLine.GetLine(listLine.selectedLineId);
                line.DeleteMarks();
                line.DrawMarksLine(GetOptionPercentage(),percentageDrowDown.value);
            }
        }
    }

    public int GetPercentageOption()
    {
        return percentageDrowDown.value;
    }
    public void SetPercentageOption(int option)
    {
        percentageDrowDown.value = option;
    }
    public List<float> GetOptionPercentage()
    {
        // Maps the dropdown index to fractions between 0 and 1; for example, index 3 gives 0.25,
        // 0.5 and 0.75. Index 5 returns an empty list while 6 returns null, so no percentages and
        // no points stay distinct. An index outside 0 to 6 also returns an empty list.
        int option = percentageDrowDown.value;

        List<float> percentages = new List<float>(); /*is the option percentage of the line*/
        switch (option)
        {
            case 0:
                {
                    percentages.Add(0.1f);
                    percentages.Add(0.3f);
                    percentages.Add(0.5f);
                    percentages.Add(0.7f);
                    percentages.Add(0.9f);
                    break;
                }

            case 1://10%
                {
                    // Adds nine values, 0.1 to 0.9 in steps of 0.1.
                    for (int i = 1; i <= 9; i++)
                    {
                        percentages.Add(i / 10f);
                    }
                    break;
                }

            case 2://20%
                {
                    percentages.Add(0.2f);
                    percentages.Add(0.4f);
                    percentages.Add(0.6f);
                    percentages.Add(0.8f);
                    break;
                }

            case 3://25%
                {
                    percentages.Add(0.25f);
                    percentages.Add(0.5f);
                    percentages.Add(0.75f);
                    break;
                }

            case 4://50%
                {
                    percentages.Add(0.5f);
                    break;
                }

            case 5://No percentages
                {
                    break;
                }
            case 6://NO POINTS
                {
                    percentages = null;
                    break;
                }
        }

        return percentages;
    }

    public void activateDesactivateRotation()
    {
        Controller.Instance.ChangeActivationOfTheRotation();
    }

}
