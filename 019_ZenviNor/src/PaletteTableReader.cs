/*
 * Reads four consecutive 256-byte blocks, in order, into a QuadBlobRecord. ReadBytes may return
 * fewer bytes if the stream ends early.
 */
using System.IO;

internal sealed class PaletteTableReader : RecordParserBase
{
	internal override KindedBase ReadPayload(BinaryReader reader)
	{
		QuadBlobRecord record = new QuadBlobRecord();
		record.SetFirstBlock(reader.ReadBytes(256));
		record.SetSecondBlock(reader.ReadBytes(256));
		record.SetThirdBlock(reader.ReadBytes(256));
		record.SetFourthBlock(reader.ReadBytes(256));
		return record;
	}
}
