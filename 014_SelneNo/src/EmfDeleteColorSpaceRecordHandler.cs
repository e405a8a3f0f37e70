/// <summary>
/// Reads and writes the body of an EMF delete-color-space record, which is a single 32-bit color
/// space handle index.
/// </summary>
internal sealed class EmfDeleteColorSpaceRecordHandler : EmfRecordHandlerBase {
	/// <summary>
	/// Replaces the record passed by ref with a typed record built from it; always returns true.
	/// </summary>
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context) {
		SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace result = new SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace(record);
		result.IhCS = reader.ReadInt32();
		record = result;
		return true;
	}

	/// <summary>
	/// Writes only the handle value; the record header isn't written here.
	/// </summary>
	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config) {
		SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace result = new SelneNo.FileFormats.Emf.Emf.Records.EmfDeleteColorSpace(record);
		writer.Write(result.IhCS);
	}
}
