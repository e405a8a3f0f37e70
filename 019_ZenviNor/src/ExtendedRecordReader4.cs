/*
 * Reads an extended record body into a PacketBuffers: a 16-bit tag, then pixel and color byte runs
 * whose lengths come from offsets measured from the record start.
 */
using System.Security.Policy;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class ExtendedRecordReader4 : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, System.IO.BinaryReader reader)
    {
        var packet = new PacketBuffers(record);
        packet.SetTag(reader.ReadUInt16());
        // The record starts 12 bytes before the position after the tag, and the tag marks the end
        // of the pixel bytes: start 100, position 112 and tag 40 give 28 pixel bytes.
        long recordStart = reader.BaseStream.Position - 12L;
        long pixelLength = recordStart + packet.GetTag() - reader.BaseStream.Position;
        packet.SetPixels(reader.ReadBytes(ToReadCount(pixelLength, reader)));

        // Color bytes run from there to twice GetFlags: flags 50 give 100 - 40 = 60 bytes.
        long colorLength = recordStart + packet.GetFlags() * 2u - (recordStart + packet.GetTag());
        packet.SetIndices(new byte[] { });
        packet.SetColors(reader.ReadBytes(ToReadCount(colorLength, reader)));

        record = packet;
        return true;
    }

    private static int ToReadCount(long length, System.IO.BinaryReader reader)
    {
        // A negative length throws, and any other length is capped by the bytes left in the stream
        // and by int.MaxValue.
        if (length < 0L)
        {
            throw new InvalidDataException("Record length is out of range.");
        }

        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        if (remaining < 0L)
        {
            remaining = 0L;
        }

        return (int)System.Math.Min(length, System.Math.Min(remaining, (long)int.MaxValue));
    }
}
