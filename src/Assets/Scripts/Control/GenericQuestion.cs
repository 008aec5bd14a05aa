using System.Collections.Generic;

/*A question of the questionnaire about the chart of a recording*/
public abstract class GenericQuestion {
    public string file;
    public string Title;
    public List<string> options;
    public int correctOption;
    public float timeOrigin;
    public bool answered;
    public bool correct;

    protected GenericQuestion(string file, string title, List<string> options, int correctOption, float timeOrigin) {
        this.file = file;
        Title = title;
        this.options = options;
        this.correctOption = correctOption;
        this.timeOrigin = timeOrigin;
    }

    /*With true, marks on the chart where the question looks*/
    public abstract void ShowAreaQuestion(bool show);
}
