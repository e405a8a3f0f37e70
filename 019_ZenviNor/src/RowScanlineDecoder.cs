/// <summary>
/// Holds the PNG header, row width and bytes-per-pixel, for a row-based scanline buffer transform.
/// </summary>
internal sealed class RowScanlineDecoder : IBufferTransform
{
	private readonly PngHeader3 header;

	private readonly int width;

	private readonly int bytesPerPixel;

	public RowScanlineDecoder(PngHeader3 a, int b, int c)
	{
		header = a;
		width = b;
		bytesPerPixel = c;
	}
}
