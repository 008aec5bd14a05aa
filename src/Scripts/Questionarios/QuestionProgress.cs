	/*
	 * Each frame, shows the QuestionnaireUI singleton's answered count as a fill bar and an
	 * "n/total" label.
	 */
	using UnityEngine;
	using UnityEngine.UI;

	public class QuestionProgress : MonoBehaviour {

		[SerializeField]
		private Image progressBar;

		[SerializeField]
		private Text questionCounter;

		void Update () {
			int progress = QuestionnaireUI.Instance.AnsweredQuestions;
			int numberOfQuestions = QuestionnaireUI.Instance.NumberQuestions;

			if (numberOfQuestions <= 0) {
				throw new System.Exception("The number of questions has to be > than 0!");
			}

			// While questions remain, the display counts the current question: with 2 of 5
			// answered, the bar fills 3/5 = 0.6 and reads "3/5".
			if (progress < numberOfQuestions) {
				progressBar.fillAmount = (((float) progress + 1) / numberOfQuestions);
				questionCounter.text = (progress + 1) + "/" + numberOfQuestions;
			} else {
				progressBar.fillAmount = ((float) progress / numberOfQuestions);
				questionCounter.text = progress + "/" + numberOfQuestions;
			}

			if (progress == numberOfQuestions) {
				Debug.Log("Game over");
			}
		}



	}
