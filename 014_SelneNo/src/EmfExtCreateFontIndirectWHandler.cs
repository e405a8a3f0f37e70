/// <summary>
/// Reads and writes the body of an EMF ExtCreateFontIndirectW record: the font object index, then a
/// logical font in either a plain or an extended layout. ReadRecord replaces the passed record with
/// the typed one, and WriteRecord writes the same two fields back.
/// </summary>
internal sealed class EmfExtCreateFontIndirectWHandler : EmfRecordHandler2
{
    public EmfExtCreateFontIndirectWHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW emfExtCreateFontIndirectW = new SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW(record);
        emfExtCreateFontIndirectW.IhFonts = reader.ReadInt32();
        // The layout is chosen from the record size. Size 104 leaves 92, which is at most 320, so
        // the plain reader runs. Size 344 leaves 332, so the extended reader runs.
        SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFont elw = ((emfExtCreateFontIndirectW.Size - 12 <= 320) ? EmfLogFontIO.ReadLogFont(reader) : EmfLogFontExSerializer.ReadLogFont(reader));
        emfExtCreateFontIndirectW.Elw = elw;
        record = emfExtCreateFontIndirectW;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW emfExtCreateFontIndirectW = record as SelneNo.FileFormats.Emf.Emf.Records.EmfExtCreateFontIndirectW;
        writer.Write(emfExtCreateFontIndirectW.IhFonts);
        SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFont elw = emfExtCreateFontIndirectW.Elw;
        // On writing, the layout follows the runtime type of Elw, not the record size.
        if (elw is SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontEx)
        {
            EmfLogFontExSerializer.WriteLogFont(writer, elw as SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontEx);
        }
        else
        {
            EmfLogFontIO.WriteLogFont(writer, elw);
        }
    }
}
