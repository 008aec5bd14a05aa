/*
 * Checks the computing classes that the scenes use by calling them directly with small inputs and
 * known answers, not through scene input. The tests cover the fuzzy evaluation of one distance,
 * finding extremes and band waves in voltage series, reading text and EDF recordings by time, and
 * the scaling, colour and naming helpers. Only the last test loads a scene. Recordings come from
 * the streaming assets folder, and files the tests write go to fresh temporary paths, so the
 * shared assets stay unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FuzzyLogic.logic;
using UnityEngine;
using Xunit;

/// <summary>The library jobs: the classes the scenes compute with.</summary>
public class LibraryTests : SceneTest
{
    /// <summary>
    /// Builds a path under StreamingAssets/waveFiles/EDF+.
    /// </summary>
    public static string Recording(string name = "Recording.edf") =>
        Path.Combine(Application.streamingAssetsPath, "waveFiles", "EDF+", name);

    /// <summary>
    /// Runs one fuzzy evaluation on a single distance in centimetres with the named method, then
    /// reads the linguistic mark and the crisp value of the first output.
    /// </summary>
    public static (string mark, double value) Evaluate(double distanceInCm, string method = "Weighted average method")
    {
        var fuzzy = new EEG_Evaluation(new List<double> { distanceInCm });
        fuzzy.Execute(method);
        string output = EEGParametersFuzzyLogic.output1Name;
        return (fuzzy.getOutputFeedback(output), fuzzy.GetFuzzifiedOutput(output));
    }

    [Fact]
    public void FuzzyEvaluationByWeightedAverageAndCentroid()
    {
        // 0.2 cm should count as exact with the top value 10, and 5 cm should give 5.357 under
        // both methods. An unknown method name must throw exactly System.Exception, because
        // Assert.Throws rejects subclasses.
        Assert.Equal(("exact", 10), Evaluate(0.2));
        var (mark, value) = Evaluate(5);
        Assert.Equal("somewhat_more", mark);
        Assert.Equal(5.357, value, 3);
        Assert.Equal(5.357, Evaluate(5, "centroid method").value, 3);
        Assert.Throws<Exception>(() => Evaluate(5, "mean of maxima"));
    }

    [Fact]
    public void WaveAnalysisFindsExtremesAndWavesOfEachBand()
    {
        var voltages = new List<float> { 1, 3, 2, -1, -4, -2, 2, 5, 1 };
        var classifier = new WaveClasiffier();
        // In 1, 3, 2, -1, -4, -2, 2, 5, 1 the local extremes are 3 at index 1, -4 at index 4 and 5
        // at index 7, and FindPeaks should agree.
        Assert.Equal(new[] { 1, 4, 7 }, classifier.FindMinMax(voltages, null));
        Assert.Equal(new[] { 1, 4, 7 }, classifier.FindPeaks(voltages, null));
        // Here the end points count too: 3 at index 0 is above the 2 after it, and -6 at index 5
        // is last and lowest. -5 at index 4 is not an extreme because -6 follows it.
        Assert.Equal(new[] { 0, 2, 3, 5 }, classifier.FindMinMax(new List<float> { 3, 2, -1, 4, -5, -6 }, null));
        WaveEnum.FindInfoVoltages(voltages, out float max, out int index, out float average);
        // The expected average 21/9 is the mean of the absolute voltages (1+3+2+1+4+2+2+5+1 = 21),
        // not of the signed ones, which sum to 7.
        Assert.Equal((5f, 7, 21 / 9f), (max, index, average));

        // 5 Hz for two seconds: ten extremes a second, in the alpha band of this classifier, never in the beta one
        var times = Enumerable.Range(0, 200).Select(i => i / 100f).ToList();
        classifier.FindWaves(times.Select(t => (float)Math.Sin(2 * Math.PI * 5 * t + 0.3)).ToList(), times);
        Wave alpha = classifier.waves.First(w => w.name == "alpha");
        // The first alpha run should start at sample 0.
        Assert.Equal(0, alpha.originResults[0]);
        Assert.Empty(classifier.waves.First(w => w.name == "beta").originResults);
        // After simplifying, the whole alpha signal should collapse into one span, from sample 0
        // to the last alpha index.
        alpha.SimplifyResults();
        Assert.Equal(new[] { 0 }, alpha.originSimplified);
        Assert.Equal(alpha.indexes.Count - 1, alpha.destSimpliefied.Single());

        // Values at 0, 0.4, 0.8 and 2 s should yield exactly one result, and simplifying should
        // leave that result unchanged.
        var single = new Wave("three a second", 3, 3, 0, 100, Color.red);
        foreach (float time in new[] { 0, 0.4f, 0.8f, 2 }) single.AddValue(0, 1, time);
        single.GetWaveResults();
        single.SimplifyResults();
        Assert.Equal((single.originResults.Single(), single.endResults.Single()), (single.originSimplified.Single(), single.destSimpliefied.Single()));
    }

    [Fact]
    public void WaveFileReaderReadsTextRecordingsByTime()
    {
        // A unique prefix for files named prefix_0.txt and prefix_1.txt, one per chart, each
        // holding the ten values chart*100+i.
        string pattern = Path.Combine(Path.GetTempPath(), "wave" + Guid.NewGuid().ToString("N"));
        for (int chart = 0; chart < 2; chart++)
            File.WriteAllLines(pattern + "_" + chart + ".txt", Enumerable.Range(0, 10).Select(i => (chart * 100 + i).ToString()));

        var reader = new WaveFileReader(pattern, 2, 10, 1);
        int origin = reader.GetChunks(0.2f, 0.5f, out List<List<float>> chunks);

        // Times 0.2 s and 0.5 s select samples 2 to 5 inclusive, so the origin is 2 and chart 1
        // yields 102 to 105.
        Assert.Equal(2, origin);
        Assert.Equal(new float[] { 102, 103, 104, 105 }, chunks[1]);
        Assert.Equal(10, reader.times.Count);
        Assert.Equal(Enumerable.Range(0, 10).Select(i => (float)i), WaveFileReader.ReadRecord(pattern + "_0.txt"));

        File.WriteAllLines(pattern + "_0.txt", new[] { "1.5", "-0.25" });
        var culture = CultureInfo.CurrentCulture;
        // German culture writes decimals as 1,5, so this checks that ReadRecord and GetChunks read
        // dot decimals whatever the current culture is. The finally block restores the culture for
        // the other tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Assert.Equal(new[] { 1.5f, -0.25f }, WaveFileReader.ReadRecord(pattern + "_0.txt"));
            new WaveFileReader(pattern, 1, 2, 1).GetChunks(0, 0.5f, out chunks);
            Assert.Equal(new[] { 1.5f, -0.25f }, chunks[0]);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void EdfRecordingsAreReadByChannelAndTime()
    {
        var file = new EEGFileController(Recording());
        Assert.Equal(new[] { "Fp1", "Fp2", "F7" }, file.signalNames.Take(3));
        Assert.Equal("Hengitys", file.signalNames.Last());
        Assert.Equal(80, file.GetMaxNumberSeconds());

        file.GetVolagesAndTImes(22, out List<float> voltages, out List<float> times, 30, 31);
        // One second of channel 22 gives 129 values at 128 samples a second, because both ends, 30
        // s and 31 s, are included.
        Assert.Equal(129, voltages.Count);
        Assert.Equal(30, times[0]);
        Assert.Equal(31, times.Last());
        Assert.InRange(voltages.Max(Math.Abs), 140, 160);

        // the same recording in half-second records: 128 samples a second, for 5 s
        byte[] halves = File.ReadAllBytes(Recording("Recording4.edf"));
        // Bytes 244 to 251 of an EDF header hold the duration of one data record in seconds, as 8
        // ASCII characters. The edited copy therefore needs the reader to take its timing from
        // that field.
        System.Text.Encoding.ASCII.GetBytes("0.5     ").CopyTo(halves, 244);
        string halfPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".edf");
        File.WriteAllBytes(halfPath, halves);
        var half = new EEGFileController(halfPath);
        Assert.Equal(5, half.GetMaxNumberSeconds());
        half.GetVolagesAndTImes(0, out voltages, out times, 1, 2);
        Assert.Equal((129, 1f, 2f), (times.Count, times[0], times.Last()));

        Type program = typeof(SceneData).Assembly.GetType("Program");
        // LoadWaves is reached by reflection. Invoke wraps whatever the method throws in
        // TargetInvocationException, so the missing file shows up as the inner exception.
        var missing = Assert.Throws<System.Reflection.TargetInvocationException>(() => program.GetMethod("LoadWaves").Invoke(null, new object[] { Recording("none.edf") }));
        Assert.IsType<FileNotFoundException>(missing.InnerException);
    }

    [Fact]
    public void UtilitiesScaleConvertAndName()
    {
        Assert.Equal(0.5f, EEGUtilities.normalizate(0, 1, 0f), 5);
        // 5 taken from the range 0–10 into 100–200 gives 100 + 5/10 × 100 = 150.
        Assert.Equal(150f, EEGUtilities.normalizate(100, 200, 0, 10, 5), 5);
        Assert.All(EEGUtilities.GenerateRandom(20), v => Assert.InRange(v, -21.45f, 21.45f));
        // A # prefix with eight digits (its last pair 0x80 = 128 becomes alpha) and a 0x prefix
        // with six digits should both be accepted.
        Assert.True(ColorUtilities.hexToColor("#FF000080") == new Color(1, 0, 0, 128 / 255f));
        Assert.True(ColorUtilities.hexToColor("0x00FF00") == Color.green);
        Assert.Equal("y", enumerations.AxisUtility.ConvertToString(enumerations.Axis.y));

        Run("load EEGPlacement");
        // The screen centre at depth 4 should land on the world origin, within 1e-4, once the
        // placement scene is loaded.
        Vector3 world = EEGUtilities.ConvertPixelTo3dPoint(new Vector3(400, 300, 4));
        Assert.True(Vector3.Distance(Vector3.zero, world) < 1e-4f);
        GameObject sphere = EEGUtilities.CreateSphere(world, Color.red);
        // The helper's sphere should have its collider disabled and a material in the given
        // colour.
        Assert.False(sphere.GetComponent<Collider>().enabled);
        Assert.True(sphere.GetComponent<Renderer>().material.color == Color.red);
    }
}
