/*
 * Two EMF record handlers turn a generic record into a typed one on read and write its payload
 * back. Reading replaces the caller's record through the ref parameter with a typed record built
 * from it, then fills its fields from the reader; writing emits the same fields in the same order.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// EMF record: fill path.
/// </summary>
internal sealed class EmfFillPathSerializer : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        EmfFillPath fill = new EmfFillPath(record);
        fill.Bounds = RectangleIO.ReadRectangle(reader);
        record = fill;
        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder context)
    {
        EmfFillPath fill = record as EmfFillPath;
        RectangleIO.WriteRectangle(writer, fill.Bounds);
    }
}

/// <summary>
/// EMF record: create colorspace.
/// </summary>
internal sealed class EmfCreateColorSpaceSerializer : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        EmfCreateColorSpace create = new EmfCreateColorSpace(record);
        // The handle is read as a 32-bit integer before the log color space, matching the write
        // order below.
        create.IhCS = reader.ReadInt32();
        create.Lcs = LogColorSpaceSerializer.ReadLogColorSpace(reader);
        record = create;
        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder context)
    {
        // A record of another type is wrapped in a new EmfCreateColorSpace built from it instead
        // of being left null.
        EmfCreateColorSpace create = record as EmfCreateColorSpace ?? new EmfCreateColorSpace(record);
        writer.Write(create.IhCS);
        LogColorSpaceSerializer.WriteLogColorSpace(writer, create.Lcs);
    }
}
