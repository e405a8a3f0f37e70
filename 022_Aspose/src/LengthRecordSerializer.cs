/*
 * Turns a length record of a vector path into its big-endian byte form: the record's raw bytes are
 * copied into a buffer sized by the record length, then the closed state, knot count, path
 * operations and shape index are written over fixed offsets.
 */
using System;

using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Core.VectorPaths;

/// <summary>
/// Serializes a length record of a vector path.
/// </summary>
internal sealed class LengthRecordSerializer : VectorPathBase
{
    internal LengthRecordSerializer(VectorPathRecord vectorPathRecord) : base(vectorPathRecord)
    {
    }

    public override byte[] ToBytes()
    {
        byte[] buffer = new byte[pathRecord.GetRecordLength()];

        LengthRecord lengthRecord = pathRecord as LengthRecord;
        if (lengthRecord == null)
        {
            return null;
        }

        Buffer.BlockCopy(lengthRecord.GetRawBytes(), 0, buffer, 0, buffer.Length);
        // Byte 1 holds the selector: 0 when the path is closed, 3 when open.
        buffer[1] = lengthRecord.IsClosed ? (byte)0x00 : (byte)0x03;
        byte[] data = BigEndianConverter.ToBytes((short)lengthRecord.BezierKnotRecordsCount);
        Buffer.BlockCopy(data, 0, buffer, 0x02, data.Length);

        data = BigEndianConverter.ToBytes((short)lengthRecord.PathOperations);
        Buffer.BlockCopy(data, 0, buffer, 0x04, data.Length);
        data = BigEndianConverter.ToBytes((short)lengthRecord.ShapeIndex);
        Buffer.BlockCopy(data, 0, buffer, 0x0E, data.Length);
        return buffer;
    }
}
