/*
 * Block reader over a sized stream container, passing the block kind and zero to its base.
 */
using Aspose.PSD;

internal sealed class StreamBlockReader : BlockReaderBase
{
	public StreamBlockReader(StreamContainer container, int size) : base(container, size, ChunkKind.Block, 0)
	{
	}
}
