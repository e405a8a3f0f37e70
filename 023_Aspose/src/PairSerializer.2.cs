/*
 * Writes an Int32Pair record as its two values, v() then d(), in that order.
 */
using System.IO;

internal sealed class PairSerializer : RecordWriterBase
{
	internal override void Write(Record3 record, BinaryWriter writer)
	{
		Int32Pair pair = (Int32Pair)(object)record;
		writer.Write(pair.v());
		writer.Write(pair.d());
	}
}
