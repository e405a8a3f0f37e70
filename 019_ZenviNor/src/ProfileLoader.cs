/*
 * Replaces the incoming header with an EmfPlusHeaderState that wraps it and is filled from four
 * 32-bit stream values.
 */
using System.IO;

internal sealed class ProfileLoader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 zv, Stream inputFile)
	{
		EmfPlusHeaderState m = new EmfPlusHeaderState(zv);
		BinaryReader binaryReader = new BinaryReader(inputFile);
		m.SetPayload(new EmfPlusHeaderRecord());
		// The reads are order-dependent: payload value, flags, kind, then size, 16 bytes in total.
		m.GetPayload().NotifyChanged(binaryReader.ReadInt32());
		m.SetFlags(binaryReader.ReadUInt32());
		m.SetKind(binaryReader.ReadInt32());
		m.SetSize(binaryReader.ReadInt32());
		zv = m;
		return true;
	}
}
