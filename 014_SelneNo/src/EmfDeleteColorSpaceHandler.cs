/// <summary>
/// Reads and writes the body of an EMF delete-color-space record, which is a single Int32 stored in
/// IhCS. TryRead wraps the generic record in the typed record and replaces the caller's reference
/// with it, so later code sees the typed record.
/// </summary>
internal sealed class EmfDeleteColorSpaceHandler : EmfRecordHandler2 {
    public override bool TryRead(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, System.IO.BinaryReader b, EmfPlusObjectState c) {
        var emfDeleteColorSpace = new SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace(a);
        emfDeleteColorSpace.IhCS = b.ReadInt32();
        a = emfDeleteColorSpace;
        return true;
    }

    public override void Write(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, System.IO.BinaryWriter b, RecordWriteContext c) {
        var emfDeleteColorSpace = new SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace(a);
        b.Write(emfDeleteColorSpace.IhCS);
    }
}
