/*
 * Moves an LZ-compressed table of descriptor entries between a stream and objectTable. ReadBody
 * reads the compressed bytes, decompresses them into a buffer sized by the table and parses them
 * into entries. Each entry gets a running offset, then the list is sorted and its last two entries
 * are wrapped. Process does the reverse: it serializes the entries, compresses them, records both
 * lengths and writes the compressed bytes.
 */
using System.IO;

internal sealed class CadObjectSectionWriter : HandlerBase
{
    private Stream stream;

    private ObjectCollection3 objectTable;

    /// <summary>
    /// Set by Process to the number of bytes actually written to the stream.
    /// </summary>
    private int compressedLength;

    private int uncompressedLength;

    public CadObjectSectionWriter(Stream stream, ObjectCollection3 objectTable)
    {
        this.stream = stream;
        this.objectTable = objectTable;
    }

    public int GetCompressedLength()
    {
        return compressedLength;
    }

    public void SetCompressedLength(int value)
    {
        compressedLength = value;
    }

    public int GetUncompressedLength()
    {
        return uncompressedLength;
    }

    public void SetUncompressedLength(int value)
    {
        uncompressedLength = value;
    }

    public override void ReadBody()
    {
        // diib() gives how many compressed bytes to read, and dihz() sizes the buffer that
        // decompression fills.
        byte[] data = ByteConverter.ReadBytes(stream, objectTable.GetTable().diib());
        byte[] destinationArray = new byte[objectTable.GetTable().dihz()];
        Decompress(data, destinationArray);
        ParseEntries(destinationArray);
    }

    public override void Process(BitWriter5 writer)
    {
        byte[] array = SerializeEntries();
        byte[] array2 = Compress(array);
        SetCompressedLength(array2.Length);
        SetUncompressedLength(array.Length);
        stream.Write(array2, 0, array2.Length);
    }

    private void Decompress(byte[] source, byte[] destination)
    {
        new LzDecompressor(source, destination).Decompress();
    }

    private byte[] Compress(byte[] data)
    {
        LzEncoder encoder = new LzEncoder(data);
        return encoder.Compress();
    }

    private void ParseEntries(byte[] data)
    {
        int offset = 0;
        while (offset < data.Length)
        {
            int first = ByteConverter.ReadInt32At(data, offset);
            // A positive first value marks a plain 8-byte entry. Zero or negative marks a 20-byte
            // entry with three more integers after the pair.
            if (first > 0)
            {
                IndexTriple2 entry = new IndexTriple2();
                entry.SetFirst(first);
                entry.SetSecond(ByteConverter.ReadInt32At(data, offset + 4));
                // The offset is computed before the entry is added, so it chains from the
                // previously added entry.
                entry.SetThird(GetNextOffset());
                objectTable.GetItems().Add(entry);
                offset += 8;
            }
            else
            {
                VersionTriplet versionEntry = new VersionTriplet();
                versionEntry.SetFirst(first);
                versionEntry.SetSecond(ByteConverter.ReadInt32At(data, offset + 4));
                versionEntry.SetThird(GetNextOffset());
                offset += 8;
                versionEntry.SetMajor(ByteConverter.ReadInt32At(data, offset));
                versionEntry.SetMinor(ByteConverter.ReadInt32At(data, offset + 4));
                versionEntry.SetPatch(ByteConverter.ReadInt32At(data, offset + 8));
                objectTable.GetItems().Add(versionEntry);
                offset += 12;
            }
        }
        // Sorting runs only after every offset is assigned, so the offsets follow stream order,
        // not sorted order.
        SortEntries();
        WrapLastEntries();
    }

    private byte[] SerializeEntries()
    {
        MemoryStream memoryStream = new MemoryStream();
        // Only first and second are written, so the third value is rebuilt by GetNextOffset on the
        // next read.
        foreach (IndexTriple2 entry in objectTable.GetItems())
        {
            ByteConverter.WriteInteger(memoryStream, entry.GetFirst(), 4);
            ByteConverter.WriteInteger(memoryStream, entry.GetSecond(), 4);
            VersionTriplet versionEntry = entry as VersionTriplet;
            if (versionEntry == null)
            {
                continue;
            }
            ByteConverter.WriteInteger(memoryStream, versionEntry.GetMajor(), 4);
            ByteConverter.WriteInteger(memoryStream, versionEntry.GetMinor(), 4);
            ByteConverter.WriteInteger(memoryStream, versionEntry.GetPatch(), 4);
        }
        return memoryStream.ToArray();
    }

    private int GetNextOffset()
    {
        // The first entry starts at 256. Each later entry starts where the previous one ends: if
        // the first has second 100, the next gets 356.
        int nextOffset = 256;
        if (objectTable.GetItems().Count > 0)
        {
            IndexTriple2 last = objectTable.GetItems()[objectTable.GetItems().Count - 1];
            nextOffset = last.GetThird() + last.GetSecond();
        }
        return nextOffset;
    }

    private void SortEntries()
    {
        objectTable.GetItems().Sort(new DescriptorComparer());
    }

    private void WrapLastEntries()
    {
        // With two or fewer entries nothing is wrapped.
        if (objectTable.GetItems().Count > 2)
        {
            CopiedStyle beforeLast = new CopiedStyle(objectTable.GetItems()[objectTable.GetItems().Count - 2]);
            CopiedStyle last = new CopiedStyle(objectTable.GetItems()[objectTable.GetItems().Count - 1]);
            // The originals are replaced by their wrapped copies in the same order, so the count
            // is unchanged.
            objectTable.GetItems().RemoveRange(objectTable.GetItems().Count - 2, 2);
            objectTable.GetItems().Add(beforeLast);
            objectTable.GetItems().Add(last);
        }
    }
}
