/// <summary>
/// Reports the IDAT chunk kind and builds an ImageChunk holding the reader's stream, that stream's
/// current position and the int argument.
/// </summary>
internal sealed class IdatChunkFactory : ChunkDecoder
{
	public IdatChunkFactory()
	{
	}

   public override ChunkKind RniFd()
	{
		return ChunkKind.IDAT;
	}

   protected override ChunkWriterBase SniFd(ChunkReader d, int v)
	{
		return new ImageChunk
		{
			d = (((ByteBuffer)d).sziFd().Position),
			v = ((ByteBuffer)d).sziFd(),
			c = v
		};
	}
}
