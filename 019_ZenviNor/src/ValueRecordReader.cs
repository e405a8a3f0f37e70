/*
 * Reads eight bytes as two Int32 values, first then second, into an IntPair payload.
 */
using System.IO;

internal sealed class ValueRecordReader : RecordParserBase
{
	override internal global::KindedBase ReadPayload(global::System.IO.BinaryReader r)
    {
		IntPair record = new IntPair();
		record.SetFirstValue(r.ReadInt32());
		record.SetSecondValue(r.ReadInt32());
		return record;
    }
}
