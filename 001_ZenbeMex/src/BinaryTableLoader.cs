/// <summary>
/// Reads a table of variable-length records. ReadTable reads count + 1 Int32 offsets, rejects
/// negative or decreasing values, and then passes each record's start and end offsets to the
/// target's Deserialize. ReadTableSlice first turns a byte size into that count.
/// </summary>
internal sealed class BinaryTableLoader
{
    internal static bool IsInitialized;

    public BinaryTableLoader()
    {
    }

    internal static void ReadTableSlice(System.IO.BinaryReader reader, int size, int recordSize, IBinaryReadable target, string name)
    {
        if (size == 0)
        {
            return;
        }
        // The size holds one extra 4-byte entry plus 4 + recordSize bytes per record: size 28 with
        // recordSize 8 gives (28 - 4) / 12 = 2.
        int count = (size - 4) / (4 + recordSize);
        ReadTable(reader, count, target);
    }

    internal static void ReadTable(System.IO.BinaryReader reader, int count, IBinaryReadable target)
    {
        // int.MaxValue is rejected because count + 1 would overflow.
        if (count < 0 || count == int.MaxValue)
        {
            throw new System.IO.InvalidDataException();
        }
        int offsetCount = count + 1;
        System.IO.Stream stream = reader.BaseStream;
        // On a seekable stream, too few remaining bytes for all the offsets fails here, before the
        // array is allocated.
        if (stream != null && stream.CanSeek && (long)offsetCount * 4 > stream.Length - stream.Position)
        {
            throw new System.IO.InvalidDataException();
        }
        int [] offsets = new int[offsetCount];
        for (int i = 0; i < offsetCount; i++)
        {
            offsets[i] = reader.ReadInt32();
            if (offsets[i] < 0 || (i > 0 && offsets[i] < offsets[i - 1]))
            {
                throw new System.IO.InvalidDataException();
            }
        }
        for (int j = 0; j < count; j++)
        {
            target.Deserialize(reader, offsets[j], offsets[j + 1]);
        }
    }
}
