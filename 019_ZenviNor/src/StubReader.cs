/*
 * Replaces the header with a text contrast record built from it and consumes nothing from the
 * stream.
 */
using System.IO;

internal sealed class StubReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		TextContrastRecord record = new TextContrastRecord(header);
		new BinaryReader(stream);
		header = record;
		return true;
	}
}
