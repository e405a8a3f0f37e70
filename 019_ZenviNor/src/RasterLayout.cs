/// <summary>
/// Passes bytes through unchanged; samples per pixel are extraSampleCount + 3, and position is
/// width × height × samples computed in long.
/// </summary>
internal sealed class RasterLayout : TiffTileLayout, IByteCodec
{
	public byte[] Encode(byte[] data)
	{
		return data;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetSamplesPerPixel()
	{
		return 1 + extraSampleCount + 2;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public long GetPosition()
	{
		return (long)imageWidth * imageHeight * GetSamplesPerPixel();
	}
}
