/*
 * Manages one row of the line list, and clicking the row toggles whether it is selected. Selecting
 * first deselects any other selected row, then highlights this one yellow and stores its id in
 * ListLineController.selectedLineId, which all rows share. Deselecting restores the saved colour
 * and sets that id back to -1. DeleteLine deselects the row if needed before it deletes the line
 * and the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItemLineController : MonoBehaviour
{
    public Text origin;
    public Text destiny;
    public Text distance;
    public Line line;
    public bool selected;
    public Color previousColor;

    public void LineOnClik()
    {
        if (!selected)
        {
            int id = ListLineController.Instance.selectedLineId;
            // -1 means no row is selected. Calling the other row's LineOnClik deselects it,
            // because that row's selected flag is true.
            if (id >= 0)
                ListLineController.Instance.GetUILine(id).LineOnClik();

            Debug.Log(line.OriginName + " " + line.DestinyName);
            // The colour is saved so the else branch can restore it later.
            this.previousColor = gameObject.GetComponent<Image>().color;
            gameObject.GetComponent<Image>().color = Color.yellow;
            line.SelectLine();
            ListLineController.Instance.selectedLineId = line.Id;
            MenuInteraction.Instance.SetPercentageOption(line.PercentageOption);
        }
        else
        {
            gameObject.GetComponent<Image>().color = this.previousColor;
            Debug.Log(line.OriginName + " " + line.DestinyName);
            line.DeselectLine();
            ListLineController.Instance.selectedLineId = -1;
        }
        // The flag flips only after either branch has run, so the check at the top reads the state
        // from before the click.
        selected = !selected;
    }

    public void DeleteLine()
    {
        int id = line.Id;
        if (ListLineController.Instance.selectedLineId == id)
        {
            // Deselecting first sets selectedLineId back to -1, so it no longer points at an entry
            // that is about to be removed.
            this.LineOnClik();
        }
        Debug.Log("[Deleting] " + line.OriginName + " " + line.DestinyName);
        line.DeleteLine();
        Destroy(gameObject);
        ListLineController.Instance.lines.Remove(id);
     

    }
}
