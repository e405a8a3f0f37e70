/*
 * Lazily loaded DjVu chunk that reports its type as Antz.
 */
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

internal sealed class AntzChunkReader : LazyChunkContainer
{
	private AntzChunkReader()
	{
	}

	public AntzChunkReader(ChunkReader parentInspector, DjvuChunk info, SelneNo.FileFormats.Djvu.DjvuImage djvu)
		: base(parentInspector, info, djvu)
	{
	}

	public override ChunkTypes GetChunkType()
	{
		return ChunkTypes.Antz;
	}

	protected override ChunkReader OpenStream(long parentPosition)
	{
		// Chains two calls on the base reader: first with the parent position, then with this
		// chunk's flags.
		return GetReader().bqny(parentPosition).bqnj(GetFlags());
	}
}
