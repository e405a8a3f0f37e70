/*
 * Renders a region of a tiled TIFF by giving a TileRenderer the image width and the tile sizes,
 * and reads pixel blocks for a given area. ReadPixels sets up the tile reader for the area, reads
 * one channel, applies the lookup table in place, shifts the rows, and converts the bytes with
 * ConvertRegion.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffRenderer : TiffTileImage, IImageReader {
	private readonly TiffRasterReader rasterReader;

	public TiffRenderer(TiffRasterReader reader, TiffStreamReader streamReader, RenderOptions6 options, IRenderOptions2 output, Rectangle overallSize) : base(reader, streamReader, options, output, overallSize) {
		rasterReader = reader;
	}

	public override void SetBounds(Rectangle size) {
		int imageWidth = rasterReader.GetImageWidth();
		int tileWidth = rasterReader.GetTileWidth();
		int tileHeight = rasterReader.GetTileHeight();
		IRenderOptions2 output = Output;
		// Target options are used when set; otherwise Source is used.
		RenderOptions6 options = Target ?? Source;
		TileRenderer tileRenderer = new TileRenderer(imageWidth, tileWidth, tileHeight, output, options, ColorMap);
		tileRenderer.RenderTiles(size, this);
	}

	public byte[] ReadPixels(int channelIndex, int currentColorSeparation, int bytesToRead, Rectangle area) {
		// The last argument flags MinIsWhite photometry to the bit writer. The tile width comes
		// from the raster reader.
		tileReader.SetBitWriter(new RunLengthBitWriter(area, rasterReader.GetTileWidth(), 0, rasterReader.GetDirectory().GetPhotometric() == TiffPhotometrics.MinIsWhite));
		tileReader.SelectChannel(channelIndex);
		byte[] array = tileReader.ReadBytes(area);
		TiffRasterBase.ApplyLookupTable(array, 0, array.Length);
		ScanlineShifter.ShiftRows(array, area, Source, rasterReader);
		return ConvertRegion(array, area);
	}
}
