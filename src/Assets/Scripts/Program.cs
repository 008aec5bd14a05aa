/*
 * Opens an EDF recording and reads its header: the number and duration of data records, the signal
 * count, and the first signal's samples per record, physical range and sample period.
 */
using EDF;

internal static class Program
{
    public static void LoadWaves(string file)
    {
        var edfFile = new EDFFile(file);
        int numberDataRecords = edfFile.Header.NumberOfDataRecords;
        int durationDataRecord = edfFile.Header.DurationOfDataRecordInSeconds;
        int numberOfSignalsDataRecord = edfFile.Header.NumberOfSignalsInDataRecord;
        int samples = edfFile.Header.Signals[0].NumberOfSamplesPerDataRecord;
        float min = edfFile.Header.Signals[0].PhysicalMinimum;
        float max = edfFile.Header.Signals[0].PhysicalMaximum;
        float period = edfFile.Header.Signals[0].SamplePeriodWithinDataRecord;
    }
}
