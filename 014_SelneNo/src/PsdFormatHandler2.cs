/*
 * Recognizes a stream that opens with two fixed big-endian int32 values and builds a
 * ColorTintStyle from the descriptor that follows. IsValidHeader reads from the current position.
 * ReadHeader uses absolute offsets: a data length at 8, a version that must be 16 at 12, then a
 * descriptor whose items are loaded through FormatHandlerRegistry2 and handed to the style. It
 * finally leaves the stream just past the block the length declared.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[TagAttribute]
internal sealed class PsdFormatHandler2 : IStreamProbe
{
    // "8BIM"
    private const int Signature = 943868237;

    private const int ResourceKey = 1651275624;

    private const int DescriptorVersion = 16;

    public bool IsValidHeader(StreamContainer stream, int length)
    {
        bool result = false;
        byte[] header = new byte[8];
        // A stream with fewer than 8 bytes available leaves result false instead of throwing.
        if (stream.Read(header) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(header, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(header, 4);
            result = signature == Signature && key == ResourceKey;
        }
        return result;
    }

    public ResourceBase ReadHeader(StreamContainer stream, int length)
    {
        stream.Seek(8L, SeekOrigin.Begin);
        int dataLength = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        long dataStart = stream.Position;
        // Rejects a negative length or one that runs past the stream end; a length of 100 with
        // only 50 bytes after offset 12 throws before any allocation.
        if (dataLength < 0 || dataLength > stream.Length - dataStart)
        {
            throw new PsdImageException("Invalid descriptor data.");
        }
        byte[] data = PsdIoHelpers.ReadBytes(stream, dataLength);
        // The version is the first int inside the block just read, so the stream is rewound to 12
        // and the descriptor itself begins at 16.
        stream.Seek(12L, SeekOrigin.Begin);
        if (ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0) != DescriptorVersion)
        {
            throw new PsdImageException("Invalid descriptor data.");
        }
        ColorTintStyle style = new ColorTintStyle();
        string name;
        ClassIdentifier classId;
        ReadDescriptor(stream, out name, out classId, style);
        // Jumps to the end of the declared block however far the descriptor parse read, so the
        // caller resumes at 12 plus dataLength.
        stream.Seek(dataStart + data.Length, SeekOrigin.Begin);
        return style;
    }

    private static void ReadDescriptor(StreamContainer stream, out string name, out ClassIdentifier classId, ColorTintStyle style)
    {
        name = PsdIoHelpers.ReadSwappedUnicodeString(stream);
        classId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(stream));
        int itemCount = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4L), 0);
        // A zero or negative item count hands no properties to the style.
        for (int i = 0; i < itemCount; i++)
        {
            KeyedStreamBlock property = FormatHandlerRegistry2.LoadImage(stream.Stream);
            style.ReplaceProperty(property);
        }
    }
}
