/*
 * Reads a pie fill record from the stream in a fixed order: an int key, then start and sweep
 * angles as floats, then a brush whose reader is chosen by the record's extra flag.
 */
using System.IO;

internal sealed class ImageReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		FillPieRecord record = new FillPieRecord(header);
		BinaryReader reader = new BinaryReader(stream);
		record.SetKey(reader.ReadInt32());
		record.SetStartAngle(reader.ReadSingle());
		record.SetSweepAngle(reader.ReadSingle());
		// True reads the brush as a ShortVector4, false as a FloatRect3.
		if (record.GetExtraFlag())
		{
			record.SetBrush((ShortVector4)new ShortRectangleReader().ReadPayload(reader));
		}
		else
		{
			record.SetBrush((FloatRect3)new Vector3Reader().ReadPayload(reader));
		}
		header = record;
		return true;
	}
}
