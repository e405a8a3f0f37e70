/*
 * Reads an EmfMoveToEx record body as a single point stored in Offset, replacing the generic
 * record, and writes that point back out.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

#region Classes

/// <summary>
/// EmfMoveToEx handler.
/// </summary>
internal sealed class MoveToExRecordHandler : EmfRecordHandler2
{

	public MoveToExRecordHandler()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		var emrRecord = new EmfMoveToEx(record);
		emrRecord.Offset = PointIO.ReadPoint(reader);
		record = emrRecord;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		// Writing expects the record to be an EmfMoveToEx.
		var emrMoveToEx = record as EmfMoveToEx;
		PointIO.WritePoint(writer, emrMoveToEx.Offset);
	}
}

#endregion
