/*
 * Read wraps the incoming flags in a ByteFlagAccessor without reading any bytes, and Write emits
 * nothing.
 */
using System.IO;

internal sealed class PlaceholderSerializer : HeaderCodec
{
	public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
	{
		ByteFlagAccessor value = new ByteFlagAccessor(flags);
		flags = value;
		return true;
	}

	public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
	{
	}
}
