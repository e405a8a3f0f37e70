/*
 * Read wraps the incoming value in a SourceHolder2 whose source is an Int32 from the stream cast
 * to ColorValue2. Write emits that source as an Int32.
 */
using System.IO;

internal sealed class ObjectHandleSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		SourceHolder2 val = new SourceHolder2(value);
		val.SetSource((ColorValue2)reader.ReadInt32());
		value = val;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
	{
		SourceHolder2 val = value as SourceHolder2;
		writer.Write((int)val.GetSource());
	}
}
