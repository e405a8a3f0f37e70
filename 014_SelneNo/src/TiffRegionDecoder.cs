/*
 * Decodes rectangular regions of a TIFF image into ARGB pixel arrays. ProcessRegion hands the area
 * to a tiler built from the loader's width and tile size, passing this instance as the extractor.
 * ExtractPixels splits on the planar configuration. The contiguous path seeks to the block, reads
 * its header and bytes, and decodes them into one int per pixel. It then applies color conversion
 * and background compositing where they are set up. The optional converter is disposed along with
 * the decoder.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed partial class TiffRegionDecoder : TiffDecoderBase<TiffRasterLoader2>, IPixelExtractor
{
	private readonly IPartialArgb32PixelLoader pixelLoader;
	private readonly int[][] colorMap;
	private readonly ISampleBuffer colorConverter;
	private IGraphicsState decoder;

	public TiffRegionDecoder(TiffRasterLoader2 loader, TiffStreamReader reader, IPartialArgb32PixelLoader pixelLoader, Rectangle bounds, BufferPool2 bufferPool) : base(loader, reader, bounds, bufferPool)
	{
		this.pixelLoader = pixelLoader;
		this.colorMap = TiffBaseDecoder.GetColorMap(GetDecoderOptions());
		// The converter is created only when no options are set or ICC conversion is requested;
		// otherwise it stays null and conversion is skipped.
		if ((Options == null) || Options.UseIccProfileConversion)
		{
			this.colorConverter = CreateColorDecoder(GetDecoderOptions(), bounds, Options);
		}
	}

	public override void ProcessRegion(Rectangle area)
	{
		var tiles = new TiledPixelLoader(Loader.Width, Loader.TileWidth, Loader.TileHeight, this.pixelLoader);
		tiles.ProcessTiles(area, this);
	}

	public override ulong GetRowStride()
	{
		return 4UL;
	}

	public int[] ExtractPixels(int offset, int length, int index, Rectangle area)
	{
		// Any configuration other than contiguous takes the planar path.
		if (GetDecoderOptions().PlanarConfig != TiffPlanarConfigs.Contiguous)
		{
			return this.ExtractPlanar(offset, length, index, area);
		}

		return this.ExtractContiguous(offset, length, index, area);
	}
	protected override void ReleaseManagedResources()
	{
		// Disposed before the base release runs; null when the constructor did not create it.
		if (colorConverter != null)
		{
			colorConverter.Dispose();
		}

		base.ReleaseManagedResources();
	}

	private int[] ExtractContiguous(int offset, int length, int index, Rectangle area)
	{
		// The output holds one int per pixel of the area; a 16 by 8 area gives 128 entries.
		int pixelCount = area.Width * area.Height;
		int[] pixels = new int[pixelCount];
		int position = 0;
		byte[] buffer = GetScratchBuffer();
		// Seeking first makes the header read and the buffer fill start at the block's offset.
		Reader.Seek(offset);
		Loader.ProcessHeader(Reader);
		int byteCount = (int)GetBuffer().Fill(buffer.Length);
		// An invalid result stops decoding with its message before any pixels are written.
		ResultInfo result = Loader.DecodeBlock(buffer, byteCount);
		if (!result.IsValid)
		{
			throw new TiffImageException(result.Message);
		}

		// A new decoder is created for each block and replaces the one held in the field.
		decoder = Loader.CreateDecoder(GetDecoderOptions(), colorMap, area, false);
		decoder.SetFlags(0);
		if (RequiresPlanarDecoding())
		{
			DecodeBlock(buffer, decoder, pixels, position);
		}
		else
		{
			decoder.ReadRecord(buffer, buffer.Length, pixels, pixelCount, ref position);
		}

		// Conversion runs only when a converter exists and still reports data.
		if (colorConverter != null && colorConverter.HasMore())
		{
			colorConverter.FillIntRegion(pixels, area);
		}

		// Background compositing covers the whole array after conversion, and only for associated
		// alpha.
		if (Loader.IsAlphaAssociated())
		{
			Loader.ApplyBackgroundToArgb32(pixels, 0, pixels.Length);
		}

		return pixels;
	}
}
