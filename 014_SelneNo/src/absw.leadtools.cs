/// <summary>
/// Reads and writes the draw-string record: brush id, format id, character count, layout rectangle
/// and text, with DataSize deciding how far reading advances.
/// </summary>
internal sealed class EmfPlusDrawStringHandler : EmfPlusRecordSerializer
{
    public EmfPlusDrawStringHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString drawString =
            new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString(record);
        long start = reader.BaseStream.Position;
        drawString.BrushId = reader.ReadInt32();
        drawString.FormatId = reader.ReadInt32();
        drawString.Length = reader.ReadInt32();
        drawString.LayoutRect = RectangleFIo.ReadRectangleF(reader);
        drawString.StringData = BinaryHelpers.ReadUnicodeString(drawString.Length, reader);
        // Skips whatever DataSize covers beyond the fields read, so the next record starts at the
        // right place; DataSize 40 with 36 bytes read skips 4.
        int remaining = drawString.DataSize - (int) (reader.BaseStream.Position - start);
        reader.BaseStream.Seek(remaining, System.IO.SeekOrigin.Current);
        record = drawString;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer,
        RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString drawString =
            record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusDrawString;
        writer.Write(drawString.BrushId);
        writer.Write(drawString.FormatId);
        writer.Write(drawString.Length);
        RectangleFIo.WriteRectangleF(drawString.LayoutRect, writer);
        BinaryHelpers.WriteUnicodeString(drawString.StringData, writer);
        // Pads the output to a 4-byte boundary after the variable-length text.
        BinaryHelpers.AlignWriter(writer, 4);
    }
}
