/*
 * Reads and writes a clip region as a rectangle, a 32-bit point count and that many points. Read
 * replaces the passed record with a ClipRegion3 built from it, and Write expects a ClipRegion3.
 */
using System.IO;

internal sealed class RecordSerializer11 : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
	{
		ClipRegion3 region = new ClipRegion3(record);
		region.SetBounds(RectangleIO.ReadRect(reader));
		int cnt = reader.ReadInt32();
		Stream input = reader.BaseStream;
		// A negative count is rejected, and on seekable streams so is a count above the bytes
		// left, before any points are read.
		if (cnt < 0 || (input.CanSeek && cnt > input.Length - input.Position))
		{
			throw new EndOfStreamException();
		}
		region.SetCorners(PointIO.ReadPoints(cnt, reader));
		record = region;
		return true;
	}

	public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
	{
		ClipRegion3 region = record as ClipRegion3;
		RectangleIO.WriteRect(writer, region.GetBounds());
		writer.Write(region.GetCorners().Length);
		PointIO.WritePoints(writer, region.GetCorners());
	}
}
