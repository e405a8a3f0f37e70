/*
 * Converts RecordEntry collections to and from a byte array. Each record is written through
 * RecordIO as a header followed by key, value and tag. Records are simply concatenated, so
 * Deserialize reads until the data runs out. SerializeRecord is the one-record case of Serialize.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class RecordSerializer
{
    internal static byte[] Serialize(IEnumerable<RecordEntry> records)
    {
        if (records == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700504));
        }
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryWriter writer = new BinaryWriter(stream);
            try
            {
                foreach (RecordEntry record in records)
                {
                    WriteRecord(writer, record);
                }
                // An empty sequence yields an empty array.
                return stream.ToArray();
            }
            finally
            {
                ((IDisposable)writer).Dispose();
            }
        }
    }

    internal static byte[] SerializeRecord(RecordEntry record)
    {
        if (record == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700487));
        }
        RecordEntry[] records = new RecordEntry[1];
        records[0] = record;
        return Serialize(records);
    }

    internal static List<RecordEntry> Deserialize(byte[] data)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109700530));
        }
        MemoryStream stream = new MemoryStream(data);
        try
        {
            BinaryReader reader = new BinaryReader(stream);
            try
            {
                return ReadRecords(reader);
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
        }
        finally
        {
            ((IDisposable)stream).Dispose();
        }
    }

    /// <summary>
    /// The order of these calls defines the format and must match ReadRecord.
    /// </summary>
    private static void WriteRecord(BinaryWriter writer, RecordEntry record)
    {
        RecordIO.WriteHeader(writer);
        RecordIO.Write(writer, record.GetKey());
        RecordIO.Write(writer, record.GetValue());
        RecordIO.Write(writer, record.GetTag());
    }

    private static List<RecordEntry> ReadRecords(BinaryReader reader)
    {
        List<RecordEntry> records = new List<RecordEntry>();
        // Reading stops at the end of the data, so an empty array gives an empty list.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            records.Add(ReadRecord(reader));
        }
        return records;
    }

    private static RecordEntry ReadRecord(BinaryReader reader)
    {
        RecordIO.ReadHeader(reader);
        // C# evaluates arguments left to right, so key, value and tag are read in the order
        // WriteRecord writes them. Reordering these calls would misread the stream.
        return new RecordEntry(RecordIO.ReadKey(reader), RecordIO.ReadValue(reader), RecordIO.ReadTag(reader));
    }
}
