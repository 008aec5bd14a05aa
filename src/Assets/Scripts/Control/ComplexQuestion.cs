/*
 * A questionnaire question covering several chart areas. Showing it shows each added BasicQuestion
 * in the order it was added, and with no areas added nothing is drawn.
 */
using System.Collections.Generic;

/*A question about several areas of the chart*/
public class ComplexQuestion : GenericQuestion {
    private List<BasicQuestion> minorQuestions = new List<BasicQuestion>();

    public ComplexQuestion(string file, string title, List<string> options, int correctOption, float timeOrigin)
        : base(file, title, options, correctOption, timeOrigin) {
    }

    public void AddMinorQuestion(BasicQuestion question) {
        minorQuestions.Add(question);
    }

    public override void ShowAreaQuestion(bool show) {
        foreach (BasicQuestion question in minorQuestions) {
            question.ShowAreaQuestion(show);
        }
    }
}
