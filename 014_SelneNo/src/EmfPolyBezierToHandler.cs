using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// The class is used internally
/// Reads and writes the poly Bézier-to record.
/// </summary>
internal sealed class EmfPolyBezierToHandler : EmfRecordHandler2
{
	/// <summary>
	/// Reads record from binary data
	/// </summary>
	/// <param name="record">Record data.</param>
	/// <param name="reader">The reader.</param>
	/// <param name="options">The options</param>
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState options)
	{
		var recordType = new EmfPolyBezierTo(record);

		recordType.Bounds = RectangleSerializer.ReadRectangle(reader);
		var count = reader.ReadInt32();
		// Each point takes 8 bytes, so on a seekable stream the count may not exceed the remaining
		// length divided by 8; for example 80 remaining bytes allow at most 10 points. This
		// rejects huge counts before allocating.
		if (count < 0 || (reader.BaseStream.CanSeek && count > (reader.BaseStream.Length - reader.BaseStream.Position) / 8))
		{
			throw new InvalidDataException();
		}

		recordType.APoints = PointIO.ReadPoints(count, reader);

		record = recordType;
		return true;
	}

	/// <summary>
	/// Saves record to binary data
	/// </summary>
	/// <param name="record">Record data.</param>
	/// <param name="writer">The writer.</param>
	/// <param name="options">The options</param>
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext options)
	{
		// Assumes the record is an EmfPolyBezierTo; any other type fails with a null reference.
		var recordType = record as EmfPolyBezierTo;

		RectangleSerializer.WriteRectangle(writer, recordType.Bounds);
		// The count is written before the points, matching the layout ReadRecord expects.
		writer.Write(recordType.APoints.Length);
		PointIO.WritePoints(writer, recordType.APoints);
	}
}
