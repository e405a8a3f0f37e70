/*
 * Header codec whose Read consumes no bytes and only wraps the entity in a FlagsAccessor, and
 * whose Write emits nothing.
 */
using System.IO;

internal sealed class EmptyRecordCodec : HeaderCodec
{
	public override bool Read(ref CadEntityFlags
		entity, BinaryReader reader, DecoderTables3 state)
	{
		FlagsAccessor accessor = new FlagsAccessor(entity);
		entity = accessor;
		return true;
	}

	public override void Write(CadEntityFlags
		val, BinaryWriter bin, ResourceHolder7 context)
	{
	}
}
