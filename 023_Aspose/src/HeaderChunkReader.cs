/// <summary>
/// Decodes an IHDR chunk into a HeaderChunk2. Any length other than 13 is rejected with
/// ChunkFormatException; otherwise it reads two values via iho() and then five single bytes in
/// fixed order, casting the second byte to ColorType.
/// </summary>
internal sealed class HeaderChunkReader : ChunkDecoder
{
	public HeaderChunkReader()
	{
	}

	protected override ChunkWriterBase ReadChunk(ChunkReader reader, int length)
	{
		HeaderChunk2 header = new HeaderChunk2();
		if (length != 13)
		{
			throw new ChunkFormatException(ResourceCache.Lookup(596830880));
		}
		header.v((uint)reader.iho());
		header.d((uint)reader.iho());
		header.d((byte)((ByteBuffer)reader).sziFd());
		header.d((ColorType)((ByteBuffer)reader).sziFd());
		header.v((byte)((ByteBuffer)reader).sziFd());
		header.c((byte)((ByteBuffer)reader).sziFd());
		header.t((byte)((ByteBuffer)reader).sziFd());
		return header;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ChunkKind ChunkType()
	{
		return ChunkKind.IHDR;
	}
}
