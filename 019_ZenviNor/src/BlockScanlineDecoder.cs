/// <summary>
/// Holds the PNG header, width, height and bytes-per-pixel given at construction, for a block-based
/// scanline buffer transform.
/// </summary>
internal sealed class BlockScanlineDecoder : IBufferTransform
{
	private readonly PngHeader3 header;

	private readonly int width;

	private readonly int height;

	private readonly int bytesPerPixel;

	public BlockScanlineDecoder(PngHeader3 a, int b, int c, int g)
	{
		header = a;
		width = b;
		height = c;
		bytesPerPixel = g;
	}
}
