/*
 * Decodes a tiled TIFF image whose tiles hold JPEG data and sends the requested pixels to a shared
 * IRegionFiller. The constructor copies tile geometry, offsets and the photometric value from the
 * decoder once. SetBounds gives the requested rectangle to a TileSplitter built from the image and
 * tile sizes, passing this object as the mapper. MapRectangle decodes one tile and routes its
 * output through OffsetSink, which shifts tile-local coordinates into image coordinates before
 * forwarding them to the filler.
 */
using System.IO;

using ZenviNor;

internal sealed class TiffTileRenderer6 : StyleHolder2, IBoundsAware, IRectangleMapper
{
	private readonly IRegionFiller filler;

	private readonly ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader reader;

	/// <summary>
	/// Indexed by tile index in MapRectangle to find where each tile's data starts.
	/// </summary>
	private readonly uint[] stripOffsets;

	private readonly byte[] jpegTables;

	private readonly ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics photometric;

	private readonly int imageWidth;

	private readonly int tileWidth;

	private readonly int tileHeight;

	private readonly TiffImageDecoder decoder;

	public TiffTileRenderer6(TiffImageDecoder imageDecoder, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader streamReader, IRegionFiller regionFiller, byte[] tables)
	{
		reader = streamReader;
		filler = regionFiller;
		jpegTables = tables;
		stripOffsets = imageDecoder.GetStripOffsets();
		imageWidth = imageDecoder.GetImageWidth();
		tileWidth = imageDecoder.GetTileWidth();
		tileHeight = imageDecoder.GetTileHeight();
		photometric = imageDecoder.GetDirectory().cfgb();
		decoder = imageDecoder;
	}

	public void SetBounds(Rectangle bounds)
	{
		TiffTileRenderer6 self = this;
		int width = self.imageWidth;
		int stepX = self.tileWidth;
		TileSplitter splitter = new TileSplitter(width, stepX, self.tileHeight, filler);
		splitter.SplitRegion(bounds, this);
	}

	public int[] MapRectangle(int tileIndex, int column, int row, Rectangle bounds)
	{
		// This is the tile's pixel origin: column 2 and row 1 with 256 by 256 tiles give (512,
		// 256).
		int offsetX = column * tileWidth;
		int offsetY = row * tileHeight;
		JpegExportOptions options = new JpegExportOptions();
		options.SetColorMode(TiffJpegMapper.ToJpegColorMode(photometric));
		// Shared tables, when given, are read twice from two separate streams over the same bytes,
		// so each reader starts at the beginning. Huffman tables go to SetSegments and
		// quantization tables to SetFrames.
		if (jpegTables != null)
		{
			using (ByteSink huffmanSource = new ByteSink(new MemoryStream(jpegTables), true))
			{
				using (ByteSink quantizationSource = new ByteSink(new MemoryStream(jpegTables), true))
				{
					HuffmanTable2[] huffmanTables = JpegDecoder.ReadHuffmanTables(huffmanSource);
					QuantTable[] quantizationTables = JpegDecoder.ReadQuantizationTables(quantizationSource);
					options.SetSegments(huffmanTables);
					options.SetFrames(quantizationTables);
				}
			}
		}
		long offset = stripOffsets[tileIndex];
		using (ZenviNor.StreamContainer streamContainer = reader.ToStreamContainer(offset))
		{
			object tag = null;
			ElementHandler2 layer = null;
			if (decoder.GetDecoderInfo() != null)
			{
				tag = decoder.GetDecoderInfo().GetTag();
				layer = decoder.GetDecoderInfo().GetState();
			}
			options.SetTag(tag);
			options.SetLayer(layer);
			// MinIsWhite is passed on as a flag; every other photometric value gives false.
			CadLoadState state = JpegLoader3.LoadFrames(streamContainer, options, photometric == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsWhite, GetData());
			try
			{
				state.GetBlockTable().btph(decoder);
				OffsetSink sink = new OffsetSink(new Point(offsetX, offsetY), filler);
				state.GetBlockTable().__n54f0a0f9cf463860f2206ded(bounds, sink);
			}
			finally
			{
				if (state.GetContext() != null && state.GetContext().aspb() != null)
				{
					state.GetContext().aspb().Dispose();
				}
				if (state.GetOptions() != null && state.GetOptions().axco() != null)
				{
					state.GetOptions().axco().Dispose();
				}
			}
		}
		// Always returns null; the pixels leave through the sink.
		return null;
	}

	private sealed class OffsetSink : IRegionFiller
	{
		private readonly Point offset;

		private readonly IRegionFiller target;

		public OffsetSink(Point origin, IRegionFiller inner)
		{
			offset = origin;
			target = inner;
		}

		public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
		{
			// The rectangle and points of each call are moved by the offset into image coordinates.
			area.Offset(offset.X, offset.Y);
			start.Offset(offset.X, offset.Y);
			end.Offset(offset.X, offset.Y);
			target.FillRegion(area, pixels, start, end);
		}
	}
}
