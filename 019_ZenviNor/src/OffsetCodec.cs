/*
 * Reads and writes an offset pair as two 32-bit floats, X then Y. Read wraps the incoming value in
 * an OffsetPair4 and returns it through the ref parameter.
 */
using System.IO;

internal sealed class OffsetCodec : HeaderCodec
{
	public override bool Read(ref CadEntityFlags value, BinaryReader reader, DecoderTables3 tables)
	{
		OffsetPair4 pair = new OffsetPair4(value);
		pair.SetOffsetX(reader.ReadSingle());
		pair.SetOffsetY(reader.ReadSingle());
		value = pair;
		return true;
	}

	public override void Write(CadEntityFlags value, BinaryWriter writer, ResourceHolder7 resources)
	{
		OffsetPair4 pair = value as OffsetPair4;
		writer.Write((float)pair.GetOffsetX());
		writer.Write((float)pair.GetOffsetY());
	}
}
