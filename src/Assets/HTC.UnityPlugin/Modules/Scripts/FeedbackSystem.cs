using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

///<summary>
/// This module evaluates where the user points and returns feedback to let him know were he has to go.
/// There are two types of feedback, the exact feedback (it returns if the position of the pointer and the avatar differ by 10cm)
/// and the fuzzy feedback (given a measure d (distance of the pointer) returns exact,incorrect or really incorrect). 
///</summary>
public class FeedbackSystem : MonoBehaviour
{
    private static FeedbackSystem instance;

    //Objects
    /// <value>     This is the avatar of a head on the scene this object is part of.
    /// But since the feedback returned is not relative to the scene but to the global system of coordinates, the current transform
    /// of the head has to be retrieved.
    /// </value>
    private GameObject TheHead;

    /// <value>
    /// FAIS instance that from a measure d evaluates the fuzzy value of it.
    /// </value>
    private FuzzyLogic.logic.EEG_Evaluation Fuzzy;

    /// <value>
    /// This object holds the exact location of the electrodes as well as the exact distance between them
    /// </value>
    private ExactEEGLocation ExactLocation;

    /// <value>
    /// To know which electrode the user is trying to ping
    /// </value>
    public static int currentElectrodeIndex = 0; //TP. Un exemple de variable que no és una constant i que es pot canviar durant el temps de vida de l'aplicació però que necessita ser COMPARTIDA

    /// The axes with their feedback!
    private FeedbackAxes feedbackAxes; //TP. feedbackAxes són collectionadors dels FeedbackAxis i tenen la feina d'emmagatzemar cada feedback que han tingut en el temps del regsitree's

    //Private UI Elements aka exact
    private Text exactX;
    private Text exactY;
    private Text exactZ;

    private Text exactX_I;
    private Text exactY_I;
    private Text exactZ_I;

    private Image exactX_imgX;
    private Image exactY_imgY;
    private Image exactZ_imgZ;


    //Private UI Elements aka fuzzy
    private Text fuzzyX;
    private Text fuzzyY;
    private Text fuzzyZ;

    //Directions & images of the sprites
    public Sprite down;
    public Sprite up;
    public Sprite right;
    public Sprite left;
    public Sprite forwards;
    public Sprite backwards;
    public Sprite exact;
    private Image imgX;
    private Image imgY;
    private Image imgZ;

    private Vector3 lastUserLocalElectrodePoint;

    /**Input conversion to be able to evaluate feedback*/
    public int scaleToCm = 10;

    /// Can we calculate the necessary feedback according to the rotation?
    [HideInInspector]
    public bool calculateFeedbackRotation = false;

    public static FeedbackSystem Instance { get { return instance; } }

    public FeedbackAxes FeedbackAxes_ { get { return feedbackAxes; } }

    void Start()
    {
        //PUBLIC SINGLETON KLASS_NAME.INSTANCE.something
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        else
            instance = this;

        //EEG Stuff
        TheHead = GameObject.FindGameObjectWithTag("Head");
        if (TheHead == null)
        {
            throw new Exception("Error TheHead");
        }

        Fuzzy = new FuzzyLogic.logic.EEG_Evaluation();
        if (Fuzzy == null)
        {
            throw new Exception("Error Fuzzy Module");
        }

        ExactLocation = FindObjectOfType<ExactEEGLocation>();
        if (ExactLocation == null)
        {
            throw new Exception("Error ExactLocation");
        }

        //UI Stuff
        FeedbackUI ui = FeedbackUI.Instance;

        this.exactX = ui.exactX;
        this.exactY = ui.exactY;
        this.exactZ = ui.exactZ;

        this.exactX_I = ui.exactX_I;
        this.exactY_I = ui.exactY_I;
        this.exactZ_I = ui.exactZ_I;

        this.exactX_imgX = ui.exactX_imgX;
        this.exactY_imgY = ui.exactY_imgY;
        this.exactZ_imgZ = ui.exactZ_imgZ;

        this.fuzzyX = ui.fuzzyX;
        this.fuzzyY = ui.fuzzyY;
        this.fuzzyZ = ui.fuzzyZ;

        this.imgX = ui.imgX;
        this.imgY = ui.imgY;
        this.imgZ = ui.imgZ;


    }

