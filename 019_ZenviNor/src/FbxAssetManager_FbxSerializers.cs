/*
 * Supplies three RecordSerializer4 implementations. Each Read wraps the incoming property in a
 * specific holder type, fills it from the reader, replaces the caller's reference through ref and
 * returns true. Each Write casts the property back to that holder type and writes the same fields
 * in the same order, so Write expects an object produced by the matching Read.
 */
using System.IO;

internal sealed class TkoSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 property, BinaryReader reader, DecoderTables3 context)
	{
		TargetHolder6 holder = new TargetHolder6(property);
		holder.SetTarget(HeaderSerializer6.ReadHeader(reader));
		property = holder;
		return true;
	}

	public override void Write(ImageWrapper2 prop, BinaryWriter writer, ResourceHolder7 context)
	{
		TargetHolder6 holder = prop as TargetHolder6;
		HeaderSerializer6.WriteHeader(writer, holder.GetTarget());
	}
}

internal sealed class DpiSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 property, BinaryReader reader, DecoderTables3 context)
	{
		RegionState region = new RegionState(property);
		region.SetBounds(RectangleIO.ReadRect(reader));
		// The offset read here is passed to ReadRectangles when the rectangle list is decoded.
		region.SetOffset(reader.ReadInt32());
		region.SetLimit(reader.ReadInt32());
		region.SetStyle(RectangleListSerializer.ReadRectangles(reader, region.GetOffset()));
		property = region;
		return true;
	}

	public override void Write(ImageWrapper2 prop, BinaryWriter writer, ResourceHolder7 context)
	{
		RegionState region = prop as RegionState;
		byte[] data;
		// Serializes the rectangles to memory first so their byte length is known before the
		// offset field is written ahead of them.
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				RectangleListSerializer.WriteRectangles(binaryWriter, region.GetStyle());
				binaryWriter.Flush();
				data = memoryStream.ToArray();
			}
		}
		// Stores the measured length back on the region, so the written offset always matches the
		// bytes that follow.
		region.SetOffset(data.Length);
		RectangleIO.WriteRect(writer, region.GetBounds());
		writer.Write(region.GetOffset());
		writer.Write(region.GetLimit());
		writer.Write(data, 0, data.Length);
	}
}

internal sealed class AciiSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 property, BinaryReader reader, DecoderTables3 context)
	{
		IntHolder holder = new IntHolder(property);
		// The color value is kept in the holder's count field and written back from there.
		holder.SetCount(ColorIo.ReadArgbColor(reader));
		property = holder;
		return true;
	}

	public override void Write(ImageWrapper2 prop, BinaryWriter writer, ResourceHolder7 context)
	{
		IntHolder holder = prop as IntHolder;
		ColorIo.WriteRgbColor(writer, holder.GetCount());
	}
}
