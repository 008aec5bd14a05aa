/*
 * Represents one notification entry: Message and ColorText read and write the attached Text, and
 * DeleteMessage has NotificationController drop and destroy this GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageNotification : MonoBehaviour
{
    public Text text;

    public string Message { get => text.text; set => text.text = value; }
    public Color ColorText { get => text.color; set => text.color = value; }

    public void SetNotification(string message, Color color)
    {

        Message = message;
        ColorText = color;

    }



    public void DeleteMessage(){
        Debug.Log("DeleteMessage");
        NotificationController.Instance.DeleteMessage(gameObject);

    }
}