    /** CALCULATE FEEDBACK PUBLIC METHOD
     * This receives the location of the user pointer in the head. In case there is no currentElectrodeButton selected
     * false is returned.
     * Returns if the position is exact or not.
     */
    public bool CalculateFeedBack(Vector3 userLocalElectrodePoint)
    {
        //First we get the electrode name to now the index & therefore the distance to other electrodes.
        ElectrodeButton b = ElectrodeButton.GetCurrentElectrodeButton();
        if (b != null)
        {
            string electrodeName = b.ElectrodeName;
            int index = b.GetIndex(electrodeName);

            lastUserLocalElectrodePoint = userLocalElectrodePoint; //to recalculate it afterwards
            currentElectrodeIndex = index;

            bool isExact = GlobalFeedback(userLocalElectrodePoint);

            calculateFeedbackRotation = true;

            return isExact;
        }

        return false;
    }

    public void RecalculateFeedBackTakingIntoAccountRotation()
    {
        ElectrodeButton b = ElectrodeButton.GetCurrentElectrodeButton();
        if (b != null && this.calculateFeedbackRotation)
        {
            Debug.Log("recalculating");
            GlobalFeedback(lastUserLocalElectrodePoint);
        }
    }

    ///Side methods
    private void CalculateFeedbackAxes(FeedbackAxes fAxes)
    {
        foreach (FeedbackAxis fa in fAxes)
        {  
            CalculateFeedbackAxis(fa);
        }
    }


    /* Calculate Feedback System Axis! */
    private void CalculateFeedbackAxis(FeedbackAxis f)
    {
        List<double> inputs = new List<double>();
        inputs.Add(normalize(f.Distance * scaleToCm));

        Fuzzy.ModifyInputValue(inputs);
        Fuzzy.Execute("Weighted average method");

        string output = FuzzyLogic.logic.EEGParametersFuzzyLogic.output1Name;

        double marking = Fuzzy.GetFuzzifiedOutput(output);
        string fuzzyFeedBackMessage = Fuzzy.getOutputFeedback(output);

        f.Mark = (float)Math.Round(marking, 2);

        f.FuzzyFeedBackMessage = fuzzyFeedBackMessage;
    }

    /* This is the method that calculates all the necessary parameters to set up the UI of the scene. The localHeadPoint parameter is the localPosition of the
     *raycasting pointer holded by the user-> the point it points at --> meaning the electrode location holded by the user. It is a world point */
    public bool GlobalFeedback(Vector3 localHeadPoint) //TP: Aquí el feedbackSystem just fa un cop d'ull al avatar i es queda amb les coordenades d'aquest electrode. Així farà els càlculs amb la informació de l'avatar
    {
        //first we get the local position of the electrode in the head
        Vector3 worldPoint = TheHead.transform.TransformPoint(ExactLocation.exactLocalElectrodesPoints[currentElectrodeIndex]);
        //then the point pointed by the pointer of the user is translated to the global reference system
        Vector3 worldPoint2 = TheHead.transform.TransformPoint(localHeadPoint);

        feedbackAxes = new FeedbackAxes(worldPoint2, worldPoint, this.scaleToCm);
        CalculateFeedbackAxes(feedbackAxes);

        showFeedbackValues(feedbackAxes);
        //this avoids that roundings and other errors make that a position is not considered exact
        return isExactPosition(feedbackAxes.GetFeedback());
    }

    public bool isExactPosition(List<string> feedbackValues)
    {
        int exacts = 0;
        for (int i = 3; i <= 5; i++)
        {
            if (feedbackValues[i].Contains("exact"))
            {
                exacts++;
            }
        }

        return exacts == 3;
    }

