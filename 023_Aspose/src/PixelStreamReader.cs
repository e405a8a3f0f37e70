using System.IO;

/// <summary>
/// PixelStreamReader class.
/// </summary>
internal sealed class PixelStreamReader : PixelDecoderBase
{
	private readonly ByteSource3 source;
	private System.IO.MemoryStream stream;

	/// <summary>
	/// PixelStreamReader class constructor
	/// </summary>
	/// <param name="width">image width</param>
	/// <param name="height">image height</param>
	/// <param name="numComps">numComps</param>
	/// <param name="bounds">bounds</param>
	/// <param name="source">source</param>
	public PixelStreamReader(int width, int height, int numComps, IntRect bounds, ByteSource3 source)
		: base(width, height, numComps, bounds)
	{
		// No stream is set, so FillPixels takes the CMYK-to-RGB path.
		this.source = source;
	}
	public PixelStreamReader(MemoryStream stream, int width, int height, int numComps, IntRect bounds, ByteSource3 source) : base(width, height, numComps, bounds)
	{
		this.source = source;
		this.stream = stream;
	}

	/// <summary>
	/// Overridden. Converts source values to 32-bit pixels.
	/// </summary>
	/// <param name="destination">destination int[]</param>
	/// <param name="destOffset">index of first element of destination to store converted pixels</param>
	/// <param name="data">source data</param>
	/// <param name="dataOffset">offset of block to read</param>
	/// <param name="numComps">number of components/pixel</param>
	/// <param name="numPixels">pixels to convert</param>
	protected override void FillPixels(object destination, ref int destOffset, byte[] data, int dataOffset, int numComps, int numPixels)
	{
		int pixel;
		byte black;
		// With a stream, the four components are packed as they are, first in the top byte.
		// Without one they are read as CMYK and turned into opaque RGB.
		if (this.stream != null)
		{
			var pixels = (int[])destination;
			for (pixel = 0; pixel < numPixels; pixel++)
			{
				var components = this.source.stiFd(data, ref dataOffset);
				var high = (components[0] << 24);
				var upper = (components[1] << 16);
				var lower = (components[2] << 8);
				var low = components[3];
				var packed = high | upper | lower | low;
				pixels[destOffset++] = packed;
			}
		}
		else
		{
			var pixels = (int[])destination;
			for (pixel = 0; pixel < numPixels; pixel++)
			{
				var components = this.source.stiFd(data, ref dataOffset);
				var cyan = components[0];
				var magenta = components[1];
				var yellow = components[2];
				 black = components[3];
				// Integer division truncates. For example cyan 0 and black 128 give red = 255 *
				// 127 / 255 = 127. The result always stays in 0..255.
				var red =(((255-cyan) * (255 - black)/255));
				var green = (((255 - magenta) * (255 - black) / 255));
				var blue = (((255 - yellow) * (255 - black) / 255));
				// Alpha is always set to 255 on this path.
				var argb = (unchecked((int)0xff000000)) | (red << 16) | (green << 8) | blue;

				pixels[destOffset++] = argb;

			}
		}
	}

	/// <summary>
	/// Overridden.
	/// </summary>
	protected override void Flush()
	{
		source.stiFd();
	}

	/// <summary>
	/// Overridden. Reads block data.
	/// </summary>
	/// <param name="block">destination block</param>
	/// <param name="offset">offset in block</param>
	/// <param name="blockWidth">block width</param>
	/// <param name="qtq">quantazation table</param>
	protected override void WriteBytes(byte[] block, int offset, int blockWidth, int qtq)
	{
		this.source.stiFd(block, offset, blockWidth, qtq);
	}

}
