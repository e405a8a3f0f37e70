/*
 * Reads two unsigned 32-bit values, cast without validation to BaseKind and SubKind, and then a
 * signed 32-bit rank into a new CompositeKey9.
 */
using System.IO;

internal sealed class TripleFieldReader : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		CompositeKey9 key = new CompositeKey9();
		key.SetBaseKind((BaseKind)reader.ReadUInt32());
		key.SetSubKind((SubKind)reader.ReadUInt32());
		key.SetRank(reader.ReadInt32());
		return key;
	}
}
