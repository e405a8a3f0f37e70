/*
 * Reads counted arrays from a BinaryReader: variable-size records through one reused record
 * reader, and fixed-size pairs of 16-bit integers, 32-bit integers or floats read field by field.
 * Every array reader first calls CheckCount. CheckCount rejects counts above int.MaxValue and, on
 * seekable streams, counts whose minimum byte size exceeds the bytes left, so a bad count fails
 * with LoadException before a large array is allocated. The int overloads cast to uint, so a
 * negative count such as -1 becomes 4294967295 and the same check rejects it.
 */
using System.IO;

/// <summary>
/// Reads arrays of records and number pairs from a binary reader.
/// </summary>
internal static class ArrayReaders
{
    internal static ColorBrushSource[] ReadRecords(uint count, BinaryReader reader)
    {
        // Each variable-length record is assumed to take at least 1 byte; for example, 1000
        // records on a seekable stream with 999 bytes left throw LoadException.
        CheckCount(count, 1, reader);
        ColorBrushSource[] records = new ColorBrushSource[(int)count];
        // One reader instance serves every record, and each result it returns is cast to the
        // record type.
        RecordReader4 recordReader = new RecordReader4();
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = (ColorBrushSource)recordReader.Read(reader);
        }
        return records;
    }

    internal static Header3 ReadHeader(BinaryReader reader)
    {
        Header3 header = new Header3();
        // Consumes exactly four bytes, stored as the header's single value.
        header.SetValue(reader.ReadInt32());
        return header;
    }

    internal static Int16Pair[] ReadInt16Pairs(uint count, BinaryReader reader)
    {
        // Each pair is two Int16 values, so at least 4 bytes per element.
        CheckCount(count, 4, reader);
        Int16Pair[] pairs = new Int16Pair[(int)count];
        for (int i = 0; i < pairs.Length; i++)
        {
            Int16Pair pair = new Int16Pair();
            pair.SetFirst(reader.ReadInt16());
            pair.SetSecond(reader.ReadInt16());
            pairs[i] = pair;
        }
        return pairs;
    }

    internal static Int16Pair[] ReadInt16PairsFromInt(int count, BinaryReader reader)
    {
        return ReadInt16Pairs((uint)count, reader);
    }

    internal static Int32Pair[] ReadInt32Pairs(uint count, BinaryReader reader)
    {
        // Each pair is two Int32 values, so 8 bytes per element.
        CheckCount(count, 8, reader);
        Int32Pair[] pairs = new Int32Pair[(int)count];
        for (int i = 0; i < pairs.Length; i++)
        {
            Int32Pair pair = new Int32Pair();
            // The stream holds the second value before the first, so this read order decides which
            // field gets which number.
            pair.SetSecond(reader.ReadInt32());
            pair.SetFirst(reader.ReadInt32());
            pairs[i] = pair;
        }
        return pairs;
    }

    internal static Int32Pair[] ReadInt32PairsFromInt(int count, BinaryReader reader)
    {
        return ReadInt32Pairs((uint)count, reader);
    }

    internal static RationalPairEntry[] ReadSinglePairs(uint count, BinaryReader reader)
    {
        CheckCount(count, 8, reader);
        RationalPairEntry[] pairs = new RationalPairEntry[(int)count];
        for (int i = 0; i < pairs.Length; i++)
        {
            RationalPairEntry pair = new RationalPairEntry();
            // As with the Int32 pairs, the second value comes before the first in the stream.
            pair.SetSecond(reader.ReadSingle());
            pair.SetFirst(reader.ReadSingle());
            pairs[i] = pair;
        }
        return pairs;
    }

    internal static RationalPairEntry[] ReadSinglePairsFromInt(int count, BinaryReader reader)
    {
        return ReadSinglePairs((uint)count, reader);
    }

    internal static ExtendedPayload[] ReadUnitRecords(uint count, BinaryReader reader)
    {
        CheckCount(count, 1, reader);
        ExtendedPayload[] records = new ExtendedPayload[(int)count];
        ExtendedPayloadReader payloadReader = new ExtendedPayloadReader();
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = (ExtendedPayload)payloadReader.Read(reader);
        }
        return records;
    }

    internal static ByteArray[] ReadGridRecords(uint count, BinaryReader reader)
    {
        CheckCount(count, 1, reader);
        ByteArray[] records = new ByteArray[(int)count];
        ClassicBlockReader blockReader = new ClassicBlockReader();
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = (ByteArray)blockReader.Read(reader);
        }
        return records;
    }

    private static void CheckCount(uint count, int minRecordSize, BinaryReader reader)
    {
        // The count is later cast to int for the array length, so larger values must be stopped
        // here.
        if (count > int.MaxValue)
        {
            throw new LoadException();
        }
        Stream stream = reader.BaseStream;
        // Multiplying in long avoids overflow, for example for int.MaxValue records of 8 bytes. A
        // stream that cannot seek cannot report its remaining length, so it skips this check.
        if (stream.CanSeek && (long)count * minRecordSize > stream.Length - stream.Position)
        {
            throw new LoadException();
        }
    }
}
