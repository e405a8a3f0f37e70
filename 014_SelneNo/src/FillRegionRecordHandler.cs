/// <summary>
/// Reads and writes the body of an EMF+ fill-region record, which here is a single 32-bit brush
/// identifier. Reading swaps the generic record for a typed one, and writing emits the same field.
/// </summary>
internal sealed class FillRegionRecordHandler : EmfPlusRecordSerializer {
    public FillRegionRecordHandler() {
    }
    public override bool ReadFillRegionRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion fillRegion = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion(record);
        fillRegion.BrushId = reader.ReadInt32();
        // Assigning through ref hands the caller the typed record in place of the generic one.
        record = fillRegion;
        return true;
    }
    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion fillRegion = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusFillRegion;
        writer.Write(fillRegion.BrushId);
    }
}