    /**
     * Puts the text in the corresponding field of the ui! it checks if exact or fuzzy text and type of axis.
     */
    public void showFeedbackValues(FeedbackAxes feedbackAxes)
    {
        List<string> feedbackValues = feedbackAxes.GetFeedback();

        String fuzzyX = feedbackValues[3];
        String fuzzyY = feedbackValues[4];
        String fuzzyZ = feedbackValues[5];

        setFeedBack(feedbackValues[0], "exact", enumerations.Axis.x);
        this.exactX_I.text = this.exactX.text;

        setFeedBack(feedbackValues[1], "exact", enumerations.Axis.y);
        this.exactY_I.text = this.exactY.text;

        setFeedBack(feedbackValues[2], "exact", enumerations.Axis.z);
        this.exactZ_I.text = this.exactZ.text;

        setFeedBack(fuzzyX, "fuzzy", enumerations.Axis.x);
        setFeedBack(fuzzyY, "fuzzy", enumerations.Axis.y);
        setFeedBack(fuzzyZ, "fuzzy", enumerations.Axis.z);

        //now the images...
        enumerations.Direction d1 = feedbackAxes.GetFeedbackAxis(enumerations.Axis.x).GetDirection();
        enumerations.Direction d2 = feedbackAxes.GetFeedbackAxis(enumerations.Axis.y).GetDirection();
        enumerations.Direction d3 = feedbackAxes.GetFeedbackAxis(enumerations.Axis.z).GetDirection();

        Sprite spriteX = GetSpriteFromDirection(d1, fuzzyX);
        this.exactX_imgX.sprite = spriteX;
        this.imgX.sprite = spriteX;

        Sprite spriteY = GetSpriteFromDirection(d2, fuzzyY);
        this.exactY_imgY.sprite = spriteY;
        this.imgY.sprite = spriteY;

        Sprite spriteZ = GetSpriteFromDirection(d3, fuzzyZ);
        this.exactZ_imgZ.sprite = spriteZ;
        this.imgZ.sprite = spriteZ;
    }

    /** GetSpriteFromDirection
     * This is one of the most important methods of this class. It returns the sprite image associated with a given direction
     * and feedbackValue.
     * If the feedback value said the location is exact, the exact sprite must be used despite the direction.
     */
    public Sprite GetSpriteFromDirection(enumerations.Direction d, string feedbackValue)
    {
        if (feedbackValue.Contains("exact"))
        {
            return exact;
        }
        else if (d == enumerations.Direction.left)
        {
            return left;
        }
        else if (d == enumerations.Direction.right)
        {
            return right;
        }
        else if (d == enumerations.Direction.down)
        {
            return down;
        }
        else if (d == enumerations.Direction.up)
        {
            return up;
        }
        else if (d == enumerations.Direction.backwards)
        {
            return backwards;
        }
        else if (d == enumerations.Direction.forwards)
        {
            return forwards;
        }

        throw new Exception("[Error Direction]: The Sprite could not be found with that direction");
    }

    /** setFeedBack
     * This set the text passed by parameter to the corresponding field of the ui depending on the feedBackType (exact or fuzzy) and axis
     * given by the parameters.
     */
    public void setFeedBack(string text, string feedBackType, enumerations.Axis axis)
    {
        Text TextDestination = GetCurrentText(feedBackType, axis);
        TextDestination.text = text.Replace('_', ' ');
    }

    /** getCurrentText
	 * This method returns the Text component to be modified with the given axis and feedback type.
	 * If something goes and the Text component cannot be found an exception is thrown.
	 */
    private Text GetCurrentText(string feedBackType, enumerations.Axis axis)
    {
        Text current1;

        if (feedBackType.Equals("fuzzy"))
        {
            if (axis.Equals(enumerations.Axis.x))
                current1 = this.fuzzyX;
            else if (axis.Equals(enumerations.Axis.y))
                current1 = this.fuzzyY;
            else if (axis.Equals(enumerations.Axis.z))
                current1 = this.fuzzyZ;
            else
                throw new Exception("Error Axis: Trying to get the text of a non x,y,z element!");
        }
        else if (feedBackType.Equals("exact"))
        {
            if (axis.Equals(enumerations.Axis.x))
                current1 = this.exactX;
            else if (axis.Equals(enumerations.Axis.y))
                current1 = this.exactY;
            else if (axis.Equals(enumerations.Axis.z))
                current1 = this.exactZ;
            else
                throw new Exception("Error Axis: Trying to get the text of a non x,y,z element!");
        }
        else
            throw new Exception("Error: Trying to get the text of a non exact or fuzzy UI element!");


        return current1;
    }

    /**
     * Normalizes the vector with the normalize function below
     */
    public static Vector3 normalize(Vector3 vector)
    {
        return new Vector3(normalize(vector.x), normalize(vector.y), normalize(vector.z));
    }

    public static float normalize(float x)
    {
        return (Mathf.Abs(x));
    }

}
