using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Converts decoded YCbCr samples to ARGB pixels.
/// </summary>
internal sealed class IndexedRowConverter : YCbCrTableBase
{
	/// <summary>
	/// The decoder of the samples.
	/// </summary>
	private readonly IDecompressor decoder;

	/// <summary>
	/// Initializes a new instance of the <see cref="IndexedRowConverter" /> class.
	/// </summary>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="bitsPerSample">The bits per sample.</param>
	/// <param name="area">The area.</param>
	/// <param name="info">The TIFF info.</param>
	/// <param name="decoder">The decoder of the samples.</param>
	public IndexedRowConverter(int width, int height, int bitsPerSample, Rectangle area, TiffInfo info, IDecompressor decoder)
		: base(width, height, bitsPerSample, area, info)
	{
		this.decoder = decoder;
	}

	/// <summary>
	/// Writes the decoded pixels to the destination.
	/// </summary>
	/// <param name="destination">The destination pixel array.</param>
	/// <param name="destinationIndex">The destination index.</param>
	/// <param name="data">The source data.</param>
	/// <param name="dataIndex">The source index.</param>
	/// <param name="row">The row.</param>
	/// <param name="count">The number of pixels.</param>
	protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> data, int dataIndex, int row, int count)
	{
		int[] pixels = (int[])destination;
		int[] table = this.lookupTable;
		for (int i = 0; i < count; i++)
		{
			byte[] sample = this.decoder.Decode(data, ref dataIndex);
			byte y = sample[0];
			byte cb = sample[1];
			byte cr = sample[2];
			// The lookup table holds fixed-point terms in six 256-entry bands: Y for R, G and B,
			// then Cr for R, Cb for G, Cr for G, and Cb for B. The sums are shifted right by 16 to
			// drop the fraction.
			int red = (table[y] + table[cr + 768]) >> 16;
			int green = (table[y + 256] + table[cb + 1024] + table[cr + 1280]) >> 16;
			int blue = (table[y + 512] + table[cb + 1536]) >> 16;

			// Sums can fall outside 0..255 for out-of-gamut samples, so each channel is clamped
			// before packing.
			if (red < 0)
			{
				red = 0;
			}
			else if (red > 255)
			{
				red = 255;
			}

			if (green < 0)
			{
				green = 0;
			}
			else if (green > 255)
			{
				green = 255;
			}

			if (blue < 0)
			{
				blue = 0;
			}
			else if (blue > 255)
			{
				blue = 255;
			}

			// Packs the pixel as opaque ARGB, with alpha 0xFF in the top byte.
			pixels[destinationIndex++] = unchecked((int)0xFF000000) | (red << 16) | (green << 8) | blue;
		}
	}

	/// <summary>
	/// Called when a row starts.
	/// </summary>
	protected override void OnRowStart()
	{
		// The decoder state starts fresh on each row, so one row does not carry samples into the
		// next.
		this.decoder.Reset();
	}

	/// <summary>
	/// Called when a segment is written.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="offset">The offset.</param>
	/// <param name="length">The length.</param>
	/// <param name="count">The count.</param>
	protected override void OnSegmentWrite(IList<byte> data, int offset, int length, int count)
	{
		this.decoder.CopyBlock(data, offset, length, count);
	}
}
