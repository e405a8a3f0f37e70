/*
 * Sets up strip-based decoding of a TIFF image region. The constructor splits the StripOffsets and
 * StripByteCounts tags into equal runs per plane and builds one TiffStripDecoder for each. It also
 * computes the packed row size, builds sample maps and a pixel converter, and creates a histogram
 * source when ICC conversion is on or no load options exist. ReleaseManagedResources disposes that
 * histogram source before the base cleanup.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffStripImageLoader : TiffRenderBase
{
	private readonly TiffPredictorBase tiffSource;

	private readonly IPartialArgb32PixelLoader partialLoader;
	private readonly TiffStripDecoder[] stripDecoders;
	private readonly int decodeMode;
	private readonly Rectangle bounds;
	private readonly int bytesPerRow;

	private readonly int[][] sampleMaps;

	private readonly LoadOptions loadOptions;

	private readonly IHistogramSource histogramSource;
	private int currentStrip;
	private IBufferWriter bufferWriter;
	private int currentRow;
	private bool initialized;
	private TiffSaverBase saver;
	private bool finished;

	public TiffStripImageLoader(TiffPredictorBase source, TiffStreamReader reader, IPartialArgb32PixelLoader loader, Rectangle rectangle, Cache cache) : base(
		source.GetOptions(), cache)
	{
		bounds = rectangle;
		partialLoader = loader;
		tiffSource = source;
		uint[] stripOffsets = source.GetOptions().GetTagValues(TiffTags.StripOffsets);
		int plane;
		uint[] stripByteCounts = source.GetOptions().GetTagValues(TiffTags.StripByteCounts);
		decodeMode = source.GetDecodeMode();
		int planeCount;
		int width = this.GetImageInfo().width;
		// Rounds bits up to whole bytes: 3 pixels at 12 bits per pixel give (36 + 7) / 8 = 5
		// bytes.
		bytesPerRow = (tiffSource.GetBitsPerPixel() * width + 7) / 8;
		planeCount = this.GetImageInfo().planeCount;
		// The tags list planes one after another, so 2 planes and 6 offsets give 3 strips per
		// plane; counts not divisible by the plane count throw below.
		int stripsPerPlane = stripOffsets.Length / planeCount;
		if (stripOffsets.Length % planeCount != 0)
		{
			throw new TiffImageException(string.Format(StringTable.GetString(1625559376), stripOffsets.Length,
				source.GetOptions().SamplesPerPixel));
		}

		if (stripByteCounts.Length % planeCount != 0)
		{
			throw new TiffImageException(string.Format(StringTable.GetString(1625559324), stripByteCounts.Length,
				source.GetOptions().SamplesPerPixel));
		}

		stripDecoders = new TiffStripDecoder[planeCount];
		for (plane = 0; plane < planeCount; plane++)
		{
			stripOffsets = new uint[stripsPerPlane];
			stripByteCounts = new uint[stripsPerPlane];
			// Copies this plane's run, starting at plane * stripsPerPlane, into a fresh array so
			// each decoder sees only its own strips.
			Array.Copy(source.GetOptions().GetTagValues(TiffTags.StripOffsets), plane * stripsPerPlane, stripOffsets, 0, stripsPerPlane);
			Array.Copy(source.GetOptions().GetTagValues(TiffTags.StripByteCounts), plane * stripsPerPlane, stripByteCounts, 0, stripsPerPlane);
			stripDecoders[plane] = new TiffStripDecoder(reader, source.GetOptions(), source.GetCodec(), stripOffsets, stripByteCounts, decodeMode);
		}

		sampleMaps = RasterBase.CreateSampleMaps(this.GetImageInfo());
		loadOptions = source.GetLoadOptions();
		SetPixelConverter(TiffRenderBase.CreatePixelConverter(partialLoader, (RasterBase)tiffSource));
		// A null loadOptions is treated the same as UseIccProfileConversion being true.
		if (loadOptions == null || loadOptions.UseIccProfileConversion)
		{
			histogramSource = this.CreateHistogramSource(this.GetImageInfo(), rectangle, loadOptions);
		}
	}

	protected override void ReleaseManagedResources()
	{
		if (histogramSource != null)
		{
			histogramSource.Dispose();
		}

		base.ReleaseManagedResources();
	}

	/// <summary>
	/// Pairs a strip row index with a strip column index.
	/// </summary>
	private sealed class StripPosition
	{
		public int stripRow;

		public int stripColumn;
	}
}
