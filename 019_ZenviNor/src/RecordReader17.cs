/*
 * Reads a colour entry as four consecutive bytes, stored in alpha, red, green, blue order.
 */
using System.IO;

internal sealed class RecordReader17 : EntryReaderBase
{
	internal override RecordBase7 ReadEntry(BinaryReader streamReader)
	{
		PackedColor result = new PackedColor();
		result.SetAlpha(streamReader.ReadByte());
		result.SetRed(streamReader.ReadByte());
		result.SetGreen(streamReader.ReadByte());
		result.SetBlue(streamReader.ReadByte());
		return result;
	}
}
