/*
 * Handles the body of the record that sets the window origin, which is a single point. Reading
 * swaps the generic record passed by ref for the typed one. Writing emits only the point.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfSetWindowOrgExHandler : EmfRecordHandlerBase {
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryReader reader, ReadContext context) {
		var result = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowOrgEx(record);
		result.Origin = PointSerializer.ReadPoint(reader);
		// Callers see the typed record through the ref parameter; true reports that the read
		// succeeded.
		record = result;
		return true;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, ConfigHolder config) {

		var result = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetWindowOrgEx;
		PointSerializer.WritePoint(writer, result.Origin);
	}
}
