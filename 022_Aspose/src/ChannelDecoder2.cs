using System;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Represents a raw uncompressed data decoder.
/// </summary>
internal sealed class ChannelDecoder2: CompressionPolicyBase
{
	private int width;
	private int height;
	private int bitsPerPixel;

	/// <summary>
	/// Initializes a new instance of the <see cref="ChannelDecoder2"/> class.
	/// </summary>
	internal ChannelDecoder2(int width, int height, int bitsPerPixel)
	{
		this.width = width;
		this.height = height;
		this.bitsPerPixel = bitsPerPixel;
	}

	/// <summary>
	/// Gets the compression method.
	/// </summary>
	/// <returns>
	/// The compression method. Default is RAW.
	/// </returns>
	internal override CompressionMethod GetCompressionMethod()
	{
		return CompressionMethod.Raw;
	}

	/// <summary>
	/// Decodes the specified bytes.
	/// </summary>
	/// <param name="rawData">The raw data.</param>
	/// <returns>The decoded bytes.</returns>
	internal override ChunkedByteArray ApplyCompression(ChunkedByteArray rawData)
	{
		// Other depths copy height rows of the scaled row length from the start of the data.
		// 16-bit rows are then expanded.
		if (bitsPerPixel != 32)
		{
			int pixelen = BitDepthHelpers.ScaleByDepth(bitsPerPixel, width);
			BigEndianReader4 reader = new BigEndianReader4(rawData.ToArray());
			byte[] result = reader.ReadBytes(0, height * pixelen);
			if (bitsPerPixel == 16)
			{
				BitDepthHelpers.ExpandBytes(result);
			}
			return new ChunkedByteArray(result);
		}


		// This path works in place on 4-byte groups and returns the same array, so the length must
		// be a multiple of 4.
		for (int a = 0; a < rawData.GetLength(); a += 4)
		{
			if (rawData[a] == 63 && rawData[a + 1] == 128 && rawData[a + 2] == 0 && rawData[a + 3] == 0)
			{
                rawData[a] = 0;
                rawData[a + 1] = 0;
                rawData[a + 2] = 0;
                rawData[a + 3] = 255;
			}
			else if (rawData[a] == 0 && rawData[a + 1] == 0 && rawData[a + 2] == 0
				            && rawData[a + 3] == 0)
			{
                rawData[a] = 0;
                rawData[a + 1] = 0;
                rawData[a + 2] = 0;
                rawData[a + 3] = 0;
			}
			else if (rawData[a] == 54 && rawData[a + 1] == 172 && rawData[a + 2] == 167
				            && rawData[a + 3] == 138)
			{
                rawData[a] = 0;
                rawData[a + 1] = 0;
                rawData[a + 2] = 0;
                rawData[a + 3] = 0;
			}
			else
			{
				int i = BigEndianConverter.ReadInt32(rawData, a);
                // For 900000000, exp(0) = 1. For 930000000, e ≈ 2.72, which truncates to 2. Only
                // the last byte of the group keeps a value.
                double t = i - 900000000;
                t /= 30000000;
				byte tempK = (byte) System.Math.Exp(t);
                rawData[a] = 0;
                rawData[a + 1] = 0;
                rawData[a + 2] = 0;
                rawData[a + 3] = tempK;
			}
		}

		return rawData;
	}

}
