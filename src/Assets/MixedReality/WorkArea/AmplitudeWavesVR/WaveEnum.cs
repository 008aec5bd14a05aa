/*
 * Holds integer codes for two groups that reuse the values 0 to 3, and a helper that scans a
 * voltage list once for its largest absolute value, that value's index and the mean absolute
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public static class WaveEnum
{
    public const int DELTA = 0;
    public const int THETA = 1;
    public const int ALPHA = 2;
    public const int BETA = 3;


    public const int EOG = 0;
    public const int EKG = 1;
    public const int EMG = 2;
    public const int Hengitys = 3;

    //maxVoltage 秒内の最大ボルテージ
    // maxVoltageIndex Voltages内の最大ボルテージのインデックス
    // average 秒内の平均ボルテージ
    public static void FindInfoVoltages(List<float> voltages, out float maxVoltage, out int maxVoltageIndex, out float average)
    {

        float sumVoltages = 0.0f;
        maxVoltage = float.MinValue;
        // On an empty list the outputs stay at float.MinValue, -1 and 0.
        maxVoltageIndex = -1;
        average = 0;

        float now;
        for (int i = 0; i < voltages.Count; i++)
        {

            // Magnitudes are compared, so -3 beats 2; a tie keeps the first index because the test
            // is strict.
            now = Mathf.Abs(voltages[i]);

            sumVoltages += now;

            if (now > maxVoltage)
            {
                maxVoltage = now;
                maxVoltageIndex = i;
            }

        }

        if (voltages.Count > 0)
        {
            average = sumVoltages / voltages.Count;
        }

    }

}
