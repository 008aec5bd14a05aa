using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeedbackAxes : IEnumerable<FeedbackAxis>
{
    private const int axisNumber = 3;

    FeedbackAxis[] feedbackOfAxes;
    //This means one position per each axis

    private Vector3 headPoint;
    private Vector3 exactPoint;
    /// <summary>
    /// Overwritten by every constructor call. It scales raw distances before they are printed with
    /// a cm suffix.
    /// </summary>
    private int scaler = 10;

    //***------------------------------constructors---------------------------------***
    public FeedbackAxes(Vector3 headPoint, Vector3 exactPoint, int scaler)
    {
        this.headPoint = headPoint;
        this.exactPoint = exactPoint;
        this.scaler = scaler;


        feedbackOfAxes = new FeedbackAxis[axisNumber];

        // Each offset is the exact point minus the head point, so a positive value means the exact
        // point lies on the positive side of that axis.
        AddFeedbackAxis(new FeedbackAxis((exactPoint.x - headPoint.x), enumerations.Axis.x));//get The feedback of the x axis
        AddFeedbackAxis(new FeedbackAxis((exactPoint.y - headPoint.y), enumerations.Axis.y));//get The feedback of the y axis
        AddFeedbackAxis(new FeedbackAxis((exactPoint.z - headPoint.z), enumerations.Axis.z));//get The feedback of the z axis
    }

    public void AddFeedbackAxis(FeedbackAxis f)
    {
        // The slot is the axis value cast to int, so only values 0 to 2 fit. Adding an axis twice
        // replaces the earlier one.
        feedbackOfAxes[(int)f.AxisSystem] = f;
    }


    public System.Collections.Generic.IEnumerator<FeedbackAxis> GetEnumerator()//You are able to create a foreach
    {
        foreach (FeedbackAxis f in feedbackOfAxes)
        {
            yield return f;
        }
    }

    public FeedbackAxis GetFeedbackAxis(enumerations.Axis axis)
    {
        return this.feedbackOfAxes[(int)axis];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        foreach (FeedbackAxis f in feedbackOfAxes)
        {
            yield return f;
        }
    }

    /// <summary>
    /// The returned list holds the three exact strings, then the three fuzzy strings, each in x, y,
    /// z order.
    /// </summary>
    public List<String> GetFeedback()
    {
        List<String> exactEvaluation_FuzzyEvaluation = new List<string>();

        StringBuilder exactFeedback_FuzzyFeedback = new StringBuilder();//Create a string in a more performance way

        exactFeedback_FuzzyFeedback.Append("Distance: " + Vector3.Distance(exactPoint, headPoint) + "\n");//This is just printed to say that the average distance in the x,y or z axis is the next result

        exactFeedback_FuzzyFeedback.Append("Exact evaluation\n");
        foreach (FeedbackAxis f in this)
        {
            exactEvaluation_FuzzyEvaluation.Add(f.ExactEvaluationToString(scaler));
        }

        exactFeedback_FuzzyFeedback.Append("Fuzzy Logic evaluation\n");
        foreach (FeedbackAxis f in this)
        {
            exactEvaluation_FuzzyEvaluation.Add(f.FuzzyLogicEvaluationString());
        }

        return exactEvaluation_FuzzyEvaluation;//We need to return avoid to have a value
    }

    public List<float> GetMarks()
    {
        List<float> marks = new List<float>();

        foreach (FeedbackAxis f in this)
        {
            // Mark stays 0 unless it is set elsewhere. For example, 0.12345 becomes 0.123.
            marks.Add((float)Math.Round(f.Mark,3));//It is rounded to 3 decimals
        }

        return marks;
    }


}
