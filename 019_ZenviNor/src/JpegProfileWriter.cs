/*
 * Holds the payload of a JPEG APP13 segment, reading it from a segment reader and writing it back
 * with its marker and length. ReadSegment treats the length word as counting its own two bytes and
 * reads the remaining length - 2 bytes. WriteSegment emits 0xFF 0xED, then the payload length plus
 * 2, then the payload.
 */
using System;
using System.IO;

internal sealed class JpegProfileWriter
{
    private byte[] _segmentData;

    public byte[] GetSegmentData()
    {
        return _segmentData;
    }

    public void SetSegmentData(byte[] value)
    {
        _segmentData = value;
    }

    public static JpegProfileWriter ReadSegment(JpegSegmentReader reader)
    {
        JpegProfileWriter segment = new JpegProfileWriter();
        int length;
        reader.ReadWord(out length);
        // A length below 2 gives a negative array size, which throws an OverflowException.
        segment.SetSegmentData(new byte[length - 2]);
        reader.Read(segment.GetSegmentData(), 0, segment.GetSegmentData().Length);
        return segment;
    }

    public void WriteSegment(Stream stream)
    {
        WriteMarker(stream);
        WriteBlockLength(stream);
        WriteContent(stream);
    }

    private void WriteMarker(Stream stream)
    {
        stream.WriteByte(0xFF);
        stream.WriteByte(0xED);
    }

    private void WriteBlockLength(Stream stream)
    {
        // Example: a 100-byte payload writes the length 102 as bytes 0x00 0x66.
        int length = GetSegmentData().Length + 2;
        WriteShortBigEndian(stream, (ushort)length);
    }

    private void WriteShortBigEndian(Stream stream, ushort v)
    {
        // BitConverter returns bytes in machine order; on little-endian hosts index 1 is the high
        // byte, which is written first.
        byte[] bytes = BitConverter.GetBytes(v);
        stream.WriteByte(bytes[1]);
        stream.WriteByte(bytes[0]);
    }

    private void WriteContent(Stream stream)
    {
        stream.Write(GetSegmentData(), 0, GetSegmentData().Length);
    }
}
