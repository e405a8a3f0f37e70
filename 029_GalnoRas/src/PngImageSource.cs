/*
 * Builds an image content item from PNG data supplied either as base64 text or as a readable
 * stream. Both constructors read the first 24 bytes, reject data without the PNG signature by
 * throwing ImageException, and take the width and height from that header. The static checks let
 * callers test data before constructing.
 */
using System;
using System.IO;

internal sealed class PngImageSource : ContentItem
{
    /// <summary>
    /// These 24 bytes cover the 8-byte signature, the first chunk's length and type, and the
    /// big-endian width and height at offsets 16 and 20.
    /// </summary>
    private const int HeaderLength = 24;

    public PngImageSource(string fileName, string base64Data) : base(true)
    {
        if (TextFlow.IsNullOrEmpty(fileName))
        {
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678651665));
        }
        if (TextFlow.IsNullOrEmpty(base64Data))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }
        // The decoded bytes go into a fresh memory stream. On a bad signature that stream is
        // disposed before throwing; on success the stream and the recorded start are both rewound
        // to 0.
        this.stream = new MemoryStream();
        DataUriHelper.WriteBase64(base64Data, this.stream, true);
        ByteBuffer buffer = new ByteBuffer(this.stream, HeaderLength);
        byte[] header = buffer.CopyPrefix(HeaderLength);
        if (!IsPngHeader(header))
        {
            this.stream.Dispose();
            throw new ImageException(StringTable.Lookup(678651758));
        }
        this.document = ReadDimensions(header);
        this.name = Path.GetFileNameWithoutExtension(fileName);
        this.cachedText = base64Data;
        this.stream.Position = 0L;
        this.position = 0L;
    }

    public PngImageSource(string fileName, Stream input, bool leaveOpen) : base(!leaveOpen)
    {
        if (TextFlow.IsNullOrEmpty(fileName))
        {
            throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678651767));
        }
        StreamUtilities.ValidateReadable(input, true);
        // The caller's position is saved and restored after the header is read, so the image data
        // is later read from where the stream stood.
        this.position = input.Position;
        ByteBuffer buffer = new ByteBuffer(input, HeaderLength);
        byte[] header = buffer.CopyPrefix(HeaderLength);
        input.Position = this.position;
        if (!IsPngHeader(header))
        {
            throw new ImageException(StringTable.Lookup(678651758));
        }
        this.document = ReadDimensions(header);
        this.name = Path.GetFileNameWithoutExtension(fileName);
        this.stream = input;
    }

    private static readonly DocumentFormat format = DocumentFormat.Jpeg2();

    public static bool IsPngStream(Stream input)
    {
        StreamUtilities.ValidateReadable(input, true);
        long start = input.Position;
        // If fewer than 24 bytes remain, the method returns false without reading.
        if (input.Length - start < HeaderLength)
        {
            return false;
        }
        ByteBuffer buffer = new ByteBuffer(input, HeaderLength);
        byte[] header = buffer.CopyPrefix(HeaderLength);
        input.Position = start;
        return IsPngHeader(header);
    }

    public static bool IsPngBase64(string base64Data)
    {
        if (TextFlow.IsNullOrEmpty(base64Data))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }
        // The whole string is decoded even though only its first 8 bytes are checked; invalid
        // base64 throws from Convert.FromBase64String.
        return IsPngHeader(Convert.FromBase64String(base64Data));
    }

    private static bool IsPngHeader(byte[] header)
    {
        return header.Length >= 8
            && header[0] == 137 && header[1] == 80 && header[2] == 78 && header[3] == 71
            && header[4] == 13 && header[5] == 10 && header[6] == 26 && header[7] == 10;
    }

    private static Dimensions2 ReadDimensions(byte[] header)
    {
        int width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
        int height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
        // Casting to ushort keeps only the low 16 bits; for example, a width of 70000 becomes
        // 4464.
        return new Dimensions2((ushort)width, (ushort)height);
    }

    public override DocumentFormat Document
    {
        get
        {
            return format;
        }
    }
}
