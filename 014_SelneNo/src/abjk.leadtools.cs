/// <summary>
/// Recognizes and loads a block that starts with a fixed signature and key, followed by a
/// length-prefixed descriptor whose entries fill a RenderSettings2.
/// </summary>
[LabelAttribute]
internal sealed class PsdImageLoader5 : ImageLoaderBase
{
    public PsdImageLoader5()
    {
    }

    public bool CanLoad(SelneNo.StreamContainer stream, int offset)
    {
        bool result = false;
        byte[] header = new byte[8];
        // Reads 8 bytes from the current position; fewer bytes means false.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int key = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = signature == 943868237 && 1651275624 == key;
        }

        return result;
    }

    public ImageHeaderBase Load(SelneNo.StreamContainer stream, int offset)
    {
        stream.Seek(8L, SelneNo.SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        long start = stream.Position;
        // Rejects negative lengths and lengths past the end before allocating the buffer.
        if (length < 0 || length > stream.Length - start)
        {
            throw new System.IO.EndOfStreamException();
        }

        byte[] data = PsdStrings.ReadBytes(stream, length);
        // Rewinds to the first body field to parse it; the bytes just read only supply their
        // length.
        stream.Seek(12L, SelneNo.SeekOrigin.Begin);
        if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0) != 16)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522744926));
        }

        RenderSettings2 settings = new RenderSettings2();
        string name;
        PrefixedValue classId;
        ReadDescriptor(stream, out name, out classId, settings);
        // Jumps to the end of the block, so the stream lands there however much the descriptor
        // consumed.
        stream.Seek(start + data.Length, SelneNo.SeekOrigin.Begin);
        return settings;
    }

    /// <summary>
    /// Reads the name, the class id and a count, then hands each of count entries to ReplaceEntry.
    /// </summary>
    private static void ReadDescriptor(SelneNo.StreamContainer stream, out string name, out PrefixedValue classId, RenderSettings2 settings)
    {
        name = PsdStrings.ReadUtf16String(stream);
        classId = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        for (int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0), i = 0; i < count; i++)
        {
            var entry = LayerReader.ReadEntry(stream.Stream);
            settings.ReplaceEntry(entry);
        }
    }
}
