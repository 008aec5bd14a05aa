/*
 * Finds wave features in a sampled voltage signal and passes them to a fixed set of band
 * descriptors. FindWaves runs FindMinMax to get one extreme sample index for each run of same-sign
 * voltages. It passes each index, with its voltage and time, to every Wave through AddValue, and
 * asks each Wave for results only after all indices have been fed in. FindPeaks is a separate
 * detector that marks where the slope changes direction rather than where the sign changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Work in progress class to compute the wave analisys of a signal
/// </summary>
public class WaveClasiffier
{
    public List<Wave> waves;

    public WaveClasiffier() {
        // Every band in this list receives every extreme that FindWaves finds, in this order.
        waves = new List<Wave>();
        waves.Add( new Wave("alpha", 8.0f, 13.0f, 20.0f, 2_000, Color.red));
        waves.Add( new Wave("beta", 13.0f, 30.0f, 5.0f, 10, Color.green));
        waves.Add( new Wave("delta", 1.0f, 5.0f, 20.0f, 200, Color.cyan));
        waves.Add( new Wave("theta", 4.0f, 8.0f, 10.0f, 10, Color.yellow));
    }

    /// <summary>
    /// Getting the highest and smallest value of a wave, between positive and nagative slopes
    /// </summary>
    public List<int> FindMinMax(List<float> voltages, List<float> times) {
        List<int> result = new List<int>();
        const float FLOATMAX = float.MaxValue;
        const float FLOATMIN = float.MinValue;

        float highestVoltage = FLOATMIN;
        float smallestVoltage = FLOATMAX;
        float actualVoltage, lastVoltage;
        bool isPositiveSlope, wasPositiveSlope;

        int highestIndex=0, smallestIndex=0;
        if(voltages.Count > 1) {
            lastVoltage = voltages[0];
            wasPositiveSlope = (lastVoltage > 0.0f);
            highestVoltage = wasPositiveSlope ? lastVoltage : FLOATMIN;
            smallestVoltage = wasPositiveSlope ? FLOATMAX : lastVoltage;
            for(int i=1; i < voltages.Count; i++) {
                actualVoltage = voltages[i];
                isPositiveSlope = (actualVoltage > 0.0f);
                if(isPositiveSlope == wasPositiveSlope) {
                    if(isPositiveSlope) {
                        if(actualVoltage > highestVoltage) {
                            highestVoltage = actualVoltage;
                            highestIndex=i;
                        }
                    } else {
                        if(actualVoltage < smallestVoltage) {
                            smallestVoltage = actualVoltage;
                            smallestIndex = i;
                        }
                    }
                } else {
                    // A sign change closes the previous run, so that run's extreme is stored and
                    // tracking restarts at the current sample.
                    result.Add( wasPositiveSlope ? highestIndex : smallestIndex );
                    highestVoltage = isPositiveSlope ? actualVoltage : FLOATMIN;
                    smallestVoltage = isPositiveSlope ? FLOATMAX : actualVoltage;
                    highestIndex = smallestIndex = i;
                }
                lastVoltage = actualVoltage;
                wasPositiveSlope = isPositiveSlope;
            }
            // The last run is never closed by a sign change inside the loop, so its extreme is
            // added here.
            if( highestVoltage != FLOATMIN) {
                result.Add(highestIndex);
            } else if(smallestVoltage != FLOATMAX) {
                result.Add(smallestIndex);
            }
        }

        return result;
    }

    /// <summary>
    /// Returns each index i-1 where the step into it and the step out of it differ between rising
    /// and not rising; equal neighbours count as not rising. For 1, 2, 3, 2, 1, 2 it returns 2 and
    /// 4. It needs at least three samples.
    /// </summary>
    public List<int> FindPeaks(List<float> voltages, List<float> times)
    {
        List<int> result = new List<int>();
        float lastVoltage = 0.0f; // This value is used to remove warning. It should always be initialized
        if ( voltages.Count > 2 )
        {
            lastVoltage = voltages[0];
            var actualVoltage = voltages[1];
            var wasPositive = lastVoltage < actualVoltage;
            lastVoltage = actualVoltage;
            for (int i=2; i<voltages.Count; i++) {
                actualVoltage = voltages[i];
                bool isPositive = lastVoltage < actualVoltage;
                if(isPositive != wasPositive) {
                    result.Add( i-1 );
                }
                lastVoltage = actualVoltage;
                wasPositive = isPositive;
            }
        }
        return result;
    }

    public void FindWaves(List<float> voltages, List<float> times)
    {
        var minMaxIndices = FindMinMax( voltages, times );
        Debug.Log("Number of MaxMins: " + minMaxIndices.Count);
        foreach(var index in minMaxIndices)
        {
            // Indices come from the voltages list, so times must have at least as many entries as
            // voltages.
            Debug.Log("[Debug] time[" + index + "]" + times[index]);
            foreach(var w in this.waves)
            {
                w.AddValue(index, voltages[index], times[index]);
            }
        }

        // Once we add all waves then we compute the wave calculations
        foreach(var w in this.waves) 
        {
            w.GetWaveResults();
        }
    }

}
