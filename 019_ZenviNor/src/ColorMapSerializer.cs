/*
 * Read builds a SizeHolder around the incoming image value with a size read from the stream, and
 * Write emits that holder's size back.
 */
using System.IO;

internal sealed class ColorMapSerializer : RecordSerializer4
{
	public override bool Read(ref ImageWrapper2 value, BinaryReader reader, DecoderTables3 tables)
	{
		SizeHolder sizeHolder = new SizeHolder(value);
		sizeHolder.SetSize(SizeSerializer.ReadSize(reader));
		value = sizeHolder;
		return true;
	}

	public override void Write(ImageWrapper2 value, BinaryWriter writer, ResourceHolder7 resources)
	{
		SizeHolder sizeHolder = value as SizeHolder;
		SizeSerializer.WriteSize(writer, sizeHolder.GetSize());
	}
}
