using System.Globalization;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes through the example's host, with the commands a player types.</summary>
public abstract class SceneTest
{
    protected readonly Host host = new Host();

    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from these static values.
    /// </summary>
    protected SceneTest()
    {
        SceneData.selectedHeadOption = 0;
        SceneData.feedbackOption = 2;
        SceneData.eegLastSampleFileOption = 0;
        SceneData.training = false;
        SceneData.showPercentages = true;
        SceneData.questionMode = false;
        SceneData.AIwaveMode = false;
        SceneData.electrodesMarks = null;
        Controller.currentMode = enumerations.Mode.PLACE_ELECTRODE;
    }

    /// <summary>Runs the commands; none may fail or make a script throw.</summary>
    protected string Run(params string[] commands)
    {
        string output = string.Concat(commands.Select(host.Execute));
        // The host reports script exceptions and bad commands in its output instead of throwing.
        Assert.DoesNotContain("exception in", output);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    protected static T Find<T>(string name) =>
        Engine.SceneObjects().Where(g => g.name == name).Select(g => g.GetComponent<T>()).First(c => c != null);

    protected static int Count(string name) => Engine.SceneObjects().Count(g => g.name == name);

    /// <summary>The "mouse" command that points at a world point.</summary>
    protected static string Point(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // Invariant culture writes a decimal point whatever the current culture.
        return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", s.x, s.y);
    }

    protected static Vector3 Exact(string electrode) =>
        Object.FindObjectOfType<ExactEEGLocation>().exactElectrodesPoints[ElectrodesOrganization.ElecrodesDictionary[electrode]];

    protected string Click(string point) => Run(point, "press 0", "release 0");

    /// <summary>The 3D text marks of the lines on the head, in the order they were made.</summary>
    protected static Transform[] Marks3d()
    {
        Transform head = Controller.Instance.TheHead.transform;
        // Only children with a TextMesh count, and they stay in child order.
        return Enumerable.Range(0, head.childCount).Select(head.GetChild).Where(t => t.GetComponent<TextMesh>() != null).ToArray();
    }

    protected static Color ColorOf(string name) => Find<UnityEngine.UI.Image>(name).color;
}
