/*
 * Keeps the on-screen list of lines in a dictionary that maps each line id to its row GameObject.
 * The static Instance is set in Start, so it is null until Start has run, and rows use it to reach
 * the shared selection id. AddLine builds a row from the prefab, fills in its texts and selects
 * it. GetUILine and GetLine find rows by id.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListLineController : MonoBehaviour
{

    public string originName;
    public string endName;
    public Dictionary<int, GameObject> lines = new Dictionary<int, GameObject>();


    public GameObject ContentPanel;
    public GameObject ListItemPrefab;
    /// <summary>
    /// -1 means no row is selected. ListItemLineController.LineOnClik sets and clears this value.
    /// </summary>
    public int selectedLineId = -1;
    private static ListLineController instance;

    public static ListLineController Instance
    {
        get
        {
            return instance;
        }
    }

    private void Start()
    {

        instance = this;
    }



    /// <summary>
    /// Adds the line to the list
    /// </summary>
    /// <param name="line"></param>
    public void AddLine(Line line)
    {
        GameObject go = Instantiate(ListItemPrefab);
        ListItemLineController controller = go.GetComponent<ListItemLineController>();
        controller.origin.text = line.OriginName;
        controller.destiny.text = line.DestinyName;
        // Example: a distance of 0.12345 with scaleToCm = 100 gives 12.345, which is shown as
        // "12.35".
        controller.distance.text = System.Math.Round(line.GetDistance() * FeedbackSystem.Instance.scaleToCm, 2) + "";
        controller.line = line;
        // The indexer replaces any existing row stored under the same id instead of throwing.
        this.lines[line.Id] = go;
        go.transform.SetParent(ContentPanel.transform);
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is reset to one.
        go.transform.localScale = Vector3.one;
        // select it
        GetUILine(line.Id).LineOnClik();
    }

    public void RemoveLine(int id)
    {
        // Throws KeyNotFoundException if no row is stored under this id.
        GameObject go = this.lines[id];
        go.GetComponent<ListItemLineController>().DeleteLine();
        Destroy(go);
        this.lines.Remove(id);
    }
    // Gets the item controll of the line with id, passed by parameter
    public ListItemLineController GetUILine(int id)
    {
        // Like GetLine, this throws for an unknown id. It does not return null.
        return this.lines[id].GetComponent<ListItemLineController>();
    }

    public Line GetLine(int id)
    {
        return this.lines[id].GetComponent<ListItemLineController>().line;
    }
}
