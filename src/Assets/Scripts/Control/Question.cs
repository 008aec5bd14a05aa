/*
 * Ties a questionnaire question to one chart area: the base keeps the file, title, options and
 * answer, with the area's start as its time origin, and a BasicQuestion built once holds the
 * channels, time span and colour it draws.
 */
using System.Collections.Generic;
using UnityEngine;

/*A question about one area of the chart*/
public class Question : GenericQuestion {
    private BasicQuestion area;

    public Question(List<int> levels, string file, string title, List<string> options, int correctOption, float start, float end, Color color)
        : base(file, title, options, correctOption, start) {
        area = new BasicQuestion(levels, start, end, color);
    }

    public Question(int level, string file, string title, List<string> options, int correctOption, float start, float end, Color color)
        : this(new List<int> { level }, file, title, options, correctOption, start, end, color) {
    }

    public override void ShowAreaQuestion(bool show) {
        area.ShowAreaQuestion(show);
    }
}
