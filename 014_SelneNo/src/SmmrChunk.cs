/*
 * Djvu chunk that adds nothing to DjvuChunk except reporting ChunkTypes.Smmr. Its public
 * constructor hands the reader, parent chunk and image to the base.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.Djvu)]
internal sealed class SmmrChunk : DjvuChunk
{
	[DefaultConstructor]
	private protected SmmrChunk()
	{
	}

	public SmmrChunk(ChunkReader rawDataReader, DjvuChunk dataChunk, DjvuImage image)
		: base(rawDataReader, dataChunk, image)
	{
	}

	public override ChunkTypes GetChunkType()
	{
		return ChunkTypes.Smmr;
	}
}
