/*
 * Serializes a viewport record as a rectangle, an Int32 point count and then the points; Write
 * emits the same layout that Read consumes.
 */
using System.IO;

internal sealed class TypeSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		ViewportBounds viewport = new ViewportBounds(value);
		viewport.SetBounds(RectangleIO.ReadRect(reader));
		int length = reader.ReadInt32();
		Stream stream = reader.BaseStream;
		// Rejects negative counts and, on seekable streams, counts larger than the bytes left.
		if (length < 0 || (stream.CanSeek && length > stream.Length - stream.Position))
		{
			throw new InvalidDataException();
		}
		viewport.SetPoints(PointIO.ReadPoints(length, reader));
		value = viewport;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
	{
		ViewportBounds viewport = value as ViewportBounds;
		RectangleIO.WriteRect(writer, viewport.GetBounds());
		writer.Write(viewport.GetPoints().Length);
		PointIO.WritePoints(writer, viewport.GetPoints());
	}
}
