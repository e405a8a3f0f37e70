/*
 * Writes a UintPair2 header to a stream as its first value followed by its second.
 */
using System.IO;

internal sealed class BinaryRecordWriter4 : ValueSerializer3
{
	internal override void Write2(PacketHeader3 header, Stream stream)
	{
		// Any header that is not a UintPair2 throws InvalidCastException here.
		UintPair2 pair = (UintPair2)header;
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		binaryWriter.Write(pair.GetFirstValue());
		binaryWriter.Write(pair.GetSecondValue());
	}
}
