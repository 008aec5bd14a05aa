/*
 * Collects samples of one channel for a named frequency and amplitude band, then finds the
 * stretches where the number of samples within one second lies between minFrequency and
 * maxFrequency. AddValue fills three parallel lists and tracks the voltage range. GetWaveResults
 * must run before SimplifyResults, which merges its overlapping index ranges into longer spans.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wave
{

    public string name;
    public float minFrequency;
    public float maxFrequency;
    public float minAmplitude;
    public float maxAmplitude;
    public Color color;

    public List<int> indexes = new List<int>(); //electrode index
    public List<float> voltages = new List<float>();
    public List<float> times = new List<float>();

    /// <summary>
    /// These start at the opposite extremes so the first AddValue sets both bounds.
    /// </summary>
    public float maxVoltage = float.MinValue;
    public float minVoltage = float.MaxValue;

    public List<int> originResults;
    public List<int> endResults;

    public List<int> originSimplified;
    public List<int> destSimpliefied;


    public Wave(string name, float minFrequency, float maxFrequency, float minAmplitude, float maxAmplitude, Color c)
    {
        this.name = name;
        this.minFrequency = minFrequency;
        this.maxFrequency = maxFrequency;
        this.minAmplitude = minAmplitude;
        this.maxAmplitude = maxAmplitude;
        this.color = c;
    }

    public void AddValue(int index, float voltage, float time)
    {
        indexes.Add(index);
        voltages.Add(voltage);
        times.Add(time);
        if (voltage > maxVoltage) maxVoltage = voltage;
        if (voltage < minVoltage) minVoltage = voltage;
    }

    /// <summary>
    /// For each start index i, counts the samples in the following second (times[j] - times[i] &lt;
    /// 1). With times 0, 0.3, 0.6, 0.9, 1.2 and a range of 3 to 4: i=0 counts 4 and records 0..3,
    /// i=1 counts 4 and records 1..4, i=2 counts 3 and records 2..4, and later starts count too
    /// few. Origins come out in ascending order.
    /// </summary>
    public void GetWaveResults()
    {
        originResults = new List<int>();
        endResults = new List<int>();
        float time = 0;
        int accum_numberPoints = 0;
        for (int i = 0; i < times.Count; i++)
        {
            time = times[i]; //setting origin time

            accum_numberPoints = 0;
            for (int j = i; (j < times.Count) && (times[j] - time < 1); j++) // accumulating time-frequency. (reaching 1 second)
            {
                accum_numberPoints++;
            }
            if (accum_numberPoints >= minFrequency && accum_numberPoints <= maxFrequency)
            {
                originResults.Add(i);
                endResults.Add(i + accum_numberPoints - 1);
            }
        }
    }


    /// <summary>
    /// Walks the ascending results and joins each following range whose origin lies strictly before
    /// the current end, taking over that range's end. The example above merges 0..3, 1..4 and 2..4
    /// into one span 0..4. A range that starts exactly at the current end opens a new span.
    /// </summary>
    public void SimplifyResults()
    {
        originSimplified = new List<int>();
        destSimpliefied = new List<int>();

        // With no results both simplified lists stay empty; originResults must already have been
        // built by GetWaveResults.
        if (originResults.Count > 0)
        {
            int pivotOrigin;
            int pivotEnd;

            int currentOrigin;
            int currentEnd;

            int newOrigin;

            bool continueSeries = true;

            for (int itPivot = 0; itPivot < originResults.Count; )
            {
                pivotOrigin = originResults[itPivot];
                pivotEnd = endResults[itPivot];

                newOrigin = pivotOrigin;

                itPivot = itPivot + 1;
                continueSeries = true;

                while (itPivot < originResults.Count && continueSeries)
                {
                    currentOrigin = originResults[itPivot];
                    currentEnd = endResults[itPivot];

                    if (currentOrigin < pivotEnd)
                    {
                        pivotEnd = currentEnd;
                        itPivot = itPivot + 1;
                    }
                    else
                    {
                        continueSeries = false;
                    }
                }

                originSimplified.Add(newOrigin);
                destSimpliefied.Add(pivotEnd);
            }
        }
    }

    public void PrintContent()
    {
        Debug.Log("Indexex.length: " + indexes.Count + " voltages: " + voltages.Count + " times: " + times.Count);
        for (int it = 0; it < indexes.Count; it++)
        {
            Debug.Log(it + " index: " + indexes[it] + " voltage: " + voltages[it] + " time: " + times[it]);
        }
    }

    public void PrintResults()
    {
        Debug.Log(" originResults.length: " + originResults.Count + "endResults.length: " + endResults.Count);
        for (int it = 0; it < originResults.Count; it++)
        {
            Debug.Log("     Results: " + originResults[it]);
        }
    }

    public void printResult(int index)
    {
    }

}
