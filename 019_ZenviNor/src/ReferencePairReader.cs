/*
 * Reads a begin-container record made of two rectangles followed by a 32-bit data size. The result
 * replaces the incoming header, and the method always reports success.
 */
using System.IO;

internal sealed class ReferencePairReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, Stream stream)
	{
		BeginContainerRecord beginContainerRecord = new BeginContainerRecord(header);
		BinaryReader binaryReader = new BinaryReader(stream);
		// The start rectangle comes before the end rectangle in the stream.
		beginContainerRecord.SetStartTag((FloatRect3)new Vector3Reader().ReadPayload(binaryReader));
		beginContainerRecord.SetEndTag((FloatRect3)new Vector3Reader().ReadPayload(binaryReader));
		beginContainerRecord.SetDataSize(binaryReader.ReadUInt32());
		header = beginContainerRecord;
		return true;
	}
}
