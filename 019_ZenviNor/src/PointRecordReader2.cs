/*
 * Reads two consecutive little-endian Int32 values, storing the first as primary and the second as
 * secondary in a new IntPair4.
 */
using System.IO;
internal sealed class PointRecordReader2 : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		IntPair4 result = new IntPair4();
		result.SetPrimary(reader.ReadInt32());
		result.SetSecondary(reader.ReadInt32());
		return result;
	}
}
