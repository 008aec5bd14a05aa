/*
 * Loads a recording stored as one text file per chart, with one sample per line, and returns
 * time-bounded slices of it as floats. The constructor sets the sizes, builds the sample
 * timestamps and the seconds per sample, then reads every chart file into memory. GetChunks maps
 * start and end times to sample indices through GetTimeIndex and parses only the lines in that
 * range.
 */
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class WaveFileReader
{
    public int chartsNumber = 24;
    public int seconds = 414;
    public int samplesNumber = 103500;
    public float secondsInSample;
    // TO try loading a record file from local assets file
    public static string record6 = @"Assets\resources\waveFiles\recording6\Recording6";
    public string filePathPattern;
    /// <summary>
    /// One array of raw text lines per chart, indexed by chart number; lines are parsed to float
    /// only when a chunk is requested.
    /// </summary>
    public string[][] records;

    public List<float> times;

    public WaveFileReader(string filePathPattern, int chartsNumber, int samplesNumber, int seconds)
    {
        this.filePathPattern = filePathPattern;
        this.chartsNumber = chartsNumber;
        this.samplesNumber = samplesNumber;
        this.seconds = seconds;
        records = new string[chartsNumber][]; 
        // GetTime reads seconds and samplesNumber, so those assignments must come before this
        // call.
        times  = GetTime();
        secondsInSample = (float)seconds/samplesNumber;
        ReadFile();
    }

    public void ReadFile()
    {
        string filePath;
        for (int i = records.Length-1; i > -1; --i)
        {
            // Chart i is read from the pattern followed by "_i.txt", so the files are numbered 0
            // to chartsNumber-1.
            filePath = filePathPattern + "_" + i + ".txt";
            records[i] = System.IO.File.ReadAllLines(filePath);
            Debug.Log("Records[" + i + "].count = " + records[i].Length);
        }
    }

    /// <summary>
    /// Gets a smaller chunk of the record file. Returns the charts for an interval
    /// </summary>
    /// <param name="originTime"> Zero at file start</param>
    /// <param name="endTime"></param>
    public int GetChunks( float originTime, float endTime, out List<List<float>> chunks)
    {
        int originIndex = GetTimeIndex(originTime);
        int endIndex = GetTimeIndex(endTime);
        chunks = new List<List<float>>();

        for (int chartIndex=0; chartIndex < chartsNumber; chartIndex++)
        {
            List<float> chart = new List<float>();
            // The end index is inclusive and is capped at each chart's own line count, so charts
            // of different lengths can give lists of different sizes.
            for( int index=originIndex; index <= endIndex && index < records[chartIndex].Length; index++)
            {
                if (records == null)
                    throw new System.Exception("Records is null.");
                if (records[chartIndex]== null)
                    throw new System.Exception("Records[i] is null.");
                
                float value = float.Parse(records[chartIndex][index], CultureInfo.InvariantCulture); 
                chart.Add( value );
            }
            chunks.Add( chart );
        }
        return originIndex;
    }

    public int GetTimeIndex(float time)
    {
        if ( time > seconds)
            throw new System.Exception("Exception: time > seconds");

        // Truncates toward zero: with 414 seconds over 103500 samples each sample spans 0.004 s,
        // so 1.0 s maps to index 250.
        return (int)(time/secondsInSample);
    }

    public List<float> GetTime()
    {
        List<float> times = new List<float>();
        float sampleRatio = (float)seconds/samplesNumber;
        for (int sampleIndex=0; sampleIndex < samplesNumber; sampleIndex++)
        {
            // Timestamps start at 0 and step by seconds/samplesNumber, so the last one is one step
            // below seconds.
            times.Add( sampleIndex*sampleRatio );
        }
        return times;
    }

 
    public static List<float> ReadRecord(string recordFileName)
    {
        List<float> charts = new List<float>();
        string line;
        using StreamReader reader = new StreamReader(recordFileName);
        while (( line=reader.ReadLine() ) != null) {
            System.Console.WriteLine(line);  
            charts.Add( float.Parse(line, CultureInfo.InvariantCulture) );
        }
        reader.Close();
        return charts;
    }
}
