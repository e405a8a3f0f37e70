/// <summary>
/// Reading swaps the generic record for an EmfPlusResetWorldTransform built from it, consumes no
/// bytes from the reader and reports success. Writing emits nothing.
/// </summary>
internal sealed class EmfPlusResetWorldTransformHandler : EmfPlusRecordCodec {
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context) {
		var resetRecord = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusResetWorldTransform(record);
		record = resetRecord;
		return true;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder config) {
	}
}
