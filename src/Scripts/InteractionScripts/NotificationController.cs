/*
 * Shows a stack of on-screen messages. AddMessage instantiates messagePrefab under content, puts
 * the newest first and trims the oldest beyond maxNumberNotifications; DeleteMessage and ClearAll
 * remove entries. The static strings and colors are shared with callers, and Instance is assigned
 * in Start.
 */
using System;
using System.Collections.Generic;
using enumerations;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
    public static string MAX_NUM_TRIES_MSG = "You have reached the maximum number of attempts!";
    public static string CORRECT_ELECTRODE_MSG = "You have put the EEG electrode in the correct place!";
    public static string ELECTRODE_EXIST_IN_THE_CURRENT_SPOT_MSG =
        "An EEG electrode exist in the place you want to place the electrode!";
    public static string DELETED_ELECTRODE_MSG = "The EEG electrode has been deleted!";
    public static string INCORRECT_LINE_MSG = "That line can not be created!";
    public static string DELETE_LINE_MSG = "The line was deleted";
    public static String DELETE_SECTION_LINE_MSG = "Last Section of the line was cancelled!";
    public static String SAVE_LINE_MSG = "Press Intro to save the line or click on the save button!";
    public static Color errorNotificationColor = Color.red;
    public static Color warningNotificationColor = Color.yellow;
    public static Color goodNotificationColor = ColorUtilities.hexToColor("3D8F16FF");
    public static Color infoNotificationColor = Color.black;

    public GameObject content;

    public GameObject messagePrefab;
    public static NotificationController _instance;
    private LinkedList<GameObject> messagesUI_List = new LinkedList<GameObject>();

    public int maxNumberNotifications = 5;

    public static NotificationController Instance
    {
        get
        {
            return _instance;
        }
    }
    void Start()
    {
        // Each Start overwrites the static instance, so Instance returns the last one started, and
        // it is null before any Start runs.
        _instance = this;
    }

    public void AddMessage(String message)
    {
        AddMessage(message, infoNotificationColor);
    }

    public void AddMessage(String message, Color color)
    {
        GameObject go = Instantiate(messagePrefab);
        go.transform.SetParent(content.transform);
        // Forces a local scale of 1 after SetParent, which by default keeps the world scale by
        // adjusting the local one.
        go.transform.localScale = Vector3.one;
        go.GetComponent<MessageNotification>().SetNotification(message, color);
        messagesUI_List.AddFirst(go);
        // Sibling indices follow the list order, so the newest message, added at the front, comes
        // first in the content.
        int i = 0;
        foreach (GameObject g in messagesUI_List)
        {
            g.transform.SetSiblingIndex(i++);
        }
        // Destroys the oldest messages from the tail; with the default of 5, a sixth message
        // removes the oldest one. A limit of 0 or less removes every message, including the new
        // one.
        while (messagesUI_List.Count > maxNumberNotifications)
        {
            print("eliminar");
            LinkedListNode<GameObject> go_ = messagesUI_List.Last;
            Destroy(go_.Value);
            messagesUI_List.RemoveLast();
        }
    }

    public void ClearAll()
    {
        foreach (GameObject g in messagesUI_List)
        {
            Destroy(g);
        }
        messagesUI_List.Clear();
    }

    public void DeleteMessage(GameObject go)
    {
        // The GameObject is destroyed even when it is not in the list.
        messagesUI_List.Remove(go);
        Destroy(go);

    }





}
