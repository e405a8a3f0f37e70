/// <summary>
/// Reads a set-text-color record by wrapping the incoming record in an EmfSetTextColor, filling its
/// color through RgbColorSerializer, swapping it in through the ref parameter and returning true.
/// WriteRecord expects that type and writes only the color.
/// </summary>
internal sealed class SetTextColorRecordHandler : EmfRecordHandler2
{
    public SetTextColorRecordHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        var textColor = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextColor(record);
        textColor.Argb32Color = RgbColorSerializer.ReadRgb(reader);
        record = textColor;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        var textColor = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetTextColor;
        RgbColorSerializer.WriteRgb(writer, textColor.Argb32Color);
    }
}
