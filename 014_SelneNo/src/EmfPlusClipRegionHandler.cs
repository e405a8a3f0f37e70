/*
 * Replaces a generic EMF+ record with an EmfPlusSetClipRegion built from it, returned through the
 * ref parameter; reading always succeeds and consumes nothing from the reader.
 */
using SelneNo;
using System.IO;
internal sealed class EmfPlusClipRegionHandler : EmfPlusRecordCodec {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetClipRegion clipRegion = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetClipRegion(record);
        record = clipRegion;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder config) {
    }
}
