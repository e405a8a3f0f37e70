/*
 * Read replaces the value with a BoundedShortValue wrapping it and returns true without reading
 * any bytes.
 */
using System.IO;
internal sealed class ObjectConverter2 : HeaderCodec
{
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
	{
		BoundedShortValue bounded = new BoundedShortValue(value);
		value = bounded;
		return true;
	}

	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resources)
	{
	}
}
