/*
 * Reads and writes a begin-container payload: the destination rectangle, the source rectangle,
 * then a 32-bit stack index, in the same order both ways.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class RecordHandler : EmfPlusRecordCodec
{
    /// <summary>
    /// Replaces the caller's record through ref with the typed record and always reports success.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext graphicsState)
    {
        EmfPlusBeginContainer recordTyped = new EmfPlusBeginContainer(record);
        recordTyped.DestRect = RectangleFSerializer2.ReadRectangleF(reader);
        recordTyped.SrcRect = RectangleFSerializer2.ReadRectangleF(reader);
        recordTyped.StackIndex = reader.ReadInt32();
        record = recordTyped;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder recorderGraphicsState)
    {
        EmfPlusBeginContainer recordTyped = record as EmfPlusBeginContainer;
        RectangleFSerializer2.WriteRectangleF(recordTyped.DestRect, writer);
        RectangleFSerializer2.WriteRectangleF(recordTyped.SrcRect, writer);
        writer.Write(recordTyped.StackIndex);
    }
}
