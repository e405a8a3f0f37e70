/// <summary>
/// Handles the EMF+ set-compositing-quality record without reading or writing any body bytes.
/// Reading only wraps the generic record in the typed one, and writing emits nothing.
/// </summary>
internal sealed class EmfPlusSetCompositingQualityHandler : EmfPlusRecordSerializer {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryReader b, EmfPlusObjectState c) {
        var emfPlusSetCompositingQuality = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetCompositingQuality(a);
        a = emfPlusSetCompositingQuality;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord a, System.IO.BinaryWriter b, RecordWriteContext c) {
    }
}
