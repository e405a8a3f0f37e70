/*
 * A scanline backed by a MemoryStream that also keeps its row length in bytes.
 */
using System.IO;
using Aspose.PSD;

internal sealed class MemoryBackedScanline : ScanlineBase
{
	#region --- Fields ---

	private readonly int byteLength;

	private System.IO.MemoryStream stream;
	#endregion

	public MemoryBackedScanline(System.IO.MemoryStream stream, int bitLength, int height, int bitsPerPixel, Rectangle rectangle) : base(bitLength, height, bitsPerPixel, rectangle)
	{
		// Integer division truncates, so a bitLength of 12 gives a byteLength of 1.
		byteLength = bitLength / 8;
		this.stream = stream;
	}
}
