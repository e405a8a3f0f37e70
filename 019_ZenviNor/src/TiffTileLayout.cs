/*
 * Converts between full-size sample planes and one sample per subsampling block for YCbCr or
 * CIELab TIFF images, and picks codec objects by photometric and compression settings. The
 * constructor takes the block size from the YCbCr subsampling factors and requires the image to
 * divide evenly. Untile spreads each block's value across the block, and ReduceTiles averages each
 * block back to one value. The static factories choose block-based types for YCbCr data not
 * compressed as Jpeg or Ojpeg, with or without extra samples, and a plain layout otherwise.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal class TiffTileLayout : StyleHolder2
{
	protected readonly int tileWidth;

	protected readonly int tileHeight;

	protected readonly int imageWidth;

	protected readonly int imageHeight;

	protected readonly int tilesAcross;

	protected readonly int tilesDown;

	protected readonly int extraSampleCount;

	public TiffTileLayout(TiffImageOptions options, int width, int height)
	{
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923762939));
		}
		if (options.GetPhotometric() != TiffPhotometrics.Ycbcr && options.GetPhotometric() != TiffPhotometrics.Cielab)
		{
			throw new TiffImageException(ResourceStrings2.GetString(-923762934));
		}
		imageWidth = width;
		imageHeight = height;
		tileWidth = options.GetYcbcrSubSampling()[0];
		tileHeight = options.GetYcbcrSubSampling()[1];
		// Because the sizes must divide evenly, tilesAcross and tilesDown come out exact: width
		// 640 with factor 2 gives 320. A zero factor makes the modulo throw DivideByZeroException.
		if (imageWidth % tileWidth != 0)
		{
			throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923766602), imageWidth, tileWidth));
		}
		if (imageHeight % tileHeight != 0)
		{
			throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923766694), imageHeight, tileHeight));
		}
		extraSampleCount = GetExtraSampleCount(options);
		tilesAcross = (imageWidth + tileWidth - 1) / tileWidth;
		tilesDown = (imageHeight + tileHeight - 1) / tileHeight;
	}

	/// <summary>
	/// Copies data[sourceIndex] into every pixel of its block, taking blocks in row-major order;
	/// data needs at least GetTileCount bytes. With 2x2 blocks, the first byte fills pixels (0,0),
	/// (1,0), (0,1) and (1,1).
	/// </summary>
	public byte[] Untile(byte[] data)
	{
		int sourceIndex = 0;
		byte[] result = new byte[imageWidth * imageHeight];
		for (int row = 0; row < tilesDown; row++)
		{
			for (int column = 0; column < tilesAcross; column++)
			{
				byte value = data[sourceIndex];
				for (int y = 0; y < tileHeight; y++)
				{
					for (int x = 0; x < tileWidth; x++)
					{
						int pixelX = tileWidth * column + x;
						int pixelY = tileHeight * row + y;
						int target = pixelX + imageWidth * pixelY;
						result[target] = value;
					}
				}
				sourceIndex++;
			}
		}
		return result;
	}

	/// <summary>
	/// Averages each block to one byte using integer division: a 2x2 block of 10, 11, 12 and 13
	/// sums to 46 and gives 11. The input must hold at least width times height bytes.
	/// </summary>
	public byte[] ReduceTiles(byte[] data)
	{
		int total = imageWidth * imageHeight;
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923766323));
		}
		if (data.Length < total)
		{
			throw new TiffImageException(string.Format(ResourceStrings2.GetString(-923762821), data.Length, total));
		}
		int targetIndex = 0;
		byte[] result = new byte[tilesAcross * tilesDown];
		for (int row = 0; row < tilesDown; row++)
		{
			for (int column = 0; column < tilesAcross; column++)
			{
				short sum = 0;
				short count = 0;
				for (int y = 0; y < tileHeight; y++)
				{
					for (int x = 0; x < tileWidth; x++)
					{
						int pixelX = tileWidth * column + x;
						int pixelY = tileHeight * row + y;
						int source = pixelX + imageWidth * pixelY;
						sum += data[source];
						count++;
					}
				}
				result[targetIndex++] = (byte)(sum / count);
			}
		}
		return result;
	}

	public int GetTileCount()
	{
		return tilesAcross * tilesDown;
	}

	public static IByteCodec CreateReader(TiffImageOptions options)
	{
		return CreateReader(options, (int)options.GetImageWidth(), (int)options.GetImageLength());
	}

	public static IByteCodec CreateReader(TiffImageOptions options, int width, int height)
	{
		// Jpeg and Ojpeg compression skip the block types. Other YCbCr data takes them, and a
		// nonzero extra sample count picks the converter variant.
		if (options.GetPhotometric() == TiffPhotometrics.Ycbcr && options.GetCompression() != TiffCompressions.Jpeg && options.GetCompression() != TiffCompressions.Ojpeg)
		{
			if (GetExtraSampleCount(options) > 0)
			{
				return new TiledRasterConverter(options, width, height);
			}
			return new TiledImageBase(options, width, height);
		}
		return new RasterLayout(options);
	}

	public static IByteTransformer CreateDecoder(TiffImageOptions options, CacheNode node)
	{
		return CreateDecoder(options, (int)options.GetImageWidth(), (int)options.GetImageLength(), node);
	}

	public static IByteTransformer CreateDecoder(TiffImageOptions options, int width, int height, CacheNode node)
	{
		IByteTransformer transformer;
		if (options.GetPhotometric() == TiffPhotometrics.Ycbcr && options.GetCompression() != TiffCompressions.Jpeg && options.GetCompression() != TiffCompressions.Ojpeg)
		{
			transformer = ((GetExtraSampleCount(options) <= 0) ? ((IByteTransformer)new RasterDescriptor(options, width, height)) : ((IByteTransformer)new ImageBlock2(options, width, height)));
		}
		else
		{
			SizeCalculator3 sizeCalculator = new SizeCalculator3(options);
			transformer = sizeCalculator;
		}
		((IDataHolder)transformer).SetData(node);
		return transformer;
	}

	/// <summary>
	/// Counts the values in the ExtraSamples tag. A missing tag, a tag of another type, or a null
	/// or empty value array each give 0.
	/// </summary>
	public static int GetExtraSampleCount(TiffImageOptions options)
	{
		if (!(options.FindTag(TiffTags.ExtraSamples) is TiffShortType extraSamples) || extraSamples.Values == null || extraSamples.Values.Length == 0)
		{
			return 0;
		}
		return extraSamples.Values.Length;
	}
}
