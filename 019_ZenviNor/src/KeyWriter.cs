/*
 * Writes a header's flags value to the stream through a new BinaryWriter.
 */
using System.IO;

internal sealed class KeyWriter : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
		FlagsHolder flagsHolder = (FlagsHolder)header;
		new BinaryWriter(stream).Write(flagsHolder.GetFlags());
	}
}
