/*
 * Exercises the game's rules one piece at a time: fuzzy membership shapes and centroids, per-axis
 * feedback text, the attempt limit in the score controller, electrode button colours, line
 * sections, wave paging and windowing, EDF parsing, the wave text reader and the questionnaire.
 * Scene tests go through SceneTest's Run and Click, which fail whenever the host reports an
 * exception or error. The pure tests build their objects directly. The base constructor resets the
 * static SceneData before each test, and the assembly attribute in SceneTest.cs turns off parallel
 * runs, so tests cannot see each other's scene state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using EDF;
using FuzzyLogic.logic.mf;
using TestFuzzyLogic.logic.mf;
using UnityEngine;
using Xunit;
using Direction = enumerations.Direction;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RulesTests : SceneTest
{
    /// <summary>
    /// Screen point used with Click to place the selected electrode, away from its exact spot, so
    /// the placement gets corrective feedback later in the test.
    /// </summary>
    const string Centre = "mouse 400 300";

    [Fact]
    public void MembershipShapesAndTheExactThreshold()
    {
        // Rounding to 9 decimals lets results such as 0.49999999 compare equal to the literal 0.5.
        double[] Values(MembershipFunction mf, params double[] xs) => xs.Select(x => Math.Round(mf.GetFuzzifiedValue(x), 9)).ToArray();
        // The trapezoid rises from a to b, stays at 1 up to c and falls to d. So 1.5 is halfway up
        // (0.5) and 3.5 is halfway down (0.5).
        Assert.Equal(new[] { 0, 0.5, 1, 1, 0.5, 0.0 }, Values(new Trapezoid("normal", 1, 2, 3, 4), 1, 1.5, 2, 3, 3.5, 4));
        // With a == b there is no rising edge, so 0 already has full membership. The fall runs
        // from 0.3 to 0.5, which gives 0.4 a value of 0.5.
        Assert.Equal(new[] { 1, 1, 0.5, 0.0 }, Values(new Trapezoid("no left", 0, 0, 0.3, 0.5), 0, 0.3, 0.4, 0.5));
        // With c == d the right side is vertical: 11.5 is halfway along the 9..14 rise, 20 still
        // counts as 1, and 21 is outside.
        Assert.Equal(new[] { 0, 0.5, 1, 0.0 }, Values(new Trapezoid("no right", 9, 14, 20, 20), 9, 11.5, 20, 21));
        // Both edges are vertical, so the end points 1 and 2 are included at 1 and points just
        // outside them give 0.
        Assert.Equal(new[] { 0, 1, 1, 0.0 }, Values(new Trapezoid("rectangular", 1, 1, 2, 2), 0.5, 1, 2, 2.1));
        Assert.Equal(new[] { 0.5, 1, 0 }, Values(new Triangle("triangle", 0, 1, 2), 0.5, 1, 3));
        // At full membership a shoulder shape's centroid sits on its outer edge (0 and 10).
        // Cutting the end shape at 0.5 pulls the centroid inward to 9.611.
        Assert.Equal(0, new OriginMF("origin", 0, 0, 1, 1.3).GetCentroid(1));
        Assert.Equal(10, new EndMF("end", 9, 9.5, 10, 10).GetCentroid(1));
        Assert.Equal(9.611, new EndMF("end", 9, 9.5, 10, 10).GetCentroid(0.5), 3);
        // A symmetric trapezoid cut at any height keeps its centroid at the midpoint of 1 and 4,
        // which is 2.5.
        Assert.Equal(2.5, new Trapezoid("symmetric", 1, 2, 3, 4).GetCentroid(0.5), 9);
        Assert.Equal(-2.8, new Trapezoid("negative", -4, -3, -2, -1).GetProportionalMarkAreaPoint(0.5), 9);
        Assert.Equal(2, new Trapezoid("peak", 0, 1, 1, 2).GetProportionalMarkAreaPoint(1), 9);
        Assert.Equal(0.5, new Triangle("triangle", 0, 1, 2).GetArea(0.5));

        // An error of 0.3 is exactly on the threshold and still counts as "exact". At 0.4 the next
        // term wins, with a value that rounds to 8.704.
        Assert.Equal("exact", LibraryTests.Evaluate(0.3).mark);
        Assert.Equal(("a_little_bit_more", 8.704), (LibraryTests.Evaluate(0.4).mark, Math.Round(LibraryTests.Evaluate(0.4).value, 3)));
    }

    [Fact]
    public void FeedbackAxesTurnEachSignIntoADirection()
    {
        // The third argument scales the offset for display: 0.1 becomes "1cm" and -0.2 becomes
        // "-2cm".
        var ahead = new FeedbackAxes(Vector3.zero, new Vector3(0.1f, -0.2f, 0.3f), 10);
        var behind = new FeedbackAxes(Vector3.zero, new Vector3(-0.1f, 0.2f, -0.3f), 10);
        // Each axis takes its direction from its sign: positive x, y and z give right, down and
        // forwards, and the negated offset gives the opposites.
        Assert.Equal(new[] { Direction.right, Direction.down, Direction.forwards }, ahead.Select(a => a.GetDirection()));
        Assert.Equal(new[] { Direction.left, Direction.up, Direction.backwards }, behind.Select(a => a.GetDirection()));

        foreach (FeedbackAxis axis in ahead) axis.FuzzyFeedBackMessage = "more";
        ahead.GetFeedbackAxis(enumerations.Axis.y).FuzzyFeedBackMessage = "exact";
        ahead.GetFeedbackAxis(enumerations.Axis.z).Mark = 7.12345f;
        // GetFeedback lists the three distances first, then each axis's message followed by its
        // direction. An axis whose message is "exact" keeps the space but drops the direction.
        Assert.Equal(new[] { "1cm", "-2cm", "3cm", "more right", "exact ", "more forwards" }, ahead.GetFeedback());
        // Marks that were never set come back as 0, and the z mark is rounded to three decimals.
        Assert.Equal(new[] { 0, 0, 7.123f }, ahead.GetMarks());
    }

    [Fact]
    public void ScoreControllerBlocksAfterTheLastAttemptAndMarksTheLastAttempt()
    {
        Run("load BeginningGame");
        var score = new GameObject("Score").AddComponent<ScoreController>();
        // Each AddMarks call is one attempt. Fp1 stays open after two attempts and is blocked
        // after the third.
        score.AddMarks("Fp1", new List<float> { 10, 8, 6 });
        score.AddMarks("Fp1", new List<float> { 4, 5, 6 });
        Assert.False(score.IsBlocked("Fp1"));
        score.AddMarks("Fp1", new List<float> { 1, 2, 3 });
        Assert.True(score.IsBlocked("Fp1"));
        // Training mode lifts the attempt limit, but an explicit Block still holds.
        SceneData.training = true;
        Assert.False(score.IsBlocked("Fp1"));
        score.Block("Fp1");
        Assert.True(score.IsBlocked("Fp1"));

        Assert.Equal((3, 0), (score.GetNumberAttempts("Fp1"), score.GetNumberAttempts("Cz")));
        // Fp1's mark is 2, the mean of its last attempt {1, 2, 3}, not of all nine marks. An
        // electrode with no attempts scores 0.
        Assert.Equal((2f, 0f), (score.GenerateMarks()["Fp1"], score.GenerateMarks()["Cz"]));
        Assert.False(score.AllElectrodesCompleted());
        // Completion needs every electrode in the dictionary blocked. Blocking only Fp1 was not
        // enough.
        foreach (string name in ElectrodesOrganization.ElecrodesDictionary.Keys) score.Block(name);
        Assert.True(score.AllElectrodesCompleted());
    }

    [Fact]
    public void ElectrodeButtonsShowSelectedTriedAndDoneStates()
    {
        // After Fp1 is placed and Fp2 is selected, the tried Fp1 shows the light blue colour and
        // the selected Fp2 shows yellow. No FuzzyX text is shown because Fp2 has no placement yet.
        Run("load EEGPlacement", "click Fp1");
        Click(Centre);
        Run("click Fp2");
        Assert.True(ColorOf("Fp1") == ColorUtilities.hexToColor("36C0EEFF"));
        Assert.True(ColorOf("Fp2") == Color.yellow);
        Assert.Equal(0, Count("FuzzyX"));

        // Selecting Fp1 again shows its stored feedback and turns its placed electrode yellow. Fp2
        // goes back to white because it was never placed.
        string back = Run("click Fp1");
        Assert.True(ColorOf("Fp1") == Color.yellow);
        Assert.True(ColorOf("Fp2") == Color.white);
        Assert.Contains("FuzzyX: \"a bit more right\"", back);
        Assert.True(EEGElectrodeController.Instance.GetEEGs("Fp1")[0].transform.GetChild(0).GetComponent<Renderer>().material.color == Color.yellow);

        // Placing Fp1 on its exact point and clicking its button again turns the button green,
        // leaves nothing selected and clears the current-electrode text.
        Click(Point(Exact("Fp1")));
        Run("click Fp1");
        Assert.True(ColorOf("Fp1") == Color.green);
        Assert.False(ElectrodeButton.ElectrodeSelected());
        Assert.Equal("", Find<UnityEngine.UI.Text>("CurrentElectrodeText").text);
    }

    [Fact]
    public void LineSectionsAndTheHitAtAPercentage()
    {
        // Three clicks make a line with two sections, and Return finishes it.
        Run("load EEGPlacement", "click LinesTab", "click activateLineOption");
        foreach (string point in new[] { "mouse 350 300", "mouse 420 320", "mouse 450 380" }) Click(point);
        Run("key Return");
        Line line = ListLineController.Instance.GetLine(ListLineController.Instance.selectedLineId);
        float distance = line.GetDistance();
        Assert.Equal(distance, line.GeDistanceSection(0) + line.GeDistanceSection(1), 4);

        // A quarter of the length falls in the first section and nine tenths falls in the second.
        foreach (var (percentage, section) in new[] { (0.25f, 0), (0.9f, 1) })
        {
            line.GetHitIndexInThatPercentage(distance, percentage, out int sectionIndex, out int index);
            Assert.Equal(section, sectionIndex);
            // "before" is the length up to the returned point, plus the whole first section when
            // the hit is in the second. "after" adds the next segment, so the target distance must
            // lie on that segment.
            float before = (section == 1 ? line.GeDistanceSection(0) : 0) + line.GetDistance(line.localPoints[section].Take(index + 1).ToList());
            float after = before + Vector3.Distance(line.localPoints[section][index], line.localPoints[section][index + 1]);
            Assert.InRange(distance * percentage, before, after);
        }

        // Option 5 labels the line from "0" up to the full length times 10, rounded to 2 decimals.
        // Option 6 removes every label but is still stored on the line.
        Run("choose Percentages 5");
        Assert.Equal("0", Marks3d()[0].GetComponent<TextMesh>().text);
        Assert.Equal(Math.Round(distance * 10, 2).ToString(), Marks3d().Last().GetComponent<TextMesh>().text);
        Run("choose Percentages 6");
        Assert.Empty(Marks3d());
        Assert.Equal(6, line.PercentageOption);

        // Once the last section is removed and the line is deleted, the line has no current
        // section and asking for its first point throws.
        line.RemoveLastSection(true);
        Assert.Equal(1, line.NumberOfSections);
        line.DeleteLine();
        Assert.True(line.Empty);
        Assert.Throws<Exception>(() => line.GetFirstLocalPointOfTheCurrentSection());
    }

    [Fact]
    public void PagingStopsAtTheFirstAndLastPages()
    {
        // On the first page, Previous keeps the 0..5 s window.
        Run("load EEGWaves", "click PreviousWaves");
        Assert.Equal((0f, 5f), (WavesArtifact.Instance.minTime, WavesArtifact.Instance.maxTime));

        // Sliding fully right shows the last page, 75..80 s. Next cannot go past it, and playback
        // stops within 0.1 s of the 80 s end.
        Run("slide TimeSlider 1");
        Assert.Equal((75f, 80f), (WavesArtifact.Instance.minTime, WavesArtifact.Instance.maxTime));
        Run("click NextWaves", "wait 6");
        Assert.Equal(75f, WavesArtifact.Instance.minTime);
        Assert.InRange(WavesArtifact.CurrentTime, 80, 80.1f);

        // 11 samples split into 5 windows gives 11 / 5 = 2 per window. The leftover sample goes to
        // the last window, so 2+2+2+2+3 = 11.
        var windows = WavesArtifact.Instance.CreateWindows(0, Enumerable.Repeat(1f, 11).ToList(), Enumerable.Repeat(0f, 11).ToList(), 5);
        Assert.Equal(new[] { 2, 2, 2, 2, 3 }, windows.Select(w => w.numberSamples));
    }

    [Fact]
    public void WindowFrequencyIsHalfTheCrossingsOfItsMeanOverItsDuration()
    {
        // Each window holds one second (t = 3 to just under 4) of a sine around a mean of 40. For
        // a 10 Hz sine, about 20 crossings of the mean give 20 / 2 / 1 s = 10 Hz, within the 0.5
        // tolerance.
        foreach (double hz in new[] { 2.5, 5.5, 10, 20 })
        {
            var window = new Window(128);
            for (int i = 0; i < 128; i++)
            {
                window.times[i] = 3 + i / 128.0;
                window.voltages[i] = 40 + 20 * Math.Sin(2 * Math.PI * hz * window.times[i] + 0.3);
            }
            window.CalculateFrequencyFast();
            Assert.Equal(hz, window.frequence, 0.5);
        }

        // A single sample has no crossings and no duration, so the preset 10 is reset to 0.
        var single = new Window(1) { frequence = 10 };
        single.CalculateFrequencyFast();
        Assert.Equal(0, single.frequence);
    }

    /// <summary>
    /// EDF header fields are fixed-width ASCII, so each value is padded or cut to its width.
    /// </summary>
    static string Field(string s, int n) => s.PadRight(n).Substring(0, n);

    /// <summary>An EDF file of one signal ("Ch"), physical -50..50 over digital -100..100, 4 samples a record.</summary>
    static string WriteEdf(string records, params short[] samples)
    {
        // The fixed part adds up to 256 bytes and the one signal adds 256 more, so samples start
        // at byte 512. Each record lasts 1 s and holds 4 samples.
        string header = Field("0", 8) + Field("X", 80) + Field("X", 80) + Field("10.12.26", 8) + Field("00.00.00", 8) + Field("512", 8) +
            Field("", 44) + Field(records, 8) + Field("1", 8) + Field("1", 4) + Field("Ch", 16) + Field("", 80) + Field("uV", 8) +
            Field("-50", 8) + Field("50", 8) + Field("-100", 8) + Field("100", 8) + Field("", 80) + Field("4", 8) + Field("", 32);
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".edf");
        // Samples are written as 16-bit values in the machine's byte order, directly after the
        // header.
        File.WriteAllBytes(path, Encoding.ASCII.GetBytes(header).Concat(samples.SelectMany(BitConverter.GetBytes)).ToArray());
        return path;
    }

    [Fact]
    public void EdfSamplesAreScaledAndShortFilesRefused()
    {
        // Digital -100..100 maps linearly onto physical -50..50, so 40 becomes 20. Four samples in
        // a 1 s record give a 0.25 s period.
        var edf = new EDFFile(WriteEdf("2", -100, 0, 40, 100, 1, 2, 3, 4));
        Assert.Equal(new float[] { -50, 0, 20, 50 }, edf.DataRecords[0]["Ch"]);
        Assert.Equal(0.25f, edf.Header.Signals[0].SamplePeriodWithinDataRecord);
        // A record count of -1 is worked out from the data size: 8 samples / 4 per record = 2
        // records.
        Assert.Equal(2, new EDFFile(WriteEdf("-1", new short[8])).Header.NumberOfDataRecords);

        // A header that promises 3 records but has data for only 2 is refused. So is a file cut to
        // 300 bytes, shorter than its 512-byte header.
        Assert.Throws<InvalidDataException>(() => new EDFFile(WriteEdf("3", new short[8])));
        string header = Path.GetTempFileName();
        File.WriteAllBytes(header, File.ReadAllBytes(WriteEdf("1")).Take(300).ToArray());
        Assert.Throws<InvalidDataException>(() => new EDFFile(header));
    }

    [Fact]
    public void WaveFileReaderStopsAtTheEndOfTheRecording()
    {
        string pattern = Path.Combine(Path.GetTempPath(), "wave" + Guid.NewGuid().ToString("N"));
        File.WriteAllLines(pattern + "_0.txt", Enumerable.Range(0, 10).Select(i => i.ToString()));
        var reader = new WaveFileReader(pattern, 1, 10, 1);

        // Reading from 0.5 to 1 returns the last five values, 5 through 9, and stops at the end of
        // the file. A time of 1.5 lies past the recording and throws.
        reader.GetChunks(0.5f, 1f, out List<List<float>> chunks);

        Assert.Equal(new float[] { 5, 6, 7, 8, 9 }, chunks[0]);
        Assert.Throws<Exception>(() => reader.GetTimeIndex(1.5f));
    }

    [Fact]
    public void TheQuestionnaireKeepsItsOrderScoresOnceAndReloads()
    {
        Run("load EEGWaves");
        var questionnaire = new Questionnaire();
        Assert.True(questionnaire.CheckForQuestion(questionnaire.questions[0]));
        Assert.False(questionnaire.CheckForQuestion(questionnaire.questions[3]));
        Assert.Equal(24, questionnaire.TranslateIndex(0));

        // Once an answer is chosen, the other options stop being interactable. The wrong choice
        // counts as one error and no correct answer.
        Run("click SetQuestionMode", "wait 1", "click Option0");
        Assert.Contains("is not interactable", host.Execute("click Option3"));
        Assert.Equal((0, 1), (WavesArtifact.Instance.ok, WavesArtifact.Instance.error));
        // There are 18 questions, so setting the answered count to 19 throws.
        Assert.Throws<Exception>(() => QuestionnaireUI.Instance.AnsweredQuestions = 19);

        // Turning the page hides the question panel. Reload brings back the question's page at 0 s
        // and shows the panel again.
        Run("click NextWaves");
        Assert.Equal(0, Count("QuestionPanel"));
        Run("click ReloadQuestion", "wait 1");
        Assert.Equal(0, WavesArtifact.Instance.minTime);
        Assert.Equal(1, Count("QuestionPanel"));
    }
}
