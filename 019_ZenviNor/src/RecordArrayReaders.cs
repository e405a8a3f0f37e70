/// <summary>
/// Reads counted arrays of fixed-layout records from a BinaryReader, one element at a time in
/// stream order. The pair readers read the two values of each element directly, first then second.
/// The other array readers hand each element to a payload reader and cast its result to the element
/// type. Every array reader sizes its array through CheckedCount, and each int overload
/// reinterprets its count as uint.
/// </summary>
internal static class RecordArrayReaders
{
    internal static CmykColor3[] ReadRecordArray(uint count, System.IO.BinaryReader reader)
    {
        // A record size of 1 only caps the count at the number of bytes left; the payload reader
        // may consume more than one byte per element.
        CmykColor3[] obj = new CmykColor3[CheckedCount(count, reader, 1)];
        FourByteReader h0 = new FourByteReader();
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i] = (CmykColor3)h0.ReadPayload(reader);
        }
        return obj;
    }

    internal static EmfPlusHeaderRecord ReadIntList(System.IO.BinaryReader input)
    {
        EmfPlusHeaderRecord record = new EmfPlusHeaderRecord();
        record.NotifyChanged(input.ReadInt32());
        return record;
    }

    internal static ShortPoint2[] ReadInt16PairArray(uint count, System.IO.BinaryReader reader)
    {
        ShortPoint2[] array = new ShortPoint2[CheckedCount(count, reader, 4)];
        for (int i = 0; i < array.Length; i++)
        {
            ShortPoint2 point = new ShortPoint2();
            point.SetX(reader.ReadInt16());
            point.SetY(reader.ReadInt16());
            array[i] = point;
        }
        return array;
    }

    internal static ShortPoint2[] ReadInt16PairArray(int count, System.IO.BinaryReader reader)
    {
        // After the cast, a negative count becomes a value above int.MaxValue, so CheckedCount
        // throws instead of allocating; for example, -1 becomes 4294967295.
        return ReadInt16PairArray((uint)count, reader);
    }

    internal static ValuePair2[] ReadInt32PairArray(uint count, System.IO.BinaryReader reader)
    {
        ValuePair2[] array = new ValuePair2[CheckedCount(count, reader, 8)];
        for (int i = 0; i < array.Length; i++)
        {
            ValuePair2 pair = new ValuePair2();
            pair.SetFirstValue(reader.ReadInt32());
            pair.SetSecondValue(reader.ReadInt32());
            array[i] = pair;
        }
        return array;
    }

    internal static ValuePair2[] ReadInt32PairArray(int count, System.IO.BinaryReader reader)
    {
        return ReadInt32PairArray((uint)count, reader);
    }

    internal static FloatPair[] ReadSinglePairArray(uint count, System.IO.BinaryReader reader)
    {
        FloatPair[] array = new FloatPair[CheckedCount(count, reader, 8)];
        for (int i = 0; i < array.Length; i++)
        {
            FloatPair pair = new FloatPair();
            pair.SetHorizontal(reader.ReadSingle());
            pair.SetVertical(reader.ReadSingle());
            array[i] = pair;
        }
        return array;
    }

    internal static FloatPair[] ReadSinglePairArray(int count, System.IO.BinaryReader reader)
    {
        return ReadSinglePairArray((uint)count, reader);
    }

    internal static ShortVector4[] ReadComponentRecordArray(uint count, System.IO.BinaryReader reader)
    {
        ShortVector4[] array = new ShortVector4[CheckedCount(count, reader, 1)];
        ShortRectangleReader h1 = new ShortRectangleReader();
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (ShortVector4)h1.ReadPayload(reader);
        }
        return array;
    }

    internal static FloatRect3[] ReadScriptRecordArray(uint count, System.IO.BinaryReader reader)
    {
        FloatRect3[] array = new FloatRect3[CheckedCount(count, reader, 1)];
        Vector3Reader h0 = new Vector3Reader();
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (FloatRect3)h0.ReadPayload(reader);
        }
        return array;
    }

    /// <summary>
    /// Rejects counts that cannot fit an int and, on seekable streams, counts that need more bytes
    /// than remain, before any array is allocated.
    /// </summary>
    private static int CheckedCount(uint count, System.IO.BinaryReader reader, int recordSize)
    {
        if (count > int.MaxValue)
        {
            throw new System.IO.EndOfStreamException();
        }
        System.IO.Stream stream = reader.BaseStream;
        // Integer division floors the room: with 10 bytes left and a recordSize of 4, at most 2
        // records pass, so a count of 3 throws.
        if (stream != null && stream.CanSeek && count > (stream.Length - stream.Position) / recordSize)
        {
            throw new System.IO.EndOfStreamException();
        }
        // When the stream is null or cannot seek, the size check is skipped and the count is used
        // as given.
        return (int)count;
    }
}
