/*
 * Plays back an EEG recording as a chart. An EDF file is loaded through a cached
 * EEGFileController, and each channel's voltages for one five-second block are drawn onto a
 * 2048-pixel texture shown in a RawImage. Playback time moves the block forward. A grid texture is
 * built once; every block copies it, draws the traces and keeps a snapshot for RecoverTexture.
 * While drawing, windows are classified by frequency and special channels by voltage thresholds,
 * and the result sets the head state. Navigation, file loading and question paging reset the
 * window through ChangeWaves or LoadParameters.
 */
using SimpleFileBrowser;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WavesArtifact : MonoBehaviour
{
    public int ok;
    public int error;
    public delegate void OnSuccess(string path);
    public delegate void OnCancel();
    public Texture2D cloneTexture;
	public static int textureSize = 2048;

    /// <summary>
    /// Length in seconds of one displayed block; minTime and maxTime move in steps of this value.
    /// </summary>
    private const int refreshTime = 5;
    public int numberElectrodes;
    /// <summary>
    /// Last playable second; LoadParameters replaces it with the file's length.
    /// </summary>
    public int MAX_TIME = 414;
    private int verticalLines = 10;
    private int grossor = 1;


    private float maxHeight;
    private float maxWidth;
    private float heightChart;
    private float widthChart;
    private float widthDivision;
    private float lastHeightPoint;
    private float lastWidthPoint;
    private float heightOffset;
    private float widthOffset;
    private string[][] records;
    public static WavesArtifact instance;
    public static float CurrentTime;
    public GameObject timeLineGO;
    public TimeLine timeLine;
	private EEGFileController eEGFileController;


    public static string path;
    public static string defaultFile;
    public string currentFile = defaultFile;

    public Texture2D originalTexture;
    private int increment = 5;


    private int counter;

    public float minTime;
    public float maxTime = refreshTime;
    private bool EndShowWave = true;

    private bool stopGame;

    public bool recordModifications;
    /// <summary>
    /// One flag per texture pixel; renewCharts clears it for each new block.
    /// </summary>
    public bool[,] mem = new bool[textureSize,textureSize];
    public bool[,] memClone;
    private HashSet<int> modifiedPixelX;
    private HashSet<int> modifiedPixelY;
    public DrawFunctionalities drawF;
    private int DELTA = 0;
    private int THETA = 1;
    private int ALPHA = 2;
    private int BETA = 3;
    /// <summary>
    /// Per-block counts of windows classified as DELTA, THETA, ALPHA and BETA, indexed by the four
    /// constants above.
    /// </summary>
    private int[] wavesDTAB;
    private int kindWavesNumber = 4;
    /// <summary>
    /// Substrings that SpecialWave looks for in signal names, checked in this order.
    /// </summary>
    private string[] specialChannels = new string[] { "EOG", "EKG", "Hengitys", "EMG" };
    

	/// <summary>
	/// Keyed by file path, so reopening a file reuses its parsed controller.
	/// </summary>
	Dictionary<string,EEGFileController> cacheEDFFiles = new Dictionary<string, EEGFileController>();  
	private float eyeMovement;
    private float muscles;
    private float hyperventilation;

    public Texture2D generatedTexture;

    private int frameCounter;
    private float acumulatedTime;
    /// <summary>
    /// Microvolts per centimetre of chart height, used by UnitConverter.
    /// </summary>
    private float voltsInCm = 25f;


    public static WavesArtifact Instance
    {
        get { return instance; }
    }

	public EEGFileController EEGFileController { get { return eEGFileController;}}

 

	/// <summary>
	/// The order matters here. The paths must exist before BasicChartConfiguration loads the
	/// default file, and the first block is drawn before Start builds the electrode bar from the
	/// loaded signals.
	/// </summary>
	void Awake()
    {
        // An existing instance wins; this component is removed and instance is left unchanged.
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;
        path = Application.streamingAssetsPath;
       	defaultFile = path + "/waveFiles/EDF+/Recording.edf";
        
         timeLine = timeLineGO.GetComponent<TimeLine>();
        BasicChartConfiguration();
     
        ShowWaveBlock();
        cloneTexture.Apply();
    }

    void Start()
    {
        EEGElectrodesBar.Instance.CreateEEGelectrodeBar();
    }



    public void CleanCached()
    {
        if (drawF != null) drawF.CleanLocalCached();
    }
    /// <summary>
    /// Fills a new texture with the background colour, loads the default file to get the layout,
    /// then draws one centre line per channel and the time grid. Traces are never drawn on this
    /// texture; each block starts from a copy of it.
    /// </summary>
    private void BasicChartConfiguration()
    {
        Color background = ColorUtilities.hexToColor("#404040");
        originalTexture = new Texture2D(textureSize, textureSize);

        for (int y = 0; y < originalTexture.height; y++)
        {
            for (int x = 0; x < originalTexture.width; x++)
            {
                originalTexture.SetPixel(x, y, background);
            }
        }
        drawF = new DrawFunctionalities(originalTexture);

        // Must come after the texture is created, because LoadParameters measures originalTexture
        // to size the bands and margins.
        LoadParameters(WavesArtifact.defaultFile);

        Color middleLine = ColorUtilities.hexToColor("#808080");
        Debug.Log("Number Electrodes: " + numberElectrodes);
        for (int it = 0; it < numberElectrodes; it++)
        {
            DrawMiddleLineWave(it, middleLine);
        }

        middleLine = new Color(209 / 255f, 1, 209 / 255f, 0.4f);
        // Draws five major vertical lines, with four minor ones between each pair. On a 2048
        // texture the margin is 51.2 and a division is 389.12 pixels. Minor lines therefore fall
        // every 77.824 pixels, and the fifth major line lands at 1996.8, the right edge of the
        // plot.
        for (int it = 1; it <= 5; it++)
        { //it = 5 (last line, for counting sake)

            float before_pixel_time = GetVerticalLineWidthPixel(it-1);
            float time_pixel = GetVerticalLineWidthPixel(it);

            float offsetT = (time_pixel - before_pixel_time) / 5;

            float offset = 0;
            for (int next = 1; next < 5; next++)
            {
                offset = offsetT * next;
                drawF.DrawSmallLine((int)(before_pixel_time + offset), 0, (int)(before_pixel_time + offset), (int)lastHeightPoint, 1, middleLine);
            }

            drawF.DrawLine((int)GetVerticalLineWidthPixel(it), 0, (int)GetVerticalLineWidthPixel(it), (int)lastHeightPoint, 1, middleLine, true);
        }



        originalTexture.Apply();
    }

    private void DrawScale()
    {
        int y_100_microV = (int)UnitConverter(100);
        int middleHeight = (int)GetMiddleHeightPoint(1);

        drawF.DrawLine((int)GetVerticalLineWidthPixel(3), middleHeight, (int)GetVerticalLineWidthPixel(4), middleHeight, 5, Color.black, true);
        drawF.DrawLine((int)GetVerticalLineWidthPixel(3), middleHeight, (int)GetVerticalLineWidthPixel(3), middleHeight + y_100_microV, 3, Color.black, true);
    }

    public List<string> GetSignalNames()
    {
        return eEGFileController.signalNames;
    }

    public bool StopGame
    {
        get { return stopGame; }
    }
    /// <summary>
    /// StopGameController is told about the change before the flag itself flips.
    /// </summary>
    public void ChangeStopMode(bool value)
    {
        Debug.Log("Stoping game!");
        StopGameController.Instance.UpdateStopStart(value);

        stopGame = value;

    }
    // Update is called once per frame
    void Update()
    {
        // Playback advances only when it is not paused, not in question mode and not past
        // MAX_TIME.
        if (!stopGame && !SceneData.questionMode && CurrentTime <= MAX_TIME)
        {
            // ShowWaveBlock clears EndShowWave while it redraws and sets it again at the end; time
            // only advances while it is true.
            if (EndShowWave)
            {
                CurrentTime += Time.deltaTime;
                // Position within the block as a fraction: at CurrentTime 7.5 in the block 5..10,
                // the timeline moves to 0.5.
                timeLine.Move(((CurrentTime - minTime) / (maxTime - minTime)), 0.025f);
            }
            // Crossing the block end shifts the window by one refreshTime, for example from 5..10
            // to 10..15, and redraws.
            if (CurrentTime > maxTime && CurrentTime < MAX_TIME)
            {
                minTime = maxTime;
                maxTime += refreshTime;
                ShowWaveBlock();
                TimeSlider.Instance.UpdateSlide(minTime / MAX_TIME);
            }

        }
    }
    /// <summary>
    /// A slider value from 0 to 1 maps onto 0..MAX_TIME seconds.
    /// </summary>
    public void ChangeWave(float normalizedValue)
    {
        float newTime = MAX_TIME * normalizedValue;
        ChangeWaves(newTime);
    }
    /// <summary>
    /// Snaps newTime to the block that contains it, redraws from that block's start and moves the
    /// slider. Throws when the search returns a negative bound.
    /// </summary>
    public void ChangeWaves(float newTime)
    {
        int minValue, maxValue;
        FindClosestTimeInterval(newTime, out minValue, out maxValue);
        if (minValue >= 0 && maxValue >= 0)
        {
            minTime = minValue;
            maxTime = minTime + refreshTime;
            // Running coroutines are stopped before the redraw.
            StopAllCoroutines();

            ShowWaveBlock();
            CurrentTime = minTime;
            TimeSlider.Instance.UpdateSlide(minTime / MAX_TIME);
        }
        else
        {
            throw (new Exception("Error: It was not possible to change the time(Slider): "+ newTime + " minvalue: " + minValue + " maxValue: " + maxValue));
        }
        Debug.Log("Error: newTime = " + newTime + " minTime = " + minTime +
            " maxTime + " + maxTime);
    }
    /// <summary>
    /// Scans block starts 0, 5, 10 and onward up to MAX_TIME plus MAX_TIME modulo refreshTime. For
    /// MAX_TIME 414 that limit is 418. Value 12 gives 10..15. Value 416 fails at start 415 because
    /// 420 is not below 418, so the fallback branch returns 410..415.
    /// </summary>
    private void FindClosestTimeInterval(float value, out int minValue, out int maxValue)
    {
        minValue = maxValue = -1;
        for (int it = 0; it <= MAX_TIME + MAX_TIME % refreshTime; it += refreshTime)
        {
            if (value >= it && value < it + refreshTime && it + refreshTime < MAX_TIME + MAX_TIME % refreshTime)
            {
                maxValue = it + refreshTime;
                minValue = it;
                break;
            }
            else if (it + refreshTime > MAX_TIME + MAX_TIME % refreshTime)
            {
                minValue = it - refreshTime;
                maxValue = it;
                break;
            }
        }
    }
    /// <summary>
    /// Horizontal centre line across the plot width for one channel band.
    /// </summary>
    private void DrawMiddleLineWave(int eegChartIndex, Color c)
    {
        drawF.DrawLine((int)widthOffset, (int)GetMiddleHeightPoint(eegChartIndex), (int)lastWidthPoint, (int)GetMiddleHeightPoint(eegChartIndex), grossor, c, true);
    }

    /// <summary>
    /// Cancels coroutines and redraws the current block.
    /// </summary>
    public void OnClick()
    {
        StopAllCoroutines();
        ShowWaveBlock();
    }


    /// <summary>
    /// Replaces the shown texture with a fresh copy of the grid texture, clears every mem flag and
    /// points drawF at the copy, so each block is drawn on a clean chart.
    /// </summary>
    private void renewCharts()
    {

        Destroy(cloneTexture);
        cloneTexture = Instantiate(originalTexture);
        for (int it = 0; it < textureSize; it++)
        {
            for (int jt = 0; jt < textureSize; jt++)
            {
                if (mem[it, jt]) { mem[it, jt] = false; }
            }
        }
        drawF = new DrawFunctionalities(cloneTexture);
    }

    /// <summary>
    /// Joins consecutive points with line segments, taking y from pixelPoints and x from times;
    /// fewer than two points draws nothing.
    /// </summary>
    public void DrawPointOnChart(List<float> pixelPoints, List<float> times, int index, Color color, bool cached = true)
    {
        for (int it = 0; it < pixelPoints.Count - 1; it++)
        {
            drawF.DrawLine((int)times[it], (int)pixelPoints[it], (int)times[it+1], (int)pixelPoints[it+1], grossor, color, cached);
        }
    }

    /// <summary>
    /// A band's upper edge is the lower edge of the next band.
    /// </summary>
    public float GetMaxHeightPoint(int index)
    {
        return GetMinHeightPoint(index + 1);
    }

    /// <summary>
    /// Bands are stacked from the bottom. With 2048 pixels and 20 channels, heightChart is 97.28,
    /// so band 0 spans 51.2 to 148.48 and its middle is 99.84.
    /// </summary>
    public float GetMinHeightPoint(int index)
    {
        return heightOffset + (heightChart * index);
    }

    public float GetMiddleHeightPoint(int index)
    {
        return GetMinHeightPoint(index) + (heightChart / 2);
    }

    /// <summary>
    /// x of a major grid line; index 0 is the left margin and index 5 the right edge.
    /// </summary>
    public float GetVerticalLineWidthPixel(int index)
    {
        return widthOffset + (widthDivision * index);
    }

    /// <summary>
    /// Starts empty sets of modified coordinates and turns recording on.
    /// </summary>
    public void ActivateRecordingModifications()
    {
        modifiedPixelX = new HashSet<int>();
        modifiedPixelY = new HashSet<int>();
        recordModifications = true;
    }

    public void CreateNewMem()
    {
        mem = new bool[WavesArtifact.textureSize, WavesArtifact.textureSize];
    }

    /// <summary>
    /// True when both coordinates lie in 0..textureSize-1.
    /// </summary>
    public bool InsideBoundaries(int x, int y)
    {
        return !(x < 0 || x >= WavesArtifact.textureSize ||
          y < 0 || y >= WavesArtifact.textureSize);
    }

    /// <summary>
    /// LoadParameters resets the window to 0..refreshTime, so a new file starts at its beginning.
    /// </summary>
    public void LoadNewFile(string file)
    {
        LoadParameters(file);
        EEGElectrodesBar.Instance.CreateEEGelectrodeBar();
        ShowWaveBlock();
        TimeSlider.Instance.UpdateSlide(minTime / MAX_TIME);
    } 

    /// <summary>
    /// Like LoadNewFile, but then jumps to the block containing timeOrigin.
    /// </summary>
    public void LoadNewFileQuestionnaire(string file, float timeOrigin)
    {
        LoadParameters(file);
        EEGElectrodesBar.Instance.CreateEEGelectrodeBar();
        ChangeWaves(timeOrigin);
    }
    /// <summary>
    /// Redraws the current block in this order: clean chart, traces for minTime..maxTime, upload
    /// with Apply, then assignment to the RawImage.
    /// </summary>
    private void ShowWaveBlock()
    {
        EndShowWave = false;
        renewCharts();

        LoadWavesBlock(minTime, maxTime);

        cloneTexture.Apply();
        GetComponent<RawImage>().texture = cloneTexture;
        EndShowWave = true;
    }

    private void LoadWavesBlock(float minTime, float maxTime)
    {
        // Counts restart for each block, so the dominant kind reflects only the block on screen.
        wavesDTAB = new int[kindWavesNumber];
        Color c;
        bool[] specialResults = new bool[4];
        for (int it = 0; it < numberElectrodes; it++)
        {
            // The band order is reversed, so channel 0 gets the band with the largest y. Unity
            // texture y grows upward, which puts channel 0 at the top.
            float MiddleHeight = GetMiddleHeightPoint(numberElectrodes - 1 - it);

            List<float> chartValues, times;
            eEGFileController.GetVolagesAndTImes(it, out chartValues, out times, minTime, maxTime);

            // Five windows per channel, each classified and coloured on its own.
            List<Window> windows = CreateWindows(it,chartValues, times, 5);
            float max = float.MinValue;
            float avgAmplitude = 0;
            foreach (Window window in windows)
            {
                List<float> waveChartsValues = new List<float>();
                List<float> timeChartsValues = new List<float>();

                for (int jt = 0; jt < window.numberSamples; jt++)
                {
                    float value = (float)window.voltages[jt];
                    avgAmplitude += Math.Abs(value);
                    if (Math.Abs(value) > max) max = Math.Abs(value);
                    float time = (float)window.times[jt];

                    // A sample later than maxTime ends this window's trace early.
                    if (time > maxTime) break;

                    int height_Value = (int)UnitConverter(value);
                    waveChartsValues.Add(MiddleHeight + height_Value);
                    // Maps the sample time from minTime..maxTime onto the pixel range
                    // widthOffset..lastWidthPoint.
                    timeChartsValues.Add(EEGUtilities.normalizate(widthOffset, lastWidthPoint, minTime, maxTime, time));
                }
                avgAmplitude = avgAmplitude / window.numberSamples;

                // Frequency colouring happens only in AI wave mode outside question mode;
                // otherwise traces are yellow. Special channels are drawn cyan and are not
                // counted.
                if (!SceneData.AIwaveMode || SceneData.questionMode)
                {
                    c = Color.yellow;
                }
                else
                {
                    string currentWave = SpecialWave(it);
                    if(currentWave.Length > 0)
                    {
                        c = Color.cyan;
                    }
                    else
                    {
                        int kindWave = -1;
                        window.CalculateFrequencyFast();
                        double freq = window.frequence;
                        // The ranges share their endpoints and the first match wins, so exactly 4
                        // Hz is DELTA, 7 Hz THETA and 13 Hz ALPHA. Anything outside 0.5..300 is
                        // black and not counted.
                        if (freq >= 0.5 && freq <= 4)
                        {
                            c = Color.green;
                            kindWave = DELTA;
                        }
                        else if (freq >= 4 && freq <= 7)
                        {
                            c = Color.yellow;
                            kindWave = THETA;
                        }
                        else if (freq >= 7 && freq <= 13)
                        {
                            c = Color.red;
                            kindWave = ALPHA;
                        }
                        else if (freq >= 13 && freq <= 300)
                        {
                            c = Color.blue;
                            kindWave = BETA;
                        }
                        else
                        {
                            c = Color.black;
                        }
                        if (kindWave >= 0) wavesDTAB[kindWave] += 1;
                    }
                    
                }

                DrawPointOnChart(waveChartsValues, timeChartsValues, it, c, true);
            }
            // Each special channel is also checked over the whole block against fixed thresholds
            // on its maximum and average voltage; a true entry marks that kind as detected.
            string specialChannel = SpecialWave(it);
            if(specialChannel.Length > 0)
            {
                WaveEnum.FindInfoVoltages(chartValues, out float maxVoltage, out int maxVoltageIndex, out float averageVoltage);

                switch (specialChannel)
                {
                    case "EOG":
                        if (maxVoltage > 50 && averageVoltage > 20) specialResults[WaveEnum.EOG] = true;
                        break;
                    case "EKG":
                        if (maxVoltage > 10) specialResults[WaveEnum.EKG] = true;
                        break;
                    case "EMG":
                        if (maxVoltage > 50) specialResults[WaveEnum.EMG] = true;
                        break;
                    case "Hengitys":
                        if (maxVoltage > 20 && averageVoltage > 10) specialResults[WaveEnum.Hengitys] = true;
                        break;
                }
            }
        }

        // IndexOf returns the first maximum, so ties go to the lower kind. When every count is
        // zero, as outside AI mode, the index is DELTA and the special results decide the head
        // state.
        int maxWave = wavesDTAB.Max();
        int index = wavesDTAB.ToList().IndexOf(maxWave);
        if(index == THETA)
        {
            HeadController.Instance.ChangeStateAccordingToKindWave(index);
        }
        else
        {
            HeadController.Instance.ChangeStateAccordingToSpecialWave(specialResults);
        }
        // Keeps a copy of the finished drawing for RecoverTexture, destroying the previous copy
        // first.
        Destroy(generatedTexture);
        generatedTexture = Instantiate(cloneTexture);
    }

    /// <summary>
    /// Returns the first specialChannels entry contained in the channel's signal name, so a name
    /// containing both EOG and EMG reports EOG. Returns an empty string when names are missing, the
    /// index is out of range or nothing matches.
    /// </summary>
    private string SpecialWave(int eegChartIndex)
    {
        List<string> names = GetSignalNames();
        if (names != null && eegChartIndex < names.Count)
        {
            string name = GetSignalNames()[eegChartIndex];
            foreach (string str in specialChannels)
            {
                if (name.Contains(str))
                    return str;
            }
        }
        return string.Empty;
    }


	/// <summary>
	/// Pixel x for a time inside the current block, truncated to an integer.
	/// </summary>
	public int GetPositionTime(float time)
	{ 
		return (int)EEGUtilities.normalizate(widthOffset, lastWidthPoint, minTime, maxTime, time);
	}

	/// <summary>
	/// Pixel y for a voltage on a channel, using the same reversed band order as LoadWavesBlock.
	/// </summary>
	public int GetPositionVoltage(float voltage, int channel) {
		float MidHeight = GetMiddleHeightPoint(numberElectrodes - 1 - channel);
		return (int)(UnitConverter(voltage) + MidHeight);
	}

    /// <summary>
    /// Splits the samples into numberWindows consecutive windows, and the last window takes the
    /// remainder. With 23 samples and 5 windows, four windows get 4 samples and the last gets 7.
    /// With fewer samples than windows, all but the last are empty and the while loop skips them.
    /// chartValues and times must be the same length.
    /// </summary>
    public List<Window> CreateWindows(int index, List<float> chartValues, List<float> times, int numberWindows)
	{
		List<Window> windows = new List<Window>();
		int sizeOfWindows = chartValues.Count / numberWindows;
		
		int chunkSize = sizeOfWindows * numberWindows;
		int reminderValues = chartValues.Count - chunkSize;

		for (int i = 0; i < numberWindows - 1; i++)
		{
			windows.Add(new Window(sizeOfWindows));
		}
		windows.Add(new Window(sizeOfWindows + reminderValues));

		int samplesCounter = 0;
		int windowsCounter = 0;

		Window currentWindow;
		for (int it = 0; it < chartValues.Count; it++)
		{
			while (windows[windowsCounter].numberSamples == 0) windowsCounter++;
			currentWindow = windows[windowsCounter];
			
			double voltage = Convert.ToDouble(chartValues[it]);
			double time = Convert.ToDouble(times[it]);

			currentWindow.voltages[samplesCounter] = voltage;
			currentWindow.times[samplesCounter] = time;
			// When a window is full the counter is set to -1 and then incremented, so the next
			// window starts at 0.
			if (samplesCounter == (currentWindow.numberSamples - 1))
			{
				samplesCounter = -1;
				currentWindow.frequence = 0;
				windowsCounter++;
			}
			samplesCounter++;			
		}
		
		return windows;
	}
    /// <summary>
    /// Limits the browser to .edf files and opens it from a coroutine.
    /// </summary>
    public void OpenWave()
    {
        FileBrowser.SetFilters(true, new FileBrowser.Filter("EEG", ".edf"));
        FileBrowser.SetDefaultFilter(".edf");
        FileBrowser.AddQuickLink("Users", "C:\\Users", null);

        StartCoroutine(ShowLoadDialogCoroutine());
    }

    /// <summary>
    /// Pauses playback while the dialog is open by setting stopGame directly, which skips
    /// ChangeStopMode and its StopGameController update. The chosen file is loaded only on success.
    /// </summary>
    IEnumerator ShowLoadDialogCoroutine()
    {
        WavesArtifact.Instance.stopGame = true;
        yield return FileBrowser.WaitForLoadDialog(false, null, "Load File", "Load");
        Debug.Log(FileBrowser.Success + " " + FileBrowser.Result);
        if (FileBrowser.Success)
        {
            LoadNewFile(FileBrowser.Result);
        }
        WavesArtifact.Instance.stopGame = false;
    }

    /// <summary>
    /// Picks or creates the controller for the file, then derives the layout from originalTexture:
    /// the plot uses 95% of each side with a 2.5% margin on every edge. Time resets to the first
    /// block.
    /// </summary>
    public void LoadParameters(string file)
    {
        //stop signals
        StopAllCoroutines();

        //Caching the previous Edfs
        if (cacheEDFFiles.ContainsKey(file)){
			eEGFileController = cacheEDFFiles[file];
		}else{
			eEGFileController = new EEGFileController(file);
			cacheEDFFiles[file] = eEGFileController ;
		} 


        currentFile = file;
        numberElectrodes = eEGFileController.numberSignals;

        maxHeight = originalTexture.height * 0.95f;
        widthChart = maxWidth = originalTexture.width * 0.95f;
        verticalLines = 5;

        // Each channel gets an equal slice of the plot height.
        heightChart = maxHeight / numberElectrodes;
        heightOffset = originalTexture.height * 0.025f;
        widthOffset = originalTexture.width * 0.025f;
        lastWidthPoint = originalTexture.width - widthOffset;
        lastHeightPoint = originalTexture.height - heightOffset;
        widthDivision = (originalTexture.width * 0.95f) / verticalLines;
        CurrentTime = 0;
        minTime = 0;
        maxTime = refreshTime;

        MAX_TIME = eEGFileController.GetMaxNumberSeconds();
    }

    /// <summary>
    /// Restores the drawing saved at the end of the last LoadWavesBlock, discarding anything drawn
    /// since, and points drawF at it. The RawImage keeps the texture it was last given.
    /// </summary>
    public void RecoverTexture()
    {
        cloneTexture = Instantiate(generatedTexture);
        drawF = new DrawFunctionalities(cloneTexture);
    }

    /// <summary>
    /// Pixel height of a voltage: divide by voltsInCm for centimetres, by 2.54 for inches, then
    /// multiply by Screen.dpi. 100 at 96 dpi gives 4 cm, about 1.575 inches, about 151 pixels. The
    /// sign is kept, so negative voltages fall below the centre line.
    /// </summary>
    public float UnitConverter(float voltageValue)
    {
        float cm_voltage = voltageValue / voltsInCm;  // amplitude / voltage of each cm
        float inch_cm = cm_voltage / 2.54f; //inch/cm
        float dots_inch = inch_cm * Screen.dpi; // pixels per inch: screen.dpi
        return (dots_inch);
    }

    /// <summary>
    /// After every 3 accumulated seconds, fills the whole clone texture with blue or red in turn
    /// and uploads it.
    /// </summary>
    public void TestEfficiency()
    {
        acumulatedTime += Time.deltaTime;
        if (acumulatedTime >= 3) {
            Color color = frameCounter % 2 == 0 ? Color.blue : Color.red;
            for (int y = 0; y < originalTexture.height; y++)
            {
                for (int x = 0; x < originalTexture.width; x++)
                {
                    cloneTexture.SetPixel(x, y, color);
                }
            }
            cloneTexture.Apply();
            acumulatedTime = 0;
            frameCounter++;
        }
    }

    /// <summary>
    /// Draws extra traces for the given channels over minTime..maxTime, one window each, without
    /// caching. x positions are normalised against the fields this.minTime and this.maxTime, so
    /// they line up with the block on screen rather than with the parameters.
    /// </summary>
    public void LoadBasicWaves(float minTime, float maxTime, List<int> channels, Color c)
    {
        foreach (int it in channels)
        {
            List<float> chartValues, times;
            float MiddleHeight = GetMiddleHeightPoint(numberElectrodes - 1 - it);
            eEGFileController.GetVolagesAndTImes(it, out chartValues, out times, minTime, maxTime);
            List<Window> windows = CreateWindows(it, chartValues, times, 1);
            Debug.Log("LoadBasicWaves "+ minTime+" to "+maxTime+ " _ "+ chartValues.Count+ " "+ windows[0].numberSamples);
            foreach (Window window in windows)
            {
                List<float> waveChartsValues = new List<float>();
                List<float> timeChartsValues = new List<float>();
                for (int jt = 0; jt < window.numberSamples; jt++)
                {
                    float value = (float)window.voltages[jt];
                    float time = (float)window.times[jt];
                    if (time > maxTime) break;
                    int height_Value = (int)UnitConverter(value);
                    waveChartsValues.Add(MiddleHeight + height_Value);
                    timeChartsValues.Add(EEGUtilities.normalizate(widthOffset, lastWidthPoint, this.minTime, this.maxTime, time));
                }
                DrawPointOnChart(waveChartsValues, timeChartsValues, it, c, false);
            }
        }
    }

    /// <summary>
    /// Steps back one block; at the first block it only rewinds CurrentTime to 0.
    /// </summary>
    public void PreviousWaves()
    {
        if (minTime - refreshTime >= 0)
        {
            ChangeWaves(minTime - refreshTime);
        }
        else
        {
            CurrentTime = 0;
        }
        ManageChangePage();
    }

    /// <summary>
    /// In question mode, shows the question panel when the current question's timeOrigin lies in
    /// minTime..maxTime (end excluded) and hides it otherwise. The reload button stays visible
    /// either way.
    /// </summary>
    private void ManageChangePage() {
        if (SceneData.questionMode)
        {
            GenericQuestion currentQuestion = QuestionnaireUI.Instance.currentQuestion;
            Debug.Log("aqui: " + (currentQuestion != null && currentQuestion.timeOrigin >= minTime && currentQuestion.timeOrigin < maxTime));
            if (currentQuestion != null && currentQuestion.timeOrigin >= minTime && currentQuestion.timeOrigin < maxTime)
            {
                QuestionnaireUI.Instance.questionUI.SetActive(true);
                QuestionnaireUI.askedQuestion_ = false;
                QuestionnaireUI.Instance.reloadQuestionButton.SetActive(true);
            }
            else
            {
                QuestionnaireUI.Instance.questionUI.SetActive(false);
                QuestionnaireUI.Instance.reloadQuestionButton.SetActive(true);
                QuestionnaireUI.Instance.questionAnimator.SetBool("askedQuestion", false);
            }
        }
    }
    /// <summary>
    /// The limit for the next block start is MAX_TIME rounded down to a multiple of refreshTime,
    /// plus one block; for MAX_TIME 414 that is 415. Past that limit, or once CurrentTime reaches
    /// MAX_TIME, CurrentTime only jumps to the block end.
    /// </summary>
    public void NextWaves()
    {
        if(minTime + refreshTime <= (MAX_TIME / refreshTime)*refreshTime + refreshTime)
        {
            if (CurrentTime < MAX_TIME)
            {
                ChangeWaves(minTime + refreshTime);
            }
            else
            {
                CurrentTime = maxTime;
            }
        }
        else
        {
            
            CurrentTime = maxTime;
        }
        ManageChangePage();
    }

    public void PauseWaves()
    {
        ChangeStopMode(!StopGame);
        Debug.Log("Parando juego");
    }

    /// <summary>
    /// Restarts the chart at the first block.
    /// </summary>
    public void LoadQuestionnaire()
    {
        ChangeWaves(0);
    }

}
