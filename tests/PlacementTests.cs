/*
 * Drives the electrode-placement scene as a user would, through script commands passed to Run and
 * Click: load, click, choose, mouse, press, release, key, slide and wait. Each test then checks
 * the text output those commands return, along with the scene's controllers and the static
 * SceneData. Every test loads EEGPlacement, and the first one goes through the menu so that the
 * menu's choices carry over. The Centre point serves as a deliberately inexact placement. For Fp1
 * and Fp2 it gives 2.66 cm of x error with opposite signs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the electrode-placement trainer, each from the example's start.</summary>
public class PlacementTests : SceneTest
{
    const string Centre = "mouse 400 300";

    [Fact]
    public void TheHeadAndFeedbackChosenInTheMenuAreUsed()
    {
        // Head option 1 should become the second avatar, and feedback option 0 should reach the
        // placement scene through SceneData.
        Run("load EEGMenu", "choose HeadDropDown 1", "choose MenuDropDown 0", "load EEGPlacement");

        Assert.Equal(1, SceneData.selectedHeadOption);
        Assert.Equal("Avatar 2(Clone)", Object.FindObjectOfType<HeadCreator>().headInstance.name);
        Assert.Equal(0, Find<Dropdown>("FeedBackSelection").value);
        // The feedback dropdown shows the menu's choice but is locked against changes.
        Assert.False(Find<Dropdown>("FeedBackSelection").interactable);
    }

    [Fact]
    public void SelectingAnElectrodeShowsItsNameAndAttempts()
    {
        string output = Run("load EEGPlacement", "click Fp1");

        // Output lines read Name: "text", with newlines escaped as \n.
        Assert.Contains("CurrentElectrodeText: \"Electrode:\\nFp1\"", output);
        Assert.Contains("AttemptsText: \"Attempts: 0/3\"", output);
        Assert.True(ColorOf("Fp1") == Color.yellow);
    }

    [Fact]
    public void PlacingGivesFeedbackUntilCorrectOrOutOfAttempts()
    {
        Run("load EEGPlacement", "click Fp1");
        // Point(Exact("Fp1")) clicks the screen point of Fp1's exact position. An exact placement
        // gets the exact arrow, turns the electrode green and blocks it from further tries.
        string exact = Click(Point(Exact("Fp1")));
        Assert.Contains("FuzzyX: \"exact \"", exact);
        Assert.Contains("ArrowY colour #FFFFFFFF sprite exact", exact);
        Assert.Contains(NotificationController.CORRECT_ELECTRODE_MSG, exact);
        Assert.True(ColorOf("Fp1") == Color.green);
        Assert.True(ScoreController.Instance.IsBlocked("Fp1"));

        Run("click Fp2");
        // For Fp2 the centre is 2.66 cm off in x, so the fuzzy text asks for a bit more left and
        // the attempt count moves to 1 of 3.
        string first = Click(Centre);
        Assert.Contains("FuzzyX: \"a bit more left\"", first);
        Assert.Contains("ExactX: \"-2.66cm\"", first);
        Assert.Contains("ArrowZ colour #FFFFFFFF sprite forwards", first);
        Assert.Contains("Attempts: 1/3", first);
        Assert.Contains("Attempts: 2/3", Click(Centre));
        // The third miss uses up the attempts, so the electrode turns red and is blocked.
        string last = Click(Centre);
        Assert.Contains(NotificationController.MAX_NUM_TRIES_MSG, last);
        Assert.True(ColorOf("Fp2") == Color.red);
        Assert.True(ScoreController.Instance.IsBlocked("Fp2"));
        // The colour is checked on the first child of the last copy placed for Fp2.
        Assert.Equal(Color.red, EEGElectrodeController.Instance.GetEEGs("Fp2").Last().transform.GetChild(0).GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void TheFeedbackDropdownChangesWhatIsShown()
    {
        Run("load EEGPlacement", "click Fp1");
        Click(Centre);
        Assert.True(Find<Text>("ExactX").isActiveAndEnabled);

        // Feedback option 1 replaces the fuzzy and signed exact texts with an unsigned distance
        // and a direction arrow, so those objects disappear from the scene.
        string output = Run("choose FeedBackSelection 1");

        Assert.Contains("ExactX_I: \"2.66cm\"", output);
        Assert.Contains("ExactArrowX colour #FFFFFFFF sprite right", output);
        Assert.Equal(0, Count("FuzzyX"));
        Assert.Equal(0, Count("ExactX"));
    }

    [Fact]
    public void RotatingTheHeadRecomputesTheFeedback()
    {
        Run("load EEGPlacement", "click Fp1");
        Click(Centre);
        Transform avatar = Object.FindObjectOfType<Controller>().transform;

        Assert.Contains("ExactX: \"", Run("key LeftArrow"));
        // One LeftArrow press turns the head by 3 degrees about y.
        Assert.Equal(3, avatar.rotation.eulerAngles.y, 3);
        // Button 1 dragged 50 pixels to the right takes y from 3 to 353, a turn of −10 degrees,
        // and it recomputes the z feedback.
        string dragged = Run("mouse 400 250", "press 1", "mouse 450 250", "release 1");
        Assert.Equal(353, avatar.rotation.eulerAngles.y, 3);
        Assert.Contains("ExactZ: \"", dragged);
        Run("click OptionsTab");
        // Resetting the orientation brings back Fp1's unrotated x error of 2.66 cm.
        Assert.Contains("ExactX: \"2.66cm\"", Run("click ResetHeadOrientation"));
        // With rotation switched off, the same drag should leave the reset head at 0 degrees.
        Run("click activateDesactivateRotation", "mouse 400 250", "press 1", "mouse 450 250", "release 1");
        Assert.Equal(0, avatar.rotation.eulerAngles.y, 3);
    }

    [Fact]
    public void DeleteModeRemovesTheClickedElectrodeAndClearAllRemovesTheRest()
    {
        Run("load EEGPlacement", "click Fp1");
        Click(Centre);
        Run("click Fp2");
        // Fp2 is placed at a different point, so that the delete click at Centre can hit only
        // Fp1's electrode.
        Click("mouse 380 320");
        Assert.Single(EEGElectrodeController.Instance.GetEEGs("Fp1"));

        Run("click DeleteSelectedElectrode");
        string deleted = Click(Centre);

        Assert.Contains(NotificationController.DELETED_ELECTRODE_MSG, deleted);
        Assert.Empty(EEGElectrodeController.Instance.GetEEGs("Fp1"));
        Assert.Single(EEGElectrodeController.Instance.GetEEGs("Fp2"));
        // Clearing removes every electrode, both from the controller's list and from the scene.
        Run("click ClearAllElectrodes");
        Assert.Empty(EEGElectrodeController.Instance.electrodes);
        Assert.Equal(0, Count("Electrode(Clone)"));
    }

    /// <summary>
    /// Counts the pure black pixels of the head's modified texture, the colour that marks are drawn
    /// in.
    /// </summary>
    static int BlackPixels()
    {
        Texture2D t = Controller.Instance.modifiedTexture;
        int n = 0;
        for (int y = 0; y < t.height; y++)
            for (int x = 0; x < t.width; x++)
                if (t.GetPixel(x, y) == Color.black) n++;
        return n;
    }

    [Fact]
    public void MarksAreDrawnOnTheHeadTextureUndoneAndCleaned()
    {
        Run("load EEGPlacement", "click MarksTab", "click activateDrawOnHeadOption");
        // Button 0 dragged between two points draws one stroke, which should blacken more than 50
        // pixels.
        Run("mouse 380 300", "press 0", "mouse 420 310", "release 0");
        int first = BlackPixels();
        Run("mouse 350 250", "press 0", "mouse 340 230", "release 0");
        int both = BlackPixels();
        Assert.True(first > 50 && both > first);

        // Undo removes only the last stroke, and cleaning leaves no black pixel.
        Run("click undoLastDraw");
        Assert.True(BlackPixels() < both);
        Run("click CleanAllMarks");
        Assert.Equal(0, BlackPixels());
    }

    /// <summary>
    /// Switches to line drawing, then clicks each point in turn and joins the outputs of those
    /// clicks.
    /// </summary>
    string DrawLine(params string[] points)
    {
        Run("click LinesTab", "click activateLineOption");
        return string.Concat(points.Select(Click));
    }

    /// <summary>
    /// The texts of the 3D marks: the end names first, then the percentage marks.
    /// </summary>
    static string[] Marks() => Marks3d().Select(t => t.GetComponent<TextMesh>().text).ToArray();

    [Fact]
    public void ALineIsDrawnInSectionsAndSavedWithMarks()
    {
        Run("load EEGPlacement");
        // Three points give two sections, and undo removes the last one. Clicking the same end
        // point again restores it, and after waiting the scene asks for the line to be saved.
        DrawLine("mouse 350 300", "mouse 420 320", "mouse 450 380");
        Assert.Contains(NotificationController.DELETE_SECTION_LINE_MSG, Run("click UndoLastSectionLine"));
        Click("mouse 450 380");
        Assert.Contains(NotificationController.SAVE_LINE_MSG, Run("wait 10"));

        // Return confirms the line.
        Run("key Return");

        Line line = ListLineController.Instance.GetLine(ListLineController.Instance.selectedLineId);
        Assert.Equal(2, line.NumberOfSections);
        Assert.Equal(new[] { line.OriginName, line.DestinyName }, Marks().Take(2));
        // A saved line gets its two end names followed by marks at 10, 30, 50, 70 and 90 percent.
        Assert.Equal(new[] { 10.0, 30, 50, 70, 90 }, Marks().Skip(2).Select(m => System.Math.Round(double.Parse(m.TrimEnd('%')), 3)));
        DrawLine("mouse 350 300", "mouse 420 320");
        Assert.Contains(NotificationController.DELETE_LINE_MSG, Run("click DiscartLine"));
        // Discarding a second line leaves the first line's 7 marks as they were.
        Assert.Equal(7, Marks().Length);

        // a screen path that starts off the head
        var offHead = new Line();
        offHead.CreateSection();
        // Of three screen points, the one at (10, 10) lies off the head. The call should still
        // succeed and keep only the two points on the head.
        Assert.True(offHead.Transform2dScreenDotsIntoHitPointsLine(new List<Vector2> { new Vector2(10, 10), new Vector2(400, 300), new Vector2(401, 300) }));
        Assert.Equal(2, offHead.localPoints[0].Count);
    }

    [Fact]
    public void TheListOfLinesShowsSelectsChangesMarksAndDeletes()
    {
        Run("load EEGPlacement");
        DrawLine("mouse 350 300", "mouse 420 320");
        Run("key Return");
        var item = Find<ListItemLineController>("LineItem(Clone)");
        // The list item shows the line's distance times 10, rounded to two decimals, and a new
        // line starts selected in yellow.
        Assert.Equal(System.Math.Round(item.line.GetDistance() * 10, 2).ToString(), item.distance.text);
        Assert.True(item.selected && ColorOf("LineItem(Clone)") == Color.yellow);

        // Percentages option 4 should leave one 50% mark between the two end names.
        Run("choose Percentages 4");
        Assert.Equal(new[] { item.line.OriginName, item.line.DestinyName, "50%" }, Marks());
        Run("click SelectLine");
        Assert.False(item.selected);
        Run("click DeleteLine");
        Assert.Empty(ListLineController.Instance.lines);
        Assert.Empty(Marks());
    }

    [Fact]
    public void NotificationsAreCappedAndClosable()
    {
        Run("load EEGPlacement");
        for (int i = 0; i < 6; i++)
        {
            DrawLine("mouse 350 300", "mouse 420 320");
            Run("click DiscartLine");
        }
        // Six discard notifications are raised, but only five are kept.
        Assert.Equal(5, NotificationController.Instance.content.transform.childCount);

        // Closing one of them leaves four.
        Run("click Close:2");
        Assert.Equal(4, NotificationController.Instance.content.transform.childCount);
    }

    [Fact]
    public void HeaderTabsAndPlaceRemoveColours()
    {
        Run("load EEGPlacement");
        Assert.Equal(FontStyle.Bold, Find<Text>("ElectrodesTab").fontStyle);

        Run("click MarksTab");
        Assert.Equal(FontStyle.Bold, Find<Text>("MarksTab").fontStyle);
        Assert.Equal(FontStyle.Normal, Find<Text>("ElectrodesTab").fontStyle);
        Assert.Equal(0, Count("ElectrodesPanel"));
        Assert.Equal(1, Count("MarksPanel"));
        Run("click ElectrodesTab", "click DeleteSelectedElectrode");
        // The active mode's button takes a translucent red and the inactive one a translucent
        // blue, given as hex with alpha.
        Assert.True(ColorOf("DeleteSelectedElectrode") == ColorUtilities.hexToColor("FF000064"));
        Assert.True(ColorOf("activateElectrodeOption") == ColorUtilities.hexToColor("A7C3FFA5"));
        Assert.Equal(enumerations.Mode.DELETE_SELECTING_ELECTRODE, Controller.currentMode);
    }

    [Fact]
    public void TheZoomSliderSetsTheCameraAndItsLabel()
    {
        Run("load EEGPlacement", "click OptionsTab");
        // The camera's field of view starts at 45 degrees.
        Assert.Equal(45, Camera.main.fieldOfView, 3);

        // A zoom of 0.8 should narrow the field of view to 24 degrees and show 0.8° in the label.
        Assert.Contains("ZoomLabel: \"0.8°\"", Run("slide Zoom 0.8"));
        Assert.Equal(24, Camera.main.fieldOfView, 3);
    }

    [Fact]
    public void AllElectrodesDoneStoresTheMarksAndShowsTheResult_ExitGoesToTheMenu()
    {
        Assert.Contains("scene EEGMenu", Run("load EEGPlacement", "click OptionsTab", "click Exit"));

        Run("load EEGPlacement", "click Fp1");
        Click(Point(Exact("Fp1")));
        // Every electrode but Fp1 gets three Centre clicks, which use up its attempts. The result
        // scene should open only on O2's third click, so O2 must be the last key of the
        // dictionary.
        foreach (string name in ElectrodesOrganization.ElecrodesDictionary.Keys.Where(n => n != "Fp1"))
        {
            Run("click " + name);
            Click(Centre);
            Click(Centre);
            Assert.Equal(name == "O2", Click(Centre).Contains("scene EEGResult"));
        }

        // All 21 electrodes get a mark: exact Fp1 gets the top value 10, and the missed Cz gets 0
        // to 9.
        Assert.Equal(21, SceneData.electrodesMarks.Count);
        Assert.Equal(10, SceneData.electrodesMarks["Fp1"]);
        Assert.InRange(SceneData.electrodesMarks["Cz"], 0, 9);
        Assert.Equal("EEGResult", Engine.SceneName);
    }
}
