/*
 * Detects TIFF data by its four-byte header, read from a stream or a base64 string, and represents
 * the data as a content item.
 */
using System;
using System.IO;

internal sealed class TiffImage2 : ContentItem
{
    private static readonly DocumentFormat Format = DocumentFormat.Svg2();

    public static bool IsTiffStream(Stream stream)
    {
        StreamUtilities.ValidateReadable(stream, true);
        long position = stream.Position;
        // With fewer than four bytes left there can be no header, so it returns false without
        // reading.
        if (stream.Length - position < 4L)
        {
            return false;
        }
        ByteBuffer buffer = new ByteBuffer(stream, 4);
        byte[] header = buffer.CopyPrefix(4);
        // Restoring the position means the check does not consume the stream; this requires a
        // seekable stream.
        stream.Position = position;
        return HasTiffSignature(header);
    }

    public static bool IsTiffBase64(string base64)
    {
        if (TextFlow.IsBlank(base64))
        {
            throw new ArgumentException(StringTable.Lookup(678653571));
        }
        // The whole string is decoded, and invalid base64 makes Convert throw FormatException.
        return HasTiffSignature(Convert.FromBase64String(base64));
    }

    private static bool HasTiffSignature(byte[] header)
    {
        if (header.Length < 4)
        {
            return false;
        }
        // "II" followed by 42 in little-endian order, or "MM" followed by 42 in big-endian order,
        // are the two TIFF byte-order headers.
        bool littleEndian = header[0] == 73 && header[1] == 73 && header[2] == 42 && header[3] == 0;
        bool bigEndian = header[0] == 77 && header[1] == 77 && header[2] == 0 && header[3] == 42;
        return littleEndian || bigEndian;
    }

    public override DocumentFormat Document
    {
        get { return Format; }
    }

    public override void Dispose()
    {
        if (IsReady)
        {
            return;
        }
        base.Dispose();
    }
}
