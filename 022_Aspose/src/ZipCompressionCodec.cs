/// <summary>
/// Holds a plane's width, height and bit depth plus a prediction flag, which the three-argument
/// constructor sets to true. GetCompressionMethod reports ZipWithPrediction or ZipWithoutPrediction
/// from that flag. ApplyCompression hands the input to a depth-specific ScanlineBuffer whose Load
/// fills a newly allocated buffer.
/// </summary>
internal sealed class ZipCompressionCodec : CompressionPolicyBase
{
	private int planeWidth;

	private int planeHeight;

	private int bitsPerPixel;

	private bool usePrediction;

	internal ZipCompressionCodec(int imagePlaneWidth, int imagePlaneHeight, int channelBitsPerPixel, bool withZipPrediction)
	{
		planeWidth = imagePlaneWidth;
		planeHeight = imagePlaneHeight;
		bitsPerPixel = channelBitsPerPixel;
		this.SetUsePrediction(withZipPrediction);
	}

	internal ZipCompressionCodec(int imagePlaneWidth, int imagePlaneHeight, int channelBitsPerPixel)
		: this(imagePlaneWidth, imagePlaneHeight, channelBitsPerPixel, withZipPrediction: true)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override Aspose.PSD.FileFormats.Psd.CompressionMethod GetCompressionMethod()
	{
		if (!this.UsePrediction())
		{
			return Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithoutPrediction;
		}
		return Aspose.PSD.FileFormats.Psd.CompressionMethod.ZipWithPrediction;
	}

	public bool UsePrediction()
	{
		return usePrediction;
	}

	private void SetUsePrediction(bool value)
	{
		usePrediction = value;
	}

	internal override ChunkedByteArray ApplyCompression(ChunkedByteArray compress)
	{
		byte[] array;
		// The buffer holds planeHeight rows of rowSize bytes, where rowSize comes from
		// BitDepthHelpers.ScaleByDepth for the bit depth and the width.
		int rowSize = BitDepthHelpers.ScaleByDepth(bitsPerPixel, planeWidth);
		ScanlineBuffer decoder = CreateDecoder(bitsPerPixel, compress, new Aspose.PSD.Size(planeWidth, planeHeight), this.UsePrediction());
		// rowSize * planeHeight is computed in long so that very large planes do not overflow.
		long totalSize = (long)rowSize * planeHeight;
		array = new byte[totalSize];
		// The decoder was given the plane size and the prediction flag, and its Load fills the
		// buffer before the buffer is wrapped in a new ChunkedByteArray.
		decoder.Load(array);
		return new ChunkedByteArray(array);
	}

	/// <summary>
	/// Depths 8, 16 and 32 each select their own ScanlineBuffer over the input's ToArray() bytes.
	/// Any other depth, such as 1 or 24, throws PsdImageException with a message from the string
	/// table.
	/// </summary>
	private static ScanlineBuffer CreateDecoder(int bitsPerPixel, ChunkedByteArray bytesForDecompression, Aspose.PSD.Size imageStride, bool WithZipPrediction)
	{
		ScanlineBuffer result = null;
		int depth = bitsPerPixel;
		switch (depth)
		{
		case 16:
			result = new PredictorStream(bytesForDecompression.ToArray(), imageStride, WithZipPrediction);
			break;
		case 8:
			result = new Pixel8Decoder(bytesForDecompression.ToArray(), imageStride, WithZipPrediction);
			break;
		default:
			if (depth == 32)
			{
				result = new PredictiveBitmapStream(bytesForDecompression.ToArray(), imageStride, WithZipPrediction);
				break;
			}
			throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109641049));
		}
		return result;
	}
}
