using UnityEngine.UI;
using UnityEngine;

/**
 * FeedbackUI is the holder of the UI components displayed on the submenu which is reached by clicking Comence Exercici.
 **/

public class FeedbackUI : MonoBehaviour
{
    //UI Elements aka exact
    public Text exactX;
    public Text exactY;
    public Text exactZ;

    public Text exactX_I;
    public Text exactY_I;
    public Text exactZ_I;

    public Image exactX_imgX;
    public Image exactY_imgY;
    public Image exactZ_imgZ;

    //UI Elements aka fuzzy
    public Text fuzzyX;
    public Text fuzzyY;
    public Text fuzzyZ;

    //Directions & images
    public Image imgX;
    public Image imgY;
    public Image imgZ;

    //This implements a SINGLETON
    //Therefore, we hope only one instance of FeedbackUI is around the app
    private static FeedbackUI instance;

    public static FeedbackUI Instance { get { return instance; } }

    void Awake() //Awake is called BEFORE start
    {
        if (FeedbackUI.instance != null)
        {
            Destroy(this);
            return;
        }
        FeedbackUI.instance = this;
    }
}
