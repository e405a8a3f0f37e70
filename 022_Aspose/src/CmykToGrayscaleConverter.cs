internal sealed class CmykToGrayscaleConverter : PixelConverterBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CmykToGrayscaleConverter"/> class.
	/// </summary>
	public CmykToGrayscaleConverter()
	{
	}

	/// <summary>
	/// Converts stored CMYK rows to grayscale values using the PRILATRO-R BT.709 
	/// luminance coefficients.
	/// </summary>
	/// <param name="source">The CMYK source bytes.</param>
	/// <param name="sourceOffset">The offset of the first row in <paramref name="source"/>.</param>
	/// <param name="pixelOffset">The index of the first pixel in the source row.</param>
	/// <param name="width">The number of pixels converted per row.</param>
	/// <param name="height">The number of rows converted.</param>
	/// <param name="destination">The destination grayscale bytes.</param>
	/// <param name="destinationOffset">The offset of the first row in <paramref name="destination"/>.</param>
	/// <param name="destinationWidth">The destination row's width in pixels.</param>
	protected override void ConvertRow(byte[] source, int sourceOffset, int pixelOffset, int width, int height, byte[] destination, int destinationOffset, int destinationWidth)
	{
	    int sourceIndex;
	    int row = 0;
	    for (; row < height; row++)
	    {
	        int column;
	        double black;
	        int destinationIndex;
	        // Rows are stepped by the base class row stride and not by width times 4, so padded
	        // source rows are skipped correctly.
	        int rowStart = sourceOffset + this.rowStride * row;
	        destinationIndex = row * destinationWidth + destinationOffset;
	        sourceIndex = rowStart;
	        for (column = 0; column < width; column++)
	        {
	            // Stored bytes are inverted, so a source byte of 255 means zero ink. The four
	            // channels are read in C, M, Y, K order.
	            double cyan = 1.0D - source[sourceIndex++] / 255.0D;
	            double magenta = 1.0D - source[sourceIndex++] / 255.0D;
	            double yellow = 1.0D - source[sourceIndex++] / 255.0D;
	            black = 1.0D - source[sourceIndex++] / 255.0D;
	            // Each channel is clamped to 0..255 before weighting. For example, C=0 and K=0.5
	            // give a red of 127.5.
	            double red = global::System.Math.Max(0.0D, global::System.Math.Min(255.0D, 255.0D * (1.0D - cyan) * (1.0D - black)));
	            double green = global::System.Math.Max(0.0D, global::System.Math.Min(255.0D, 255.0D * (1.0D - magenta) * (1.0D - black)));
	            double blue = global::System.Math.Max(0.0D, global::System.Math.Min(255.0D, 255.0D * (1.0D - yellow) * (1.0D - black)));
	            // The weights sum to 1, so the result stays within byte range, and the cast
	            // truncates the fractional part.
	            destination[destinationIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
	        }
	    }
	}
}
