/*
 * Reads an EMF draw-escape record, replacing the generic record with an EmfDrawEscape holding the
 * escape code, declared byte count and payload; writing produces nothing and only marks the
 * context as unsupported.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;
using System;
using System.IO;

internal sealed class EmfDrawEscapeHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext optionalData)
    {
        EmfDrawEscape escapeRecord = new EmfDrawEscape(record);
        escapeRecord.IEscape = (WmfMetafileEscapes)reader.ReadInt32();
        escapeRecord.CjIn = reader.ReadInt32();
        escapeRecord.Data = reader.ReadBytes(GetReadableCount(reader, escapeRecord.CjIn));
        record = escapeRecord;
        return true;
    }

    private static int GetReadableCount(BinaryReader reader, int count)
    {
        // A negative count reads nothing, and on a seekable stream the count is capped at the
        // bytes left, so 100 with 40 remaining reads 40.
        int result = Math.Max(0, count);
        Stream stream = reader.BaseStream;
        if (stream.CanSeek)
        {
            long remaining = Math.Max(0L, stream.Length - stream.Position);
            result = (int)Math.Min(result, remaining);
        }
        return result;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder optionalData)
    {
        optionalData.Value = ContextState.Unsupported;
    }
}
