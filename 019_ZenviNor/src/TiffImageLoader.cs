/*
 * Decodes the JPEG-compressed strips of a TIFF image in order and sends only the pixels inside a
 * requested rectangle to a region filler. For each strip, SetBounds builds JPEG options: the
 * colour mode comes from the photometric value, and the Huffman and quantization tables come from
 * rawSubfile when it is given. It then loads the strip from its stream container under that
 * container's lock and clips the strip's rows against the area. A running vertical offset stacks
 * each strip below the previous one. The nested OffsetPixelSink shifts coordinates by that offset
 * before handing them to the real filler.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// <summary>
/// Provides logic for reading JPEG-compressed strips into a region.
/// </summary>
internal sealed class TiffImageLoader : StyleHolder2, IBoundsAware
{
    private readonly IRegionFiller regionFiller;
    private readonly TiffStreamReader reader;
    private readonly byte[] rawSubfile;
    private readonly TiffPhotometrics photometric;
    private readonly TiffImageDecoder decoder;

    public TiffImageLoader(TiffImageDecoder options, TiffStreamReader reader, IRegionFiller filler, byte[] rawSubfile)
    {
        this.reader = reader;
        this.regionFiller = filler;
        this.rawSubfile = rawSubfile;
        this.photometric = options.GetDirectory().cfgb();
        this.decoder = options;
    }

    /// <summary>
    /// The area is compared in whole-image coordinates, because each strip's rectangle is placed at
    /// its accumulated vertical offset before the two are intersected.
    /// </summary>
    public void SetBounds(Rectangle area)
    {
        // This is the top row, in image coordinates, of the strip being decoded. It grows by each
        // strip's decoded height.
        int offsetSourceY = 0;

        var decoderInfo = this.decoder.GetDecoderInfo();
        PathRasterizer2 rasterizer = PathRasterizer2.Create(this.decoder.GetStripOffsets().Length, decoderInfo);
        for (var i = 0; i < this.decoder.GetStripOffsets().Length; i++)
        {
            long stripOffset = this.decoder.GetStripOffsets()[i];

            JpegExportOptions imageParams = new JpegExportOptions();
            imageParams.SetColorMode(TiffJpegMapper.ToJpegColorMode(this.photometric));
            var isMinIsWhite = this.photometric == TiffPhotometrics.MinIsWhite;
            if (this.rawSubfile != null)
            {
                // Two separate streams are opened over the same rawSubfile bytes. This way,
                // reading the Huffman tables and reading the quantization tables each start at
                // position zero.
                using (ByteSink palStream = new ByteSink(new MemoryStream(this.rawSubfile), true))
                using (ByteSink bitsStream = new ByteSink(new MemoryStream(this.rawSubfile), true))
                {
                    var huffmanTables = JpegDecoder.ReadHuffmanTables(palStream);
                    var quantTables = JpegDecoder.ReadQuantizationTables(bitsStream);

                    imageParams.SetSegments(huffmanTables);
                    imageParams.SetFrames(quantTables);
                }
            }

            ReaderCursor.TryApply((IRootProvider)rasterizer, PathCommand.None);
            var container = this.reader.ToStreamContainer(stripOffset);
            try
            {
                // SyncRoot is held through loading, copying and disposal, so stream access to this
                // container is not interleaved with other holders of the same lock.
                lock (container.SyncRoot)
                {
                    object codecParams = null;
                    if (this.decoder.GetDecoderInfo() != null)
                        codecParams = this.decoder.GetDecoderInfo().GetTag();
                    imageParams.SetTag(codecParams);

                    if (decoderInfo != null)
                    {
                        imageParams.SetLayer(decoderInfo.GetState());
                    }
                    var loadState = JpegLoader3.LoadFrames(container, imageParams, isMinIsWhite, GetData());
                    try
                    {
                        // A lossless-mode block table combined with separate planar configuration
                        // throws NotSupportedException before any pixel reaches the filler.
                        if (loadState.GetBlockTable().btpi() == JpegCompressionMode.Lossless &&
                            this.decoder.GetDirectory().cfgd() == TiffPlanarConfigs.Separate)
                        {
                            throw new NotSupportedException(ResourceStrings2.GetString(-923662964));
                        }

                        // Example: a strip at offsetSourceY 16 with width 100 and height 16 covers
                        // rows 16 to 31. With the area (0,20,100,30), the intersection is rows 20
                        // to 31, and srcRectLocal moves it to rows 4 to 15 of the strip.
                        var sourceRectangle = new Rectangle(0, offsetSourceY, loadState.GetWidth(), loadState.GetHeight());
                        // The proxy adds (0, offsetSourceY) back to what the block table writes,
                        // so strip-local rows land on the right image rows in regionFiller.
                        var proxy = new OffsetPixelSink(new Point(0, offsetSourceY), this.regionFiller);

                        if (sourceRectangle.IntersectsWith(area))
                        {
                            var intersected = Rectangle.Intersect(sourceRectangle, area);
                            var srcRectLocal = new Rectangle(
                                intersected.X,
                                intersected.Location.Y - offsetSourceY,
                                intersected.Width,
                                intersected.Height);
                            loadState.GetBlockTable().__n54f0a0f9cf463860f2206ded(srcRectLocal, proxy);
                        }
                    }
                    finally
                    {
                        // These resources of the load state are disposed even when decoding or
                        // clipping throws.
                        if (loadState.GetContext() != null)
                        {
                            if (loadState.GetContext().aspb() != null)
                            {
                                loadState.GetContext().aspb().Dispose();
                            }
                        }

                        if (loadState.GetOptions() != null)
                        {
                            if (loadState.GetOptions().axco() != null)
                            {
                                loadState.GetOptions().axco().Dispose();
                            }
                        }
                    }

                    // The offset advances only after a strip loads without error. Any exception
                    // leaves SetBounds, and later strips are skipped.
                    offsetSourceY += loadState.GetHeight();
                }
            }
            finally
            {
                // Each strip's container is disposed as soon as that strip is done, including on
                // failure.
                if (container != null)
                    ((IDisposable)(container)).Dispose();
            }
        }
    }

    private sealed class OffsetPixelSink : IRegionFiller
    {
        private readonly Point offset;
        private readonly IRegionFiller inner;

        public OffsetPixelSink(Point offset, IRegionFiller desc)
        {
            this.offset = offset;
            this.inner = desc;
        }

        /// <summary>
        /// All three positions are shifted by the same strip offset before the call is forwarded,
        /// so the inner filler receives image coordinates rather than strip-local ones.
        /// </summary>
        public void FillRegion(Rectangle destinationRectangle, int[] pixels, Point sourceOffset, Point buffOffset)
        {
            destinationRectangle.Offset(this.offset);
            sourceOffset.Offset(this.offset);
            buffOffset.Offset(this.offset);
            this.inner.FillRegion(destinationRectangle, pixels, sourceOffset, buffOffset);
        }
    }
}
