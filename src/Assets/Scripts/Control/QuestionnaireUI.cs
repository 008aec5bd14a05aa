/*
 * In question mode, runs a quiz over the waveform view held by WavesArtifact. A single instance
 * builds a Questionnaire and takes its list of questions. Update loads the front question's file,
 * then on a later frame marks its area and schedules showQ to reveal the title and options.
 * AnswerQuestion scores a click, locks the buttons and refreshes the score display.
 * Unlock_QuestionComplete restores the view, drops the front question and clears currentQuestion,
 * so Update moves to the next one until the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class QuestionnaireUI : MonoBehaviour {

    /*To show "Alpha and Theta Artifacts..." (if in question mode)*/
    [SerializeField]
    private static QuestionnaireUI instance = null;
    public static QuestionnaireUI Instance {
        get {
            return instance;
        }
    }

    public Text titleUI;
    public List<GameObject> optionsUI;

    private Image img;
    private Color originalColor;

    public Image correctAnswersImg;
    public Image incorrectAnswersImg;
    public Image doubtAnswersImg;

    public Text correctAnswersText;
    public Text incorrectAnswersText;
    public Text doubtAnswersText;

    public Text mark;
    public Animator questionAnimator;

    private Questionnaire questionnaire;
    public int NumberQuestions {
        get {
            return questionnaire.questions.Count;
        }
    }

    private int answeredQuestions;
    public int AnsweredQuestions {
        get {
            return answeredQuestions;
        }
        set {
            // Unlock_QuestionComplete increments through this setter, so finishing more questions
            // than the questionnaire holds raises an exception.
            if (value > NumberQuestions) throw new System.Exception("More answeredQuestions than answers");
            answeredQuestions = value;
        }
    }

    public bool IsQuestionnaireFinished {
        get {
            // Counts against questionnaire.questions, not the linked list that shrinks as
            // questions are removed.
            return (NumberQuestions == answeredQuestions);
        }
    }

    public GameObject reloadQuestionButton;

    /// <summary>
    /// Static, so every instance shares it; false means the current question has not been displayed
    /// yet, and AnswerQuestion ignores clicks while it is false.
    /// </summary>
    public static bool askedQuestion_ = false;
    public GenericQuestion currentQuestion;
    public GameObject questionUI;

    private LinkedList<GenericQuestion> questions;

    private Color optionColor;
    private int indexOption;

    public GameObject scoreUI;
    // Use this for initialization
    void Start() {
        // && binds tighter than ||, so this reads as (another instance already exists) or (not in
        // question mode).
        if (instance != null && instance != this || !SceneData.questionMode) {
            Destroy(this); return;
        }
        instance = this;

        questionnaire = new Questionnaire();

        questionUI.SetActive(false);
        img = questionUI.GetComponent<Image>();
        originalColor = img.color;
        questionAnimator = questionUI.GetComponent<Animator>();
        correctAnswersImg.fillAmount = incorrectAnswersImg.fillAmount = doubtAnswersImg.fillAmount = 0;
        correctAnswersText.text = incorrectAnswersText.text = doubtAnswersText.text = string.Empty;
        mark.text = "0";
        questions = questionnaire.GetQuestions();

        // Clearing currentQuestion here makes the first Update load the head of the list.
        reloadQuestion();
    }

    // Update is called once per frame
    void Update() {
        // Two-step cycle: a frame with no current question loads the head's file; a later frame
        // displays it once and sets askedQuestion_ so it is not displayed again.
        if (questions.Count > 0) {
            if (currentQuestion == null) {
                currentQuestion = questions.First.Value;
                WavesArtifact.Instance.LoadNewFileQuestionnaire(currentQuestion.file, currentQuestion.timeOrigin);
            }
            else if (!askedQuestion_) {
                DisplayQuestion();
                askedQuestion_ = true;
            }
        }
        else {
            // With the list empty this call repeats every frame while the component stays active.
            SceneController.ShowBeginningGameS();
        }
    }

    public void reloadQuestion() {
        questionUI.SetActive(true);
        currentQuestion = null;
        askedQuestion_ = false;
    }

    void showQ() {
        // The window is half-open, [minTime, maxTime); outside it nothing is shown, even though
        // askedQuestion_ is already true.
        if (currentQuestion.timeOrigin >= WavesArtifact.Instance.minTime && currentQuestion.timeOrigin < WavesArtifact.Instance.maxTime) {
            ShowHideQuestionnaire(true);
            DisplayQuestion(currentQuestion.Title, currentQuestion.options);

            questionAnimator.SetBool("askedQuestion", true);
            questionAnimator.SetBool("answeredQuestion", false);
            questionAnimator.SetBool("correct", false);

            questionUI.GetComponent<TextScaler>().SetSizes();
        }
    }

    private void DisplayQuestion() {

        if (currentQuestion != null) {
            // Invoke finds showQ by its name, so renaming that method silently stops the question
            // from appearing after the 0.85 s delay.
            Invoke("showQ", 0.85f);

            // mem is copied before the cache is cleaned and the area is drawn, then reassigned
            // afterwards, so it ends up holding its earlier value.
            bool[,] bmem = (bool[,])WavesArtifact.Instance.mem.Clone();

            WavesArtifact.Instance.CleanCached();

            currentQuestion.ShowAreaQuestion(true);
            WavesArtifact.Instance.cloneTexture.Apply();


            WavesArtifact.Instance.RecoverTexture();
            WavesArtifact.Instance.mem = bmem;

            reloadQuestionButton.SetActive(false);
        }
    }

    public void AnswerQuestion(int optionIndex) {
        Debug.Log("Preguntando pregunta_!");
        if (askedQuestion_) {

            questionAnimator.SetBool("askedQuestion", false);
            questionAnimator.SetBool("answeredQuestion", true);

            indexOption = optionIndex;
            // Only one index and colour are kept; Unlock_QuestionComplete uses them to restore the
            // clicked button.
            optionColor = optionsUI[optionIndex].GetComponent<Image>().color;

            Debug.Log("Saving indexColor = " + indexOption + " Color:" + optionColor);

            if (currentQuestion.correctOption == optionIndex) {
                Debug.Log("The Answer is OK!");
                WavesArtifact.Instance.ok++;

                optionsUI[optionIndex].GetComponent<Image>().color = Color.yellow;

                questionAnimator.SetBool("correct", true);

            }
            else {
                WavesArtifact.Instance.error++;
                Debug.Log("The Answer is WRONG!");
                optionsUI[optionIndex].GetComponent<Image>().color = Color.yellow;

                questionAnimator.SetBool("correct", false);

            }
            // Both branches paint the button yellow; they differ only in which counter grows and
            // in the animator's "correct" flag.
            currentQuestion.correct = (currentQuestion.correctOption == optionIndex);


            BlockQuestions();

            // Example with 8 questions, 2 correct and 1 wrong: texts "2/8", "1/8", "3/8", fills
            // 0.25, 0.125, 0.375, and mark Round(0.25, 2) * 10 = "2.5".
            int value = NumberQuestions;
            correctAnswersText.text = WavesArtifact.Instance.ok + "/" + value;
            incorrectAnswersText.text = WavesArtifact.Instance.error + "/" + value;
            doubtAnswersText.text = (WavesArtifact.Instance.ok + WavesArtifact.Instance.error) + "/" + value;

            correctAnswersImg.fillAmount = (float)WavesArtifact.Instance.ok / value;
            incorrectAnswersImg.fillAmount = (float)WavesArtifact.Instance.error / value;
            doubtAnswersImg.fillAmount = (float)(WavesArtifact.Instance.ok + WavesArtifact.Instance.error) / value;

            mark.text = System.Math.Round((float)WavesArtifact.Instance.ok / value, 2) * 10 + "";

        }
    }

    /// <summary>
    /// Must follow AnswerQuestion: it needs the saved indexOption and optionColor and a non-null
    /// currentQuestion. Resetting askedQuestion_ and currentQuestion lets Update load the next
    /// question.
    /// </summary>
    public void Unlock_QuestionComplete() {

        WavesArtifact.Instance.cloneTexture.Apply();
        WavesArtifact.Instance.GetComponent<RawImage>().texture = WavesArtifact.Instance.cloneTexture;

        askedQuestion_ = false;

        WavesArtifact.Instance.ChangeStopMode(false);

        img.color = originalColor;

        UnBlockQuestions();
        optionsUI[indexOption].GetComponent<Image>().color = optionColor;
        Debug.Log("Recovering indexColor = " + indexOption + " Color:" + optionColor);

        AnsweredQuestions++;
        currentQuestion.answered = true;
        // Removes the front node, which is the one Update took as currentQuestion.
        questions.RemoveFirst();
        currentQuestion = null;
    }

    public void DisplayQuestion(string title, List<string> options) {

        // Because of this check, the Min in both loops always equals options.Count. For example,
        // with 3 options and 4 slots, slots 0–2 get text and are shown, and slot 3 is hidden.
        if (options.Count > optionsUI.Count) {
            throw new System.Exception("The number of options is greater than the number of options that can be displayed! " + options.Count + " vs " + optionsUI.Count);
        }
        titleUI.text = title;


        for (int i = 0; i < Mathf.Min(options.Count, optionsUI.Count); i++) {
            optionsUI[i].GetComponentInChildren<Text>().text = options[i];
            optionsUI[i].SetActive(true);
        }

        for (int i = Mathf.Min(options.Count, optionsUI.Count); i < optionsUI.Count; i++) {
            optionsUI[i].SetActive(false);
        }
    }

    private void AllowClickOptions(bool value) {
        for (int i = 0; i < optionsUI.Count; i++) {
            optionsUI[i].GetComponent<Button>().interactable = value;
        }
    }

    private void BlockQuestions() {
        AllowClickOptions(false);
    }

    private void UnBlockQuestions() {
        AllowClickOptions(true);
    }

    /// <summary>
    /// Unlike showQ, this includes maxTime in the range, and it returns false for a null question.
    /// </summary>
    private bool isTimeValid(GenericQuestion q) {
        if (q == null) return false;
        return (q.timeOrigin >= WavesArtifact.Instance.minTime && q.timeOrigin <= WavesArtifact.Instance.maxTime);
    }


    private void ShowHideQuestionnaire(bool active) {
        if (active)
            Debug.Log("Mostrando ");
        else
            Debug.Log("Ocultando ");

        questionUI.SetActive(active);

        // Only direct children are toggled, each to the same state as the root.
        foreach (Transform child in questionUI.transform) {
            child.gameObject.SetActive(active);
        }
    }

}
