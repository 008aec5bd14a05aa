/*
 * Records each electrode's marks per attempt during one placement game and derives blocking,
 * completion and final marks from them. Instance exposes the first live controller. AddMarks
 * appends an attempt, and the attempt count drives IsBlocked unless SceneData.training is set.
 * GenerateMarks turns the last attempt of every electrode in
 * ElectrodesOrganization.ElecrodesDictionary into a single number.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
 * Keeps the attempts and the marks of each electrode in one placement game.
 */
public class ScoreController : MonoBehaviour
{
    /// <summary>
    /// The number of attempts after which an electrode is blocked outside training.
    /// </summary>
    public static int maxAttemptNumber = 3;

    private static ScoreController instance;
    public static ScoreController Instance
    {
        get
        {
            return instance;
        }
    }

    // The three axis marks of each attempt, by electrode
    private Dictionary<string, List<List<float>>> attempts = new Dictionary<string, List<List<float>>>();
    /// <summary>
    /// Electrodes closed explicitly through Block.
    /// </summary>
    private HashSet<string> blocked = new HashSet<string>();

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }

    public void AddMarks(string electrodeName, List<float> marks)
    {
        if (!attempts.ContainsKey(electrodeName))
        {
            attempts[electrodeName] = new List<List<float>>();
        }
        // The list is stored as given, not copied, so later changes to it by the caller show here.
        attempts[electrodeName].Add(marks);
    }

    public int GetNumberAttempts(string electrodeName)
    {
        List<List<float>> list;
        return attempts.TryGetValue(electrodeName, out list) ? list.Count : 0;
    }

    public void Block(string electrodeName)
    {
        blocked.Add(electrodeName);
    }

    public bool IsBlocked(string electrodeName)
    {
        // For example, with 3 attempts recorded an electrode is blocked unless training is on. In
        // training only Block can close it.
        return blocked.Contains(electrodeName) || (!SceneData.training && GetNumberAttempts(electrodeName) >= maxAttemptNumber);
    }

    public bool AllElectrodesCompleted()
    {
        // Only explicit Block calls count toward completion, not the attempt limit. With no
        // electrodes in the dictionary, All returns true.
        return ElectrodesOrganization.ElecrodesDictionary.Keys.All(blocked.Contains);
    }

    public Dictionary<string, float> GenerateMarks()
    {
        var marks = new Dictionary<string, float>();
        foreach (string electrodeName in ElectrodesOrganization.ElecrodesDictionary.Keys)
        {
            List<List<float>> list;
            // The mark is the average of the last attempt's values, so earlier attempts are
            // ignored. An electrode with no attempts gets 0, and an empty last attempt makes
            // Average throw InvalidOperationException.
            marks[electrodeName] = attempts.TryGetValue(electrodeName, out list) ? list[list.Count - 1].Average() : 0;
        }
        return marks;
    }
}
