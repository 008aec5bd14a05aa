/*
 * Drives the EEG chart scene end to end. It checks the drawn chart texture pixel by pixel, paging,
 * pausing and seeking, switching recordings, AI-mode colouring and the head state it sets, and the
 * whole questionnaire up to the return to BeginningGame. It also covers zoom, text sizing and the
 * line-texture toggle in EEGPlacement. Pixel checks go through PixelsOnChannel, which turns a
 * channel number into its horizontal band on the chart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs of the EEG chart reader, each from the example's start.</summary>
public class WavesTests : SceneTest
{
    static WavesArtifact Waves => WavesArtifact.Instance;
    /// <summary>
    /// Read on every access instead of being kept, so each check sees the texture shown at that
    /// moment.
    /// </summary>
    static Texture2D Chart => (Texture2D)Find<RawImage>("Chart").texture;

    /// <summary>Pixels of that colour in the band of a channel (0 is the top one).</summary>
    static int PixelsOnChannel(int channel, Color color)
    {
        // Chart rows count from the bottom, so with 25 electrodes channel 0 is row 24. Every
        // second pixel from x = 60 is scanned.
        int row = Waves.numberElectrodes - 1 - channel, n = 0;
        for (int y = (int)Waves.GetMinHeightPoint(row); y < (int)Waves.GetMaxHeightPoint(row); y++)
            for (int x = 60; x < 2000; x += 2)
                if (Chart.GetPixel(x, y) == color) n++;
        return n;
    }

    [Fact]
    public void TheDefaultRecordingIsDrawnAndPlayed()
    {
        string output = Run("load EEGWaves");
        Assert.Contains("FileName: \"<i>file:</i> Recording.edf\"", output);
        // The 25 labels match the signal names in order. Every channel band must hold more than
        // 100 yellow trace pixels.
        Assert.Equal(Waves.GetSignalNames(), Enumerable.Range(0, 25).Select(i => Find<RectTransform>("ChannelLabels").GetChild(i).GetComponent<Text>().text));
        Assert.Equal(new[] { "Fp1", "Fp2" }, Waves.GetSignalNames().Take(2));
        Assert.All(Enumerable.Range(0, 25), channel => Assert.True(PixelsOnChannel(channel, Color.yellow) > 100));
        Assert.True(Chart.GetPixel((int)Waves.GetVerticalLineWidthPixel(1), 10) == new Color(209 / 255f, 1, 209 / 255f, 0.4f));

        output = Run("wait 6");

        Assert.Contains("MinInterval: \"5\"", output);
        Assert.Contains("MaxInterval: \"10\"", output);
        Assert.Equal(5, Waves.minTime);
        Assert.InRange(Find<Slider>("TimeSlider").value, 5.3f / 80, 6.1f / 80);
        // The plot starts 2.5% into the 700-pixel area (x = 117.5) and is 665 wide. At about 6 s
        // the playhead is 20% into the 5..10 page, inside the 10–30% range checked.
        float left = 100 + 700 * 0.025f, width = 700 * 0.95f;
        Assert.InRange(Find<Transform>("TimeLine").position.x, left + width * 0.1f, left + width * 0.3f);
    }

    [Fact]
    public void PagesTurnPausesAndSeeks()
    {
        Run("load EEGWaves");
        // Unity's overloaded == reports destroyed objects as null, so the check below confirms
        // that turning the page destroyed the textures held before it.
        Texture2D shown = Waves.cloneTexture, generated = Waves.generatedTexture;
        Run("click NextWaves");
        Assert.Equal(5, Waves.minTime);
        Assert.True(shown == null && generated == null);
        Run("click PreviousWaves");
        Assert.Equal(0, Waves.minTime);

        // Pausing freezes CurrentTime and changes the button sprite. Resuming adds about one
        // second of playback per waited second.
        Run("click PauseWaves");
        float paused = WavesArtifact.CurrentTime;
        Run("wait 1");
        Assert.Equal(paused, WavesArtifact.CurrentTime);
        Assert.Equal("paused", Find<Image>("PauseWaves").sprite.name);
        Run("click PauseWaves", "wait 1");
        Assert.InRange(WavesArtifact.CurrentTime, paused + 0.9f, paused + 1.1f);

        // Half of the 80 s slider lands on the page that starts at 40 s.
        Assert.Contains("MinInterval: \"40\"", Run("slide TimeSlider 0.5", "wait 0.5"));
        Assert.Equal(40, Waves.minTime);
    }

    [Fact]
    public void AnotherRecordingFromTheDropdownOrTheOpenFileDialog()
    {
        string folder = Path.Combine(Application.streamingAssetsPath, "waveFiles", "EDF+");
        // The dropdown choice is saved in SceneData, and Recording3 is 20 s long.
        Assert.Contains("Recording3.edf", Run("load EEGWaves", "choose RecordingsDropDown 3"));
        Assert.Equal(3, SceneData.eegLastSampleFileOption);
        Assert.Equal(20, Waves.MAX_TIME);

        Run("click OpenWave", "file " + Path.Combine(folder, "Recording1.edf"));
        Assert.EndsWith("Recording1.edf", Waves.currentFile);
        string text = Path.Combine(Path.GetTempPath(), "recording.txt");
        File.WriteAllText(text, "0");
        // A text file, a missing file and a cancelled dialog all leave Recording1 loaded and the
        // game running.
        Run("click OpenWave", "file " + text, "click OpenWave", "file " + Path.Combine(folder, "missing.edf"), "click OpenWave", "cancel");
        Assert.EndsWith("Recording1.edf", Waves.currentFile);
        Assert.False(Waves.StopGame);
    }

    [Fact]
    public void AIModeColoursTheWindowsAndTheSpecialChannelsSetTheHeadsState()
    {
        Run("load EEGWaves", "click ChangeAImode");
        Assert.True(Find<Image>("ChangeAImode").color == Color.green);
        // AI mode paints channels 0, 17 and 21 blue, red and cyan, and at the start the head is
        // set to eye movement.
        Assert.True(PixelsOnChannel(0, Color.blue) > 100);
        Assert.True(PixelsOnChannel(17, Color.red) > 100);
        Assert.True(PixelsOnChannel(21, Color.cyan) > 100);
        Assert.Equal(HeadController.State.EYE_MOVEMENT, HeadController.Instance.state);

        // Seeking to 60 s makes the head drowsy, and seeking to 5 s sets hyperventilation.
        Run("slide TimeSlider " + 60 / 80.0);
        Assert.Equal(HeadController.State.DROWSY, HeadController.Instance.state);
        Run("slide TimeSlider " + 5 / 80.0);
        Assert.Equal(HeadController.State.HYPERVENTILATION, HeadController.Instance.state);
        var light = Find<Light>("LightBulb");
        // During hyperventilation the bulb flickers, so ten 0.1 s samples see both on and off.
        // Pausing leaves it off.
        var seen = Enumerable.Range(0, 10).Select(i => { Run("wait 0.1"); return light.enabled; }).Distinct();
        Assert.Equal(2, seen.Count());
        Run("click PauseWaves", "wait 0.1");
        Assert.False(light.enabled);
    }

    [Fact]
    public void TheQuestionnaireShowsEachQuestionScoresItAndEnds()
    {
        string output = Run("load EEGWaves", "click SetQuestionMode", "wait 1");
        Assert.Contains("QuestionTitle: \"Does the following wave have any distorsion?\"", output);
        Assert.Contains("Option3: \"Eye movement artifact and AC distortion\"", output);
        Assert.Contains("QuestionCounter: \"1/18\"", output);
        // The channel the question is about is marked in blue, and other channels such as 5 are
        // not.
        Assert.True(PixelsOnChannel(18, Color.blue) > 100);
        Assert.Equal(0, PixelsOnChannel(5, Color.blue));

        Assert.Contains("CorrectAnswersText: \"1/18\"", Run("click Option3"));
        Assert.Contains("QuestionCounter: \"2/18\"", Run("click NextQuestion", "wait 1"));
        Assert.Contains("IncorrectAnswersText: \"1/18\"", Run("click Option0"));
        string next = Run("click NextQuestion", "wait 1");
        // The remaining 16 questions are answered correctly. Each page must start within 4.99 s of
        // the question's origin and show exactly its number of options.
        for (int q = 3; q <= 18; q++)
        {
            Assert.Contains("QuestionCounter: \"" + q + "/18\"", next);
            Assert.Equal(QuestionnaireUI.Instance.currentQuestion.timeOrigin, Waves.minTime, 4.99f);
            Assert.Equal(QuestionnaireUI.Instance.currentQuestion.options.Count, QuestionnaireUI.Instance.optionsUI.Count(o => o.activeInHierarchy));
            output = Run("click Option" + QuestionnaireUI.Instance.currentQuestion.correctOption);
            next = Run("click NextQuestion", "wait 1");
        }
        // 17 of 18 are correct because of the one wrong answer. After the last Next the game
        // returns to BeginningGame.
        Assert.Contains("CorrectAnswersText: \"17/18\"", output);
        Assert.Contains("scene BeginningGame", next);
    }

    [Fact]
    public void ZoomTextSizesIconsEyesAndTheLineTextureToggle()
    {
        Run("load EEGWaves", "scroll Chart 3");
        // Three scroll steps raise the chart scale from 1 to 1.3.
        Assert.Equal(1.3f, Find<Transform>("Chart").localScale.x, 3);
        Assert.Equal(2, Find<Transform>("IconPreview").childCount);
        Assert.Equal("question mode", Find<Transform>("IconPreview").GetChild(1).GetComponent<Image>().sprite.name);
        Quaternion eye = Find<Transform>("LeftEye").rotation;
        Run("wait 1");
        // The eyes keep turning, so after one second the rotation has changed.
        Assert.NotEqual(eye.eulerAngles, Find<Transform>("LeftEye").rotation.eulerAngles);

        Run("click SetQuestionMode");
        Find<Text>("Option2").fontSize = 12;
        Run("wait 1");
        // After one option's font size is changed, every option gets a maximum text size of 12.
        Assert.All(QuestionnaireUI.Instance.optionsUI, o => Assert.Equal(12, o.GetComponentInChildren<Text>().resizeTextMaxSize));

        Run("load EEGPlacement");
        var lineTexture = Find<LineTexture>("LineTexture");
        // This point toggles the line texture mode between Tile and Stretch, and the click at 225,
        // 520 sets the tile amount to 2.05.
        Run("mouse 100 560", "press 0", "release 0");
        Assert.Equal(LineTextureMode.Tile, lineTexture.textureMode);
        Run("mouse 225 520", "press 0", "release 0");
        Assert.Equal(2.05f, lineTexture.tileAmount, 3);
        Run("mouse 100 560", "press 0", "release 0");
        Assert.Equal(LineTextureMode.Stretch, lineTexture.textureMode);
    }

    [Fact]
    public void LineMarksFaceTheCamera()
    {
        Run("load EEGPlacement", "click LinesTab", "click activateLineOption");
        Click("mouse 350 300");
        Click("mouse 420 320");
        Run("key Return", "wait 0.1");
        var marks = Marks3d();
        Assert.NotEmpty(marks);
        Vector3 camera = Camera.main.transform.position;
        Assert.All(marks, m =>
        {
            // The vertical part of the camera-to-mark vector is dropped, so each mark's forward
            // axis must point almost exactly along the horizontal line away from the camera.
            Vector3 away = m.position - camera;
            away.y = 0;
            Assert.True(Vector3.Dot(m.rotation * new Vector3(0, 0, 1), away.normalized) > 0.9999f);
        });
    }
}
