/*
 * Loads scenes by name through Unity's SceneManager.
 */
using UnityEngine.SceneManagement;

/**
 * Loads the scenes of the game.
 */
public static class SceneController
{
    public static void ShowEEGResult()
    {
        SceneManager.LoadScene("EEGResult");
    }

    public static void ShowEEGMenuS()
    {
        SceneManager.LoadScene("EEGMenu");
    }

    public static void ShowBeginningGameS()
    {
        SceneManager.LoadScene("BeginningGame");
    }
}
