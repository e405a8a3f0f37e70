/*
 * Decodes JPEG-compressed TIFF tiles. LoadPixels builds a TileRasterizer from the page bounds and
 * tile size on first use and passes this object to its RenderTiles. GetHistogram decodes one tile:
 * it builds a JPEG reader, decoder and loader over that tile's bytes and the page's Q, DC and AC
 * table offsets, then hands the loader to the derived class's RenderTile.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

internal abstract class JpegTileDecoderBase : TiffReaderBase, IHistogramSource
{
        /// <summary>
        /// Created once and reused by every later LoadPixels call on this instance.
        /// </summary>
        private TileRasterizer _rasterizer;

        protected abstract void RenderTile(JpegImageLoader loader, Rectangle area);

        protected JpegTileDecoderBase(TiffStreamReader reader, long offset, LoadContext context) : base(reader, offset, context)
        {
        }

        public override void LoadPixels(Rectangle area)
        {
                if (_rasterizer == null)
                {
                        _rasterizer = new TileRasterizer(pageContext.Bounds, pageContext.TileWidth, pageContext.TileHeight, null);
                }

                _rasterizer.RenderTiles(area, this);
        }

        public override ulong GetTotalSize()
        {
                // A fixed value that does not depend on the image.
                return 4ul;
        }

        public int[] GetHistogram(int tileIndex, int column, int row, Rectangle area)
        {
                // Gives the tile origin in page pixels. With 256×256 tiles, column 2 and row 1
                // give (512, 256).
                int x = column * pageContext.TileWidth;
                int y = row * pageContext.TileHeight;
                // Both values are looked up by tileIndex and locate the tile's compressed data in
                // the stream.
                int offset = (int)pageContext.TileOffsets[tileIndex];
                int byteCount = (int)pageContext.TileByteCounts[tileIndex];
                JpegCompressionColorMode colorMode = PhotometricMapper.ToJpegColorMode(pageContext.Options.Photometric);

                // The stream wrapper and everything built on it last only for this tile and are
                // disposed when the block ends.
                using (StreamContainer stream = new BigEndianWriter3(streamReader.ToStreamContainer(0L).Stream))
                {
                        JpegStreamReader reader = new JpegStreamReader(stream);
                        JpegDecoder decoder = new JpegDecoder();
                        JpegDecodingContext context = new JpegDecodingContext(reader);
                        context.SetSource(new JpegEncoderStream(stream, pageContext.Options, pageContext.TileWidth, pageContext.TileHeight, offset, byteCount, new long[][] { pageContext.GetQTableOffsets(), pageContext.GetDcTableOffsets(), pageContext.GetAcTableOffsets() }));
                        decoder.SetDataContainer(context);
                        decoder.SetRawDataSettings(new RawDataSettings { PixelDataFormat = GetPixelDataFormat(colorMode) });

                        // The last argument is true only for MinIsWhite photometrics.
                        JpegImageLoader loader = new JpegImageLoader(decoder, pageContext.GetLoadOptions(), pageContext.Options.Photometric == TiffPhotometrics.MinIsWhite);
                        loader.SetRawHandler(GetTileCache());
                        loader.SetDecoderSettings(pageContext);
                        // Decoded pixels are placed at the tile origin computed above.
                        loader.SetOrigin(new Point(x, y));
                        RenderTile(loader, area);
                }

                // Always returns null. The tile's output comes from RenderTile as a side effect.
                return null;
        }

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
                        // Rgb and any color mode not listed above map to Rgb24BppPng.
                        default:
                                return PixelDataFormat.Rgb24BppPng;
                }
        }
}
