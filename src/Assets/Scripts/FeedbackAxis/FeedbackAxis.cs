using System;

public class FeedbackAxis
{
    //Object of a single Axis 
    // axes has like a middle point (x_middle,y_middle and z_middle) and the negative and positive values are respect to that middle point

    private float _distance;
    private bool _negativeSign;
    private enumerations.Axis _axis;
    private string _feedbackMessage;//Human Feedback of ehat need to be done in that Axis (example back, right, left ...)
    /// <summary>
    /// Nothing in this class sets it, so it keeps its default of 0 until it is assigned from
    /// outside.
    /// </summary>
    private float _mark;//mark corresponds to the fuzzy logic but in Value[0,1]

    public FeedbackAxis(float distance, enumerations.Axis axis)
    {
        // Going through the setter keeps NegativeSign in step with the distance.
        Distance = distance;//This function is overlaped on it as a setter
        AxisSystem = axis;
    }

    public float Distance
    {
        get { return (this._distance); }
        set
        {
            this._distance = value;
            // Zero counts as non-negative, so a zero offset reads as right, up or forwards.
            this._negativeSign = (this._distance < 0);
        }
    }

    public bool NegativeSign
    {
        get { return (this._negativeSign); }
    }

    public enumerations.Axis AxisSystem
    {
        get { return (this._axis); }
        set { this._axis = value; }
    }

    public string FuzzyFeedBackMessage
    {
        get { return (this._feedbackMessage); }
        set { this._feedbackMessage = value; }
    }

    public float Mark
    {
        get { return (this._mark); }
        set { this._mark = value; }
    }

    //***------------ functions that we (i) coded for the class -----------------------------***

    //This method may has been as a polymorphism method as well
    public string GetFeedBackMessage()
    {
        // A null message throws here. "exact" suppresses the direction, which leaves a trailing
        // space after the message.
        string message = this.FuzzyFeedBackMessage.Equals("exact") ? String.Empty: GetDirectionString();

        return (this.FuzzyFeedBackMessage + " " + message);
    }


    /**
     * This method describe the specific Direction that we have give
     */
    private string GetDirectionString()
    {
        string result = string.Empty;

        if (this.AxisSystem == enumerations.Axis.x)
        {
            if (this.NegativeSign)
            {
                result = "left";
            }
            else
            {
                result = "right";
            }
        }
        else if (this.AxisSystem == enumerations.Axis.y)
        {
            if (this.NegativeSign)
            {
                result = "down";
            }
            else
            {
                result = "up";
            }
        }
        else if (this.AxisSystem == enumerations.Axis.z)
        {
            if (this.NegativeSign)
            {
                result = "backwards";
            }
            else
            {
                result = "forwards";
            }
        }
        // An axis outside x, y and z yields an empty string here, while GetDirection throws for
        // the same input.
        return result;
    }

    public enumerations.Direction GetDirection()
    {
        if (this.AxisSystem == enumerations.Axis.x)
        {
            return this.NegativeSign ? enumerations.Direction.left : enumerations.Direction.right;
        }
        else if (this.AxisSystem == enumerations.Axis.y)
        {
            return this.NegativeSign ? enumerations.Direction.down : enumerations.Direction.up;
        }
        else if (this.AxisSystem == enumerations.Axis.z)
        {
            return this.NegativeSign ? enumerations.Direction.backwards : enumerations.Direction.forwards;
        }
        else
        {
            throw new System.Exception("[Error diretion]:  public Direction GetDirection(). Incorret Value in axis or direction!");
        }
    }

    public string GetAxisText()
    {
        return enumerations.AxisUtility.ConvertToString(this.AxisSystem);
    }

    public string ExactEvaluationToString(int scaler)
    {
        // A distance of 0.1234 with scaler 10 gives "1.23cm".
        return Math.Round(Distance * scaler, 2) + "cm";//The decimals are round in 2 decimals, and only 2.
    }

    public string FuzzyLogicEvaluationString()
    {
        return GetFeedBackMessage();
    }
}
