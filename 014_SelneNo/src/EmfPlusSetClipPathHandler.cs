using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

/// <summary>
/// Reads and writes the record that specifies that the clipping region of the
/// Graphics object is set by combining a region with the result of a path.
/// </summary>
internal sealed class EmfPlusSetClipPathHandler : EmfPlusRecordCodec
{
	/// <summary>
	/// Reads emf plus record
	/// </summary>
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext ctx)
	{
		// The generic record is wrapped in its typed form; no payload bytes are read from the
		// reader here.
		var recordTypedObject = new EmfPlusSetClipPath(record);
		// The ref parameter hands the typed record back to the caller in place of the original
		// one.
		record = recordTypedObject;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder ctx)
	{
	}
}
