/*
 * Singleton label showing the attempt count for an electrode. The static methods read the instance
 * set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElectrodeNumberAttempts : MonoBehaviour
{
    private static ElectrodeNumberAttempts instance;
    public static ElectrodeNumberAttempts Instance
    {
        get
        {
            return instance;
        }
    }

    public Text numberOfAtttemptsText;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public static void ShowNumberAttempts(string electrodeName)
    {
        string attempts;
        // In training mode only the count is shown; otherwise it is shown against the limit. For
        // example, 2 attempts with a limit of 3 gives "Attempts: 2/3".
        if (SceneData.training)
        {
            attempts = ScoreController.Instance.GetNumberAttempts(electrodeName) + "";
        }
        else
        {
            attempts = ScoreController.Instance.GetNumberAttempts(electrodeName) + "/" + ScoreController.maxAttemptNumber;
        }
        SetMessage(attempts);
    }

    public static void SetMessage(string s)
    {
        // Input from ShowNumberAttempts is never empty, so that path always gets the prefix.
        if (s.Length > 0)
        {
            instance.numberOfAtttemptsText.text = "Attempts: " + s;
        }
        else
        {
            instance.numberOfAtttemptsText.text = s;
        }
    }
}
