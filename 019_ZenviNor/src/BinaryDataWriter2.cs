/*
 * Writes a UintKeyObject's container tag, and nothing else, to the given stream with a
 * BinaryWriter.
 */
using System.IO;

internal sealed class BinaryDataWriter2 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 item, Stream stream)
	{
		UintKeyObject record = (UintKeyObject)item;
		new BinaryWriter(stream).Write(record.GetContainerTag());
	}
}
