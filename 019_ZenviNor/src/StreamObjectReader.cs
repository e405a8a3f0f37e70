/// <summary>
/// Reads one little-endian UInt32 key and replaces the header with a HashKeyItem carrying it.
/// </summary>
internal sealed class StreamObjectReader : StreamHeaderCodec
{
	internal override bool ReadInto(ref PacketHeader3 header, System.IO.Stream stream)
	{
		HashKeyItem item = new HashKeyItem(header);
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
		item.SetKey(binaryReader.ReadUInt32());
		header = item;
		return true;
	}
}
