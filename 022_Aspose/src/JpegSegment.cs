/*
 * Builds JPEG-LS marker segments as a marker plus payload bytes. The static factories assemble the
 * frame header, the preset-parameters segment and the scan header in memory. WriteTo emits the
 * 0xFF prefix, the marker byte, a big-endian length and the payload.
 */
using System.IO;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Jpeg.Constants;

#pragma warning disable CS1591

internal sealed class JpegSegment : JpegLsScanEncoderBase
{
    private readonly JpegMarkers marker;
    private readonly byte[] payload;

    public JpegSegment(JpegMarkers a, byte[] b)
    {
        marker = a;
        payload = b;
    }

    /// <summary>
    /// Writes precision c, then b before a in the lines and samples-per-line fields, then g
    /// components. Each component gets id r+1, sampling factors packed as high and low nibble (1
    /// when the array is null), and a zero table byte. Casts to byte or ushort keep only the low
    /// bits.
    /// </summary>
    public static JpegSegment CreateFrame(int a, int b, int c, int g, byte[] k, byte[] l)
    {
        MemoryStream memoryStream = new MemoryStream();
        memoryStream.WriteByte((byte)c);
        WriteBigEndian(memoryStream, (ushort)b);
        WriteBigEndian(memoryStream, (ushort)a);
        memoryStream.WriteByte((byte)g);
        for (int r = 0; r < g; r++)
        {
            int s = (k != null) ? k[r] : 1;
            int x = (l != null) ? l[r] : 1;
            int y = (s << 4) | x;
            memoryStream.WriteByte((byte)(r + 1));
            memoryStream.WriteByte((byte)y);
            memoryStream.WriteByte(0);
        }
        return new JpegSegment(JpegMarkers.Sof55, memoryStream.ToArray());
    }

    public static JpegSegment CreatePresetSegment(JpegLsPresetCodingParameters a)
    {
        MemoryStream memoryStream = new MemoryStream();
        // The leading 1 is the preset-parameters ID, followed by five 16-bit values.
        memoryStream.WriteByte(1);
        WriteBigEndian(memoryStream, (ushort)a.MaximumSampleValue);
        WriteBigEndian(memoryStream, (ushort)a.Threshold1);
        WriteBigEndian(memoryStream, (ushort)a.Threshold2);
        WriteBigEndian(memoryStream, (ushort)a.Threshold3);
        WriteBigEndian(memoryStream, (ushort)a.ResetValue);
        return new JpegSegment(JpegMarkers.Lse, memoryStream.ToArray());
    }

    /// <summary>
    /// Component ids run from a to a+b-1, each with a zero mapping-table byte. c fills the byte
    /// JPEG-LS uses for the near-lossless bound, followed by the interleave mode and a zero
    /// point-transform byte.
    /// </summary>
    public static JpegSegment CreateScanHeader(int a, int b, int c, JpegLsInterleaveMode g)
    {
        MemoryStream memoryStream = new MemoryStream();
        memoryStream.WriteByte((byte)b);
        for (int k = 0; k < b; k++)
        {
            memoryStream.WriteByte((byte)(a + k));
            memoryStream.WriteByte(0);
        }
        memoryStream.WriteByte((byte)c);
        memoryStream.WriteByte((byte)g);
        memoryStream.WriteByte(0);
        return new JpegSegment(JpegMarkers.SOS, memoryStream.ToArray());
    }

    public override void WriteTo(BigEndianStreamContainer a)
    {
        a.WriteByte(255);
        a.WriteByte((byte)marker);
        // The length field counts its own two bytes but not the marker.
        a.WriteUInt16BigEndian((ushort)(payload.Length + 2));
        a.Write(payload, 0, payload.Length);
    }

    /// <summary>
    /// High byte first, so 300 is written as 1 then 44.
    /// </summary>
    private static void WriteBigEndian(Stream a, ushort b)
    {
        a.WriteByte((byte)(b / 256));
        a.WriteByte((byte)(b % 256));
    }
}
