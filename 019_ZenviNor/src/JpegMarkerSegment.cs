/*
 * Builds JPEG-style marker segments, each a marker code plus a payload assembled in memory. The
 * factory methods build three kinds: a frame header, an extension header carrying frame bounds and
 * a sample count, and a scan header. WriteTo emits 0xFF, the marker code, a length counting the
 * payload plus the two length bytes, and then the payload.
 */
using System.IO;

internal sealed class JpegMarkerSegment : RasterBase
{
    private readonly JpegMarker marker;
    private readonly byte[] data;

    public JpegMarkerSegment(JpegMarker marker, byte[] data)
    {
        this.marker = marker;
        this.data = data;
    }

    public static JpegMarkerSegment CreateFrameHeader(int height, int width, int depth, int componentCount, byte[] rangeBitsX, byte[] rangeBitsY)
    {
        MemoryStream data = new MemoryStream();

        // Write the image size parameters.
        data.WriteByte((byte)depth);
        WriteBigEndian(data, (ushort)width);
        WriteBigEndian(data, (ushort)height);

        // Write the component parameters
        data.WriteByte((byte)componentCount);

        for (int i = 0; i < componentCount; i++)
        {
            // A null sampling array defaults both factors to 1; e.g. dx 2 and dy 1 pack into 0x21.
            // A non-null array needs at least componentCount entries.
            int dx = rangeBitsX?[i] ?? 1;
            int dy = rangeBitsY?[i] ?? 1;
            int xyBits = (dx << 4) | dy;

            data.WriteByte((byte)(i + 1));
            data.WriteByte((byte)xyBits);
            data.WriteByte(0);
        }

        return new JpegMarkerSegment(JpegMarker.Sof55, data.ToArray());
    }

    public static JpegMarkerSegment CreateExtensionHeader(FrameInfo frame)
    {
        MemoryStream data = new MemoryStream();
        data.WriteByte((byte)1);

        WriteBigEndian(data, (ushort)frame.GetMinX());
        WriteBigEndian(data, (ushort)frame.GetMinY());
        WriteBigEndian(data, (ushort)frame.GetMaxX());
        WriteBigEndian(data, (ushort)frame.GetMaxY());
        WriteBigEndian(data, (ushort)frame.GetSampleCount());

        return new JpegMarkerSegment(JpegMarker.Lse, data.ToArray());
    }

    public static JpegMarkerSegment CreateScanHeader(int firstComponent, int componentCount, int quantizationTable, CodecMode mode)
    {
        MemoryStream data = new MemoryStream();
        data.WriteByte((byte)componentCount);

        for (int i = 0; i < componentCount; i++)
        {
            // Component ids run consecutively from firstComponent, each followed by a zero byte.
            data.WriteByte((byte)(firstComponent + i)); // component
            data.WriteByte(0);
        }

        data.WriteByte((byte)quantizationTable);
        data.WriteByte((byte)mode);
        data.WriteByte(0);

        return new JpegMarkerSegment(JpegMarker.SOS, data.ToArray());
    }

    public override void WriteTo(ByteSink writer)
    {
        const int sizeMarkerLength = 2;
        writer.WriteByte(0xFF);
        writer.WriteByte((byte)marker);
        // E.g. a 14-byte payload gives a length of 16.
        writer.WriteUInt16((ushort)(data.Length + sizeMarkerLength));

        //Write the rest
        writer.Write(data, 0, data.Length);
    }

    private static void WriteBigEndian(Stream stream, ushort value)
    {
        // High byte first; e.g. 300 is written as 1 then 44. Callers cast to ushort, so larger
        // values keep only their low 16 bits.
        stream.WriteByte((byte)(value / 256));
        stream.WriteByte((byte)(value % 256));
    }
}
