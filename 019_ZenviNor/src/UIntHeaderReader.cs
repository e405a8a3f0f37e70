/// <summary>
/// Replaces the header with a UintKeyObject built from it, whose container tag is one unsigned
/// 32-bit value read from the stream; it returns true whenever the read succeeds.
/// </summary>
internal sealed class UIntHeaderReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
	{
		UintKeyObject keyObject = new UintKeyObject(header);
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
		keyObject.SetContainerTag(binaryReader.ReadUInt32());
		header = keyObject;
		return true;
	}
}
