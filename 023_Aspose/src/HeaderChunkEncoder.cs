/// <summary>
/// Reads a 13-byte header chunk as two 32-bit integers followed by five single bytes into a
/// HeaderRecord, throwing CacheException for any other length, and reports its chunk type as IHDR.
/// </summary>
internal sealed class HeaderChunkEncoder : PngChunk
{
	public HeaderChunkEncoder()
	{
	}

	protected override ChunkData CreateReaderWithLength(BigEndianReader2 hdr, int length)
	{
		HeaderRecord obj = new HeaderRecord();
		if (length != 13)
		{
			throw new CacheException(ResourceStrings.GetString(-1405871253));
		}
		obj.SetByteCount((uint)hdr.ReadInt32());
		obj.SetOffset((uint)hdr.ReadInt32());
		obj.SetByteOrder((byte)((ByteSource)hdr).KziFd());
		obj.SetFormat((PngColorType)((ByteSource)hdr).KziFd());
		obj.SetReserved1((byte)((ByteSource)hdr).KziFd());
		obj.SetReserved2((byte)((ByteSource)hdr).KziFd());
		obj.SetPlaneCount((byte)((ByteSource)hdr).KziFd());
		return obj;
	}

	public override NodeKind2 GetChunkType()
	{
		return NodeKind2.IHDR;
	}
}
