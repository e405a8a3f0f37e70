/*
 * Writes a header record as four values, the first read through its FileHeaderBase view, then a
 * fifth narrowed to ushort.
 */
using System.IO;

internal sealed class HeaderSerializer : WriterBase
{
	public HeaderSerializer()
	{
	}

	internal override void LUFiFd(BinaryWriter writer, Record record)
	{
		var								header				= (aUZ)record;
		writer.Write(((FileHeaderBase)header).d());
		writer.Write(header.d());
		writer.Write(header.v());
		writer.Write(header.jun());
		writer.Write((ushort)header.juo());
	}
}
