/// <summary>
/// Carries a block of pixels as raw bytes, a separate alpha byte array, an alpha flag, a pixel
/// format and a row stride, all fixed at construction. The arrays are handed out by reference, so
/// callers share the same buffers and can change them.
/// </summary>
internal sealed class PixelBlockData
{
	private readonly byte[] rawData;
	private readonly byte[] alphaData;
	private readonly bool hasAlpha;
	private readonly PixelCategory pixelFormat;
	private readonly int stride;
	public PixelBlockData(byte[] rawData, byte[] alphaData, bool hasAlpha, PixelCategory pixelFormat, int stride)
	{
		this.rawData = rawData;
		this.alphaData = alphaData;
		this.hasAlpha = hasAlpha;
		this.pixelFormat = pixelFormat;
		this.stride = stride;
	}

	public byte[] GetRawData()
	{
		return rawData;
	}

	public byte[] GetAlphaData()
	{
		return alphaData;
	}

	public bool HasAlpha()
	{
		return hasAlpha;
	}

	internal PixelCategory GetPixelFormat()
	{
		return pixelFormat;
	}

	internal int GetStride()
	{
		return stride;
	}
}
