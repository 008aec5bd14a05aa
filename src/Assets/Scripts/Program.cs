using EDF;

internal static class Program
{
    public static void LoadWaves(string file)
    {
        var header = new EDFFile(file);
        int numberDataRecords = header.Header.NumberOfDataRecords;
        int durationDataRecord = header.Header.DurationOfDataRecordInSeconds;
        int numberOfSignalsDataRecord = header.Header.NumberOfSignalsInDataRecord;
        int samples = header.Header.Signals[0].NumberOfSamplesPerDataRecord;
        float min = header.Header.Signals[0].PhysicalMinimum;
        float max = header.Header.Signals[0].PhysicalMaximum;
        float period = header.Header.Signals[0].SamplePeriodWithinDataRecord;
    }
}
