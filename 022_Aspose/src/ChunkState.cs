/// <summary>
/// Bundles size, offsets, tile size, a segment header, component records and raw bytes as private
/// fields.
/// </summary>
internal sealed class ChunkState
{
	private uint width;

	private uint height;

	private uint offsetX;

	private uint offsetY;

	private uint tileWidth;

	private uint tileHeight;

	private SegmentHeader header;

	private ComponentInfo[] components;

	private byte[] data;

	public ChunkState()
	{
	}
}
