/// <summary>
/// Unpacks 4-bit indexed rows into ARGB pixels. Each source byte holds two palette indices, and
/// every index is mapped through aptk().GetArgb32Color into a row-major output of
/// workingRectangle.Width entries per row. IsRawDataAvailable always reports false.
/// </summary>
internal sealed class FourBitImageLoader : IndexedImageLoader
{
	public override bool IsRawDataAvailable
	{
		get
		{
			return false;
		}
	}

	public FourBitImageLoader(BmpFile streamSource, Aspose.PSD.StreamContainer streamContainer, Aspose.PSD.IColorPalette palette, Aspose.PSD.LoadOptions loadOptions)
		: base(streamSource, streamContainer, palette, loadOptions)
	{
	}

	public override void ReadFourBitRows(int[] imageData, byte[] rowDateBytes, Aspose.PSD.Rectangle workingRectangle, int rowSize)
	{
		for (int y = 0; y < workingRectangle.Height; y++)
		{
			int pixelOffset = workingRectangle.Width * y;
			int rowOffset = rowSize * y;
			int startParity = workingRectangle.X % 2;
			for (int x = 0; x < workingRectangle.Width; x++)
			{
				// An odd X starts in a low nibble. For X=3, x=0 uses shift 0 in byte 0, and x=1
				// uses shift -4+8=4 in byte 1.
				int shift = (1 - x % 2 - startParity) * 4;
				if (shift < 0)
				{
					shift += 8;
				}
				int byteIndex = (x + startParity) / 2;
				int colorIndex = rowDateBytes[rowOffset + byteIndex] >> shift & 0xF;
				imageData[pixelOffset + x] = aptk().GetArgb32Color(colorIndex);
			}
		}
	}
}
