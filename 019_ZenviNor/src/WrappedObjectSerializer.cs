/*
 * Read wraps the incoming value in a new SizeHolder2 that holds a freshly read size and replaces
 * the value with it. Write casts the value to SizeHolder2 and writes that size back.
 */
using System.IO;

internal sealed class WrappedObjectSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		SizeHolder2 holder = new SizeHolder2(value);
		holder.SetSize(SizeSerializer.ReadSize(reader));
		value = holder;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
	{
		SizeHolder2 holder = value as SizeHolder2;
		SizeSerializer.WriteSize(writer, holder.GetSize());
	}
}
