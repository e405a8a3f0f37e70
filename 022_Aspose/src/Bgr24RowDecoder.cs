using Aspose.PSD;

/// <summary>
/// Loads 24-bit RGB rows as ARGB pixels.
/// </summary>
internal sealed class Bgr24RowDecoder : IndexedImageLoader
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Bgr24RowDecoder" /> class.
	/// </summary>
	/// <param name="bmpFile">The source file.</param>
	/// <param name="compressedStream">The compressed stream.</param>
	/// <param name="loadOptions">The load options.</param>
	public Bgr24RowDecoder(BmpFile bmpFile, Aspose.PSD.StreamContainer compressedStream, LoadOptions loadOptions)
		: base(bmpFile, compressedStream, null, loadOptions)
	{
	}

	/// <summary>
	/// Converts the raw data to color default data.
	/// </summary>
	/// <param name="data">The target data array.</param>
	/// <param name="rawData">The raw data.</param>
	/// <param name="rectangle">The target area.</param>
	/// <param name="pad">The row padding.</param>
	public override void LoadArgb32Rows(int[] data, byte[] rawData, Rectangle rectangle, int pad)
	{
		int dataIndex = 0;
		int width = rectangle.Width;
		int height = rectangle.Height;
		for (int y = 0; y < height; y++)
		{
			// pad is the byte stride of a source row, so any bytes past 3 × width in a row are
			// skipped.
			int index = pad * y;
			for (int x = 0; x < width; x++)
			{
				byte r = rawData[index++];
				byte g = rawData[index++];
				byte b = rawData[index++];
				// The first byte of each triple lands in the lowest byte and the third in bits
				// 16–23. Alpha is always 255.
				int color = unchecked((int)0xFF000000 | (b << 16) | (g << 8) | r);
				data[dataIndex++] = color;
			}
		}
	}
}
