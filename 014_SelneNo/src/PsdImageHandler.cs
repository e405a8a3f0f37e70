/*
 * Recognizes a stream by two big-endian 32-bit values in its first 8 bytes and loads the
 * descriptor block that follows them. Load reads a length at offset 8, checks a value at offset
 * 12, parses the name, class id and items from offset 16, and leaves the stream just past the
 * declared length.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal sealed class PsdImageHandler : ImageLoaderBase
{
    public bool CanLoad(StreamContainer stream, int options)
    {
        // CanLoad advances the stream by up to 8 bytes; Load seeks to offset 8 itself.
        bool result = false;
        byte[] header = new byte[8];
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadBigEndianInt32(header, 0);
            int type = BigEndianConverter.ReadBigEndianInt32(header, 4);
            result = signature == 943868237 && 1130841444 == type;
        }

        return result;
    }

    public ImageHeaderBase Load(StreamContainer stream, int options)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        int length = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        long position = stream.Position;
        if (length < 0 || (stream.Stream.CanSeek && length > stream.Stream.Length - stream.Stream.Position))
        {
            throw new PsdImageException(StringTable.GetString(1522744851));
        }

        // The content is read only to advance the stream. Parsing restarts at offset 12, the first
        // four bytes of that content, which must read 16.
        byte[] content = PsdStrings.ReadBytes(stream, length);
        stream.Seek(12L, SeekOrigin.Begin);
        if (BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0) != 16)
        {
            throw new PsdImageException(StringTable.GetString(1522744851));
        }

        ConfigurationBlock block = new ConfigurationBlock();
        string name;
        PrefixedValue classId;
        ReadDescriptor(stream, out name, out classId, ref block);
        // Seeks past the declared content no matter how much the descriptor parse consumed.
        stream.Seek(position + content.Length, SeekOrigin.Begin);
        return block;
    }

    private static void ReadDescriptor(StreamContainer stream, out string name, out PrefixedValue classId, ref ConfigurationBlock block)
    {
        name = PsdStrings.ReadUtf16String(stream);
        classId = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        int count = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        for (int i = 0; i < count; i++)
        {
            WmfObjectBase item = LayerReader.ReadItem(stream.Stream);
            block.AddEntry(item);
        }
    }
}
