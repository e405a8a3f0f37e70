/*
 * Reads JPEG-compressed TIFF tiles. ReadArea builds one TiledPixelLoader on first use and hands it
 * the rectangle, with this object as the pixel extractor. ExtractPixels sets up a JPEG decoder
 * over the reader's stream for one tile's byte range, using the frame's Q, DC and AC tables. It
 * then passes a configured RasterImageLoader2 to the derived class's DecodeTile.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;

internal abstract class TiffTileLoader5 : TiffTileReader2, IPixelExtractor
{
    private TiledPixelLoader tileComponentsGot;

    protected abstract void DecodeTile(RasterImageLoader2 loader, Rectangle rectangle);

    public override void ReadArea(Rectangle rectangle)
    {
        if (tileComponentsGot == null)
            tileComponentsGot = new TiledPixelLoader(FrameInfo.Width, FrameInfo.TileWidth, FrameInfo.TileHeight, null);
        tileComponentsGot.ProcessTiles(rectangle, this);
    }

    public override ulong GetBytesPerSample()
    {
        return 4;
    }

    public int[] ExtractPixels(int component, int x, int y, Rectangle rectangle)
    {
        // Converts the tile's grid position to a pixel origin: tile (2, 1) with 256 x 256 tiles
        // gives shift (512, 256).
        var xShift = x * FrameInfo.TileWidth;
        var yShift = y * FrameInfo.TileHeight;

        // component selects the entry in the offset and byte-count arrays, which give the start
        // and length of the tile's data.
        var segment = (int)FrameInfo.Offsets[component];
        var length = (int)FrameInfo.ByteCounts[component];
        JpegCompressionColorMode colorMode = BitMasks.ToJpegColorMode(FrameInfo.Options.Photometric);
        StreamContainer streamContainer = new BigEndianStreamWriter(Reader.ToStreamContainer(0).Stream);
        try
        {
            var streamReader = new JpegStreamReader(streamContainer);
            var decoder = new JpegTileDecoder();
            var decodeState = new JpegDecodeState(streamReader);
            decodeState.RawDataReader = new JpegEncodingStream(
                streamContainer,
                FrameInfo.Options,
                FrameInfo.TileWidth,
                FrameInfo.TileHeight,
                segment,
                length,
                new long[][] { FrameInfo.GetJpegQTables(), FrameInfo.GetJpegDcTables(), FrameInfo.GetJpegAcTables() });
            decoder.SetPalette(decodeState);
            decoder.SetRawDataSettings(new RawDataSettings() { PixelDataFormat = GetPixelDataFormat(colorMode) });
            // The last argument is true only for MinIsWhite photometric data.
            var iterativeHandler = new RasterImageLoader2(decoder, FrameInfo.GetRasterInfo(), FrameInfo.Options.Photometric == TiffPhotometrics.MinIsWhite);
            iterativeHandler.MemoryMgr = MemoryMgr;
            iterativeHandler.Container = FrameInfo;
            iterativeHandler.RectangleShift = new Point(xShift, yShift);

            DecodeTile(iterativeHandler, rectangle);
        }
        finally
        {
            // The big-endian wrapper is disposed even when decoding throws.
            streamContainer.Dispose();
        }
        // The result is always null; all decoding is left to DecodeTile.
        return null;
    }

    /// <summary>
    /// Rgb and any mode not listed here fall back to Rgb24BppPng.
    /// </summary>
    private PixelDataFormat GetPixelDataFormat(JpegCompressionColorMode colorMode)
    {
        switch (colorMode)
        {
            case JpegCompressionColorMode.Grayscale:
                return PixelDataFormat.Grayscale;
            case JpegCompressionColorMode.YCbCr:
                return PixelDataFormat.YCbCr;
            case JpegCompressionColorMode.Cmyk:
                return PixelDataFormat.Cmyk;
            case JpegCompressionColorMode.Ycck:
                return PixelDataFormat.Ycck;
            case JpegCompressionColorMode.Rgb:
            default:
                return PixelDataFormat.Rgb24BppPng;
        }
    }
}
