/*
 * Skips EMF records it does not interpret by moving past their body, and on write only sets the
 * context's color mode to Unknown.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class UnknownRecordHandler : EmfRecordHandler2 {
	
	public UnknownRecordHandler() : 
			base() {
	}
	
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state) {
		bool result = true;
		// Size includes the 8 bytes of type and size already read, so Size - 8 is the body left to
		// skip.
		int skip = (record.Size - 8);
		reader.BaseStream.Position = (reader.BaseStream.Position + skip);
		return result;
	}
	
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context) {
		context.ColorMode = BitmapStorageKind.Unknown;
	}
}
