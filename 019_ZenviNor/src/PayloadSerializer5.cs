/*
 * Serializes one color value. Read wraps the incoming record in an IntValueHolder2 holding an ARGB
 * color from the stream and replaces the caller's reference with it. Write requires that holder
 * type and writes its value through ColorIo.WriteRgbColor.
 */
using System.IO;

internal sealed class PayloadSerializer5 : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 record, BinaryReader reader, DecoderTables3 tables)
	{
		IntValueHolder2 holder = new IntValueHolder2(record);
		holder.SetValue(ColorIo.ReadArgbColor(reader));
		record = holder;
		return true;
	}

	public override void Write(ImageWrapper2 record, BinaryWriter writer, ResourceHolder7 resources)
	{
		IntValueHolder2 holder = record as IntValueHolder2;
		ColorIo.WriteRgbColor(writer, holder.GetValue());
	}
}
