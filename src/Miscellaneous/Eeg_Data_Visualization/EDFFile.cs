/*
 * Parses an EDF recording completely in the constructor. The whole file is read into memory, the
 * fixed and per-signal header fields are read at their byte offsets as space-padded ASCII, and
 * every data record is then decoded into physical values stored by signal label. The header is
 * checked against the file length before any record is read. A malformed file raises
 * InvalidDataException, or a parse exception if a number field is bad. Nothing is read later, so
 * Header and DataRecords are complete once the constructor returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace EDF {

/// <summary>
/// One signal (channel) described in the header of an EDF file.
/// </summary>
public class EDFSignal
{
    public string Label;
    public int NumberOfSamplesPerDataRecord;
    public float PhysicalMinimum;
    public float PhysicalMaximum;
    public int DigitalMinimum;
    public int DigitalMaximum;
    public float SamplePeriodWithinDataRecord;

    public float ToPhysical(short digital)
    {
        // Maps the digital range linearly onto the physical one: with physical -100..100 and
        // digital -2048..2047, a sample of 0 gives -100 + 2048 * 200 / 4095, about 0.02.
        return PhysicalMinimum + (digital - DigitalMinimum) * (PhysicalMaximum - PhysicalMinimum) / (DigitalMaximum - DigitalMinimum);
    }
}

/// <summary>
/// The header of an EDF file: 256 bytes, then 256 bytes per signal.
/// </summary>
public class EDFHeader
{
    public int NumberOfBytesInHeader;
    public int NumberOfDataRecords;
    public float DurationOfDataRecord;
    /// <summary>
    /// Truncates a fractional duration, so records of 0.5 s give 0.
    /// </summary>
    public int DurationOfDataRecordInSeconds => (int)DurationOfDataRecord;
    public int NumberOfSignalsInDataRecord;
    public List<EDFSignal> Signals = new List<EDFSignal>();
}

/// <summary>
/// An EDF file (https://www.edfplus.info/specs/edf.html): the header and the data records, whose
/// 16-bit little-endian samples are scaled to physical values.
/// </summary>
public class EDFFile
{
    public EDFHeader Header = new EDFHeader();
    public List<EDFDataRecord> DataRecords = new List<EDFDataRecord>();

    private byte[] bytes;
    private int position;

    public EDFFile(string path)
    {
        bytes = File.ReadAllBytes(path);
        if (bytes.Length < 256)
        {
            throw new InvalidDataException("Not an EDF file, the header is too short: " + path);
        }
        // The first 184 bytes (version, patient, recording, start date and time) are skipped; the
        // header size sits at byte 184, and 44 reserved bytes come before the record count.
        position = 184;
        Header.NumberOfBytesInHeader = ReadInt(8);
        position += 44;
        Header.NumberOfDataRecords = ReadInt(8);
        Header.DurationOfDataRecord = ReadFloat(8);
        int ns = Header.NumberOfSignalsInDataRecord = ReadInt(4);
        // Each signal takes 256 header bytes, so 19 signals need a 5120-byte header; a declared
        // size that differs is refused.
        if (bytes.Length < 256 + ns * 256 || Header.NumberOfBytesInHeader != 256 + ns * 256)
        {
            throw new InvalidDataException("The EDF header is incomplete: " + path);
        }

        // Per-signal fields are stored field by field, each one for all signals before the next:
        // labels first, then transducer and dimension skipped, then the four limits, then
        // prefiltering skipped.
        for (int i = 0; i < ns; i++) Header.Signals.Add(new EDFSignal { Label = ReadString(16) });
        position += ns * (80 + 8);
        foreach (EDFSignal s in Header.Signals) s.PhysicalMinimum = ReadFloat(8);
        foreach (EDFSignal s in Header.Signals) s.PhysicalMaximum = ReadFloat(8);
        foreach (EDFSignal s in Header.Signals) s.DigitalMinimum = ReadInt(8);
        foreach (EDFSignal s in Header.Signals) s.DigitalMaximum = ReadInt(8);
        position += ns * 80;
        int recordSize = 0;
        foreach (EDFSignal s in Header.Signals)
        {
            s.NumberOfSamplesPerDataRecord = ReadInt(8);
            // For example, 1 s records with 256 samples give a period of about 3.9 ms.
            s.SamplePeriodWithinDataRecord = Header.DurationOfDataRecord / s.NumberOfSamplesPerDataRecord;
            // Each sample takes two bytes, so signals of 256 and 128 samples make a 768-byte
            // record.
            recordSize += 2 * s.NumberOfSamplesPerDataRecord;
        }

        // Jumping to the declared header size also skips the reserved bytes at the end of the
        // per-signal fields.
        position = Header.NumberOfBytesInHeader;
        if (Header.NumberOfDataRecords < 0)
        {
            // A negative count, which EDF uses for an unknown number, is replaced by the number of
            // whole records that fit in the rest of the file.
            Header.NumberOfDataRecords = (bytes.Length - position) / recordSize;
        }
        // The long cast keeps a large count times record size from overflowing int before the
        // comparison.
        if (bytes.Length < position + (long)Header.NumberOfDataRecords * recordSize)
        {
            throw new InvalidDataException("The EDF file is shorter than its " + Header.NumberOfDataRecords + " data records: " + path);
        }
        for (int r = 0; r < Header.NumberOfDataRecords; r++)
        {
            var record = new EDFDataRecord();
            foreach (EDFSignal s in Header.Signals)
            {
                var values = new List<float>(s.NumberOfSamplesPerDataRecord);
                for (int i = 0; i < s.NumberOfSamplesPerDataRecord; i++, position += 2)
                {
                    // A signal's samples lie next to each other within a record, with signals in
                    // header order; position advances two bytes per sample.
                    values.Add(s.ToPhysical(BitConverter.ToInt16(bytes, position)));
                }
                // Records are indexed by label, which is how EEGFileController looks a channel up.
                record[s.Label] = values;
            }
            DataRecords.Add(record);
        }
    }

    private string ReadString(int length)
    {
        // Fields are padded with spaces, so Trim leaves just the value, while position still
        // advances by the full field width.
        string s = Encoding.ASCII.GetString(bytes, position, length).Trim();
        position += length;
        return s;
    }

    private int ReadInt(int length)
    {
        return int.Parse(ReadString(length), CultureInfo.InvariantCulture);
    }

    private float ReadFloat(int length)
    {
        return float.Parse(ReadString(length), CultureInfo.InvariantCulture);
    }
}
}
