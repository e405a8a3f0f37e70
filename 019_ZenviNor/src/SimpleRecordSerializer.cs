/*
 * Reads and writes a ViewBounds2 record as a rectangle followed by an origin point and an anchor
 * point, in that same order both ways.
 */
using System.IO;

internal sealed class SimpleRecordSerializer : RecordSerializer4
{
	/// <summary>
	/// The incoming record is wrapped in a new ViewBounds2, which replaces it in the caller's
	/// reference, and the method returns true.
	/// </summary>
	public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
	{
		ViewBounds2 bounds = new ViewBounds2(record);
		bounds.SetBounds(RectangleIO.ReadRect(reader));
		bounds.SetOrigin(ArrayIo2.ReadPoint(reader));
		bounds.SetAnchor(ArrayIo2.ReadPoint(reader));
		record = bounds;
		return true;
	}

	public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
	{
		ViewBounds2 bounds = record as ViewBounds2;
		RectangleIO.WriteRect(writer, bounds.GetBounds());
		ArrayIo2.WritePoint(writer, bounds.GetOrigin());
		ArrayIo2.WritePoint(writer, bounds.GetAnchor());
	}
}
