/*
 * Reads a whole EDF recording when constructed and then answers queries on it: the signal labels
 * are copied into signalNames, GetMaxNumberSeconds gives the recording's length, and
 * GetVolagesAndTImes cuts one channel's samples to a time window.
 */
using System.Collections.Generic;
using EDF;

/**
 * Gives the channels of an EEG recording (an EDF file) by index and time.
 */
public class EEGFileController
{
    public List<string> signalNames = new List<string>();
    public int numberSignals;

    private EDFFile edfFile;

    public EEGFileController(string file)
    {
        edfFile = new EDFFile(file);
        foreach (EDFSignal signal in edfFile.Header.Signals)
        {
            signalNames.Add(signal.Label);
        }
        numberSignals = signalNames.Count;
    }

    public int GetMaxNumberSeconds()
    {
        // The number of records times the record duration, truncated: 10 records of 0.5 s give 5,
        // and 7 records of 0.5 s give 3.
        return (int)(edfFile.Header.NumberOfDataRecords * edfFile.Header.DurationOfDataRecord);
    }

    /**
     * The samples of the channel whose time (in seconds) lies in [minTime, maxTime], with their times.
     */
    public void GetVolagesAndTImes(int channel, out List<float> voltages, out List<float> times, float minTime, float maxTime)
    {
        voltages = new List<float>();
        times = new List<float>();
        EDFSignal signal = edfFile.Header.Signals[channel];
        float duration = edfFile.Header.DurationOfDataRecord;
        // Reading starts at the record that holds minTime: with 1 s records and minTime 2.5 that
        // is record 2, whose samples before 2.5 are filtered out below. The loop stops at the
        // first record that starts after maxTime.
        int first = System.Math.Max(0, (int)(minTime / duration));
        for (int r = first; r < edfFile.DataRecords.Count && r * duration <= maxTime; r++)
        {
            List<float> samples = edfFile.DataRecords[r][signal.Label];
            for (int i = 0; i < samples.Count; i++)
            {
                float time = r * duration + i * signal.SamplePeriodWithinDataRecord;
                if (time >= minTime && time <= maxTime)
                {
                    voltages.Add(samples[i]);
                    times.Add(time);
                }
            }
        }
    }
}
