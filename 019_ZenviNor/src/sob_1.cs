/*
 * Turns the channel data of a PSD layer into pixels, and also holds several small binary-record
 * types and IFC factories. PsdRasterizer hands a region to TileWriter2, which calls back into one
 * of two nested renderers. Each renderer clips the tile to its bounds and locks on an object from
 * the shared source. It then reads the per-channel byte arrays, which are row-major and use
 * GetDpiX as the row length. CmykTileRenderer packs the samples as interleaved CMYK (plus mask)
 * bytes for an IRenderOptions2 target. ColorModeTileRenderer converts each color mode to packed
 * ARGB ints for an IRegionFiller.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Both overrides are empty, so a writer of this type writes no header and no chunk bytes.
/// </summary>
internal sealed class RenderCallbackStub : ChunkWriterBase
{
    public override void WriteChunk(Element5 element, BinaryStreamReader2 reader, PositionedRecord record)
    {
    }

    public override void WriteHeader(Element5 element, BinaryRecordWriter7 writer)
    {
    }
}

[StringValue]
internal sealed partial class PsdRasterizer : IBoundsHandler, IRegionRenderer
{
    private ZenviNor.IColorPalette colorPalette;

    private PsdHeader header;

    private RenderOptions6 renderOptions;

    public PsdRasterizer(ImageSource source, ZenviNor.IColorPalette palette, PsdHeader c)
    {
        // The options object is created before the source is set, so GetRegion never returns null
        // after construction.
        this.renderOptions = new RenderOptions6();
        SetSource(source);
        this.colorPalette = palette;
        this.header = c;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool GetIsEmpty()
    {
        // Returns true only when a header is present and its color mode is CMYK, and false when
        // the header is null.
        if (this.header != null)
            return this.header.GetColorMode() == ZenviNor.FileFormats.Psd.ColorModes.Cmyk;
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public RenderOptions6 GetRegion()
    {
        return this.renderOptions;
    }

    public ImageSource GetSource()
    {
        return this.dqlh;
    }

    public void SetSource(ImageSource source)
    {
        this.dqlh = source;
    }

    internal PsdHeader GetColorInfo()
    {
        return this.header;
    }

    internal void SetColorInfo(PsdHeader colorModeData)
    {
        this.header = colorModeData;
    }

    public void Draw(ZenviNor.Rectangle a, IRegionFiller b)
    {
        // The tile renderer takes its header from the source, not from the header field, so its
        // color-mode switch follows the source. The same rectangle is passed as bounds and as the
        // unused last rectangle.
        IBoundsAware tileRenderer = new ColorModeTileRenderer(dqlh, this.colorPalette, this.dqlh.eluo(), a, b, a);

        // TileWriter2 splits the region and calls SetBounds on the renderer for each tile, so all
        // pixel work happens inside those callbacks.
        TileWriter2.WriteTiles(a, tileRenderer, null);
    }

    public void Render(ZenviNor.Rectangle a, RenderOptions6 b, IRenderOptions2 target)
    {
        // Unlike Draw, this path emits raw interleaved CMYK(+mask) bytes rather than ARGB ints,
        // and it needs a CMYK header or SetBounds throws.
        IBoundsAware tileRenderer = new CmykTileRenderer(dqlh, this.colorPalette, this.dqlh.eluo(), a, target, a, b);

        TileWriter2.WriteTiles(a, tileRenderer, null);
    }

    /// <summary>
    /// Converts the interleaved CMYK bytes in b to the destination format in c through the
    /// transformer. The rows have a stride of width times each format's component count. d supplies
    /// the source profile stream; e, when null, is replaced by an embedded fallback container.
    /// </summary>
    internal static void ComposeCmykImage(ZenviNor.Rectangle a, byte[] b, byte[] c, ZenviNor.Sources.StreamSource d, ZenviNor.Sources.StreamSource e, ColorValue f, ColorValue g, object h, PsdHeader i, int j)
    {
        var transformer = new InvertedColorTransformer();
        transformer.Configure(
            a.Width,
            a.Height,
            a.Width * f.GetComponentCount(),
            null,
            f,
            a,
            null,
            g,
            a.Width * g.GetComponentCount(),
            default(ColorConverter3),
            null,
            null,
            0,
            h);
        // Both containers are rewound to position 0 by CreateContainer, so a stream that was read
        // before is read again from its start.
        var destData = CreateContainer(d.Stream);
        var maskData = e != null ? CreateContainer(e.Stream) : EmbeddedSourceFactory.CreateSecondEmbeddedSource().GetStreamContainer();
        try
        {
            transformer.Initialize(destData, maskData, false, true);
            transformer.WriteRegion(a, b, 0, c, 0);
        }
        finally
        {
            // The containers go back to the shared cache in finally, so they are released even
            // when Initialize or WriteRegion throws.
            var cache = ImageCache.GetInstance();
            cache.ReleaseContainer(destData);
            cache.ReleaseContainer(maskData);
        }
    }

    private static ZenviNor.StreamContainer CreateContainer(System.IO.Stream dest)
    {
        // Rewinding mutates the caller's stream position; callers sharing the stream see it reset
        // to 0.
        dest.Position = 0;
        return new ZenviNor.StreamContainer(dest);
    }

    internal sealed partial class CmykTileRenderer : IBoundsAware
    {
        private readonly IRenderOptions2 target;

        private readonly ZenviNor.IColorPalette colorPalette;

        private readonly PsdHeader header;

        private ZenviNor.Rectangle bounds;

        private RenderOptions6 renderOptions;

        public CmykTileRenderer(ImageSource source, ZenviNor.IColorPalette b, PsdHeader c, ZenviNor.Rectangle d, IRenderOptions2 renderTarget, ZenviNor.Rectangle f, RenderOptions6 options)
        {
            this.dqls = source;
            this.bounds = d;
            this.target = renderTarget;
            this.colorPalette = b;
            this.header = c;
            this.renderOptions = options;
            // The options' channel count is set to a source value times the region width, so it
            // scales with the region and not with each tile.
            this.renderOptions.SetChannelCount(source.eltp() * this.bounds.Width);
        }

        public void SetBounds(ZenviNor.Rectangle a)
        {
            // Tiles outside the renderer's bounds give an empty intersection and are skipped
            // without taking the lock.
            ZenviNor.Rectangle _rect = ZenviNor.Rectangle.Intersect(this.bounds, a);
            if (_rect.IsEmpty)
                return;

            // The lock on the source's shared object serializes channel reads across tiles
            // rendered in parallel.
            lock (dqls.elut())
            {
                if (header.GetColorMode() == ZenviNor.FileFormats.Psd.ColorModes.Cmyk)
                {
                    RenderChannels(_rect, dqls.eltq());
                }
                else
                {
                    // Any color mode other than CMYK is rejected here, since RenderChannels only
                    // knows channel ids -1 to 3.
                    throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923664526));
                }
            }
        }

        private void RenderChannels(ZenviNor.Rectangle a, PsdChannelInfo[] subImages)
        {
            this.renderOptions.GetExportSettings();
            if (subImages.Length == 0)
                return;

            bool hasMask = false;
            byte[] maskData = null;
            byte[] black = null;
            byte[] cyan = null;
            byte[] magenta = null;
            byte[] yellow = null;

            // Channel id -1 is the mask, and ids 0 to 3 are cyan, magenta, yellow and black. Other
            // ids are ignored. When an id repeats, the later channel wins.
            for (int i = 0; i < subImages.Length; i++)
            {
                var subImage = subImages[i];

                switch (subImage.GetChannelId())
                {
                    case -1:
                        hasMask = true;
                        maskData = subImage.GetExtraData();
                        break;

                    case 0:
                        cyan = subImage.GetExtraData();
                        break;

                    case 1:
                        magenta = subImage.GetExtraData();
                        break;

                    case 2:
                        yellow = subImage.GetExtraData();
                        break;

                    case 3:
                        black = subImage.GetExtraData();
                        break;
                }
            }

            // The output format is chosen before the null check, so it is updated even when the
            // method then throws.
            this.renderOptions.SetExportSettings((hasMask ? ColorValue.fgon() : ColorValue.GetCmykDefault()));

            // All four color channels are required, and the mask data too when a mask channel was
            // seen. Otherwise the method throws instead of writing a partial tile.
            if (cyan == null || magenta == null || yellow == null || black == null || (hasMask && maskData == null))
                throw new ArgumentNullException(ResourceStrings2.GetString(-923664560));

            // The buffer holds one byte per channel per pixel of the full tile, and its unwritten
            // parts stay zero.
            var buffer = new byte[subImages.Length * a.Width * a.Height];

            // Clamps the copied area to the source extent, so a tile that runs past the layer's
            // right or bottom edge copies only the part that exists.
            int displayHeight = System.Math.Min(a.Height, this.dqls.GetDpiY() - a.Top);
            int displayWidth = System.Math.Min(a.Width, this.dqls.GetDpiX() - a.Left);

            // Only the displayed part of each row is filled, so the write index skips to the end
            // of the row of channel-count bytes per pixel. With width 10, displayWidth 8 and 4
            // channels, that is 8 bytes per row.
            var psdWidthToRenderingWidthDiff = (a.Width * subImages.Length) - (displayWidth * (hasMask ? 5 : 4));
            int getBufferIndex = 0;

            // The source index starts each row at the region's offset in the layer-wide channels.
            for (int i = 0; i < displayHeight; i++)
            {
                int extractBufferIndex = ((a.Top + i) * this.dqls.GetDpiX()) + a.Left;
                // Each pixel writes C, M, Y, K and then the mask byte if present, 4 or 5 bytes in
                // that fixed order.
                for (int j = 0; j < displayWidth; j++)
                {
                    buffer[getBufferIndex++] = cyan[extractBufferIndex];
                    buffer[getBufferIndex++] = magenta[extractBufferIndex];
                    buffer[getBufferIndex++] = yellow[extractBufferIndex];
                    buffer[getBufferIndex++] = black[extractBufferIndex];

                    if (hasMask)
                    {
                        buffer[getBufferIndex++] = maskData[extractBufferIndex];
                    }
                    extractBufferIndex++;
                }
                getBufferIndex += psdWidthToRenderingWidthDiff;
            }

            // Hands the full tile buffer to the target together with the tile's top-left and
            // bottom-right corners.
            target.__n8567f48c0bd443bd24383e40(a, buffer, new ZenviNor.Point(a.Left, a.Top),
                new ZenviNor.Point(a.Right, a.Bottom));
        }
    }

    private sealed partial class ColorModeTileRenderer : IBoundsAware
    {
        private readonly IRegionFiller regionFiller;

        private readonly ZenviNor.IColorPalette colorPalette;

        private readonly PsdHeader header;

        private ZenviNor.Rectangle bounds;

        public ColorModeTileRenderer(ImageSource source, ZenviNor.IColorPalette b, PsdHeader c, ZenviNor.Rectangle d, IRegionFiller filler, ZenviNor.Rectangle f)
        {
            this.dqlz = source;
            this.bounds = d;
            this.regionFiller = filler;
            this.colorPalette = b;
            this.header = c;
        }

        public void SetBounds(ZenviNor.Rectangle a)
        {
            ZenviNor.Rectangle _rect = ZenviNor.Rectangle.Intersect(bounds, a);
            if (_rect.IsEmpty)
                return;

            // One int per pixel of the clipped tile, laid out row-major with the clipped width as
            // stride.
            var buffer = new int[_rect.Width * _rect.Height];
            lock (dqlz.elut())
            {
                Dictionary<int, byte[]> psdImages = new Dictionary<int, byte[]>();
                for (int i = 0; i < dqlz.eltq().Length; i++)
                {
                    // Dictionary.Add throws if two channels share an id, so duplicate channel ids
                    // abort the tile.
                    psdImages.Add((int)dqlz.eltq()[i].GetChannelId(), dqlz.eltq()[i].GetExtraData());
                }

                // Channel id -1, when present, supplies per-pixel alpha. Without it pixels are
                // opaque.
                var hasMask = psdImages.ContainsKey(-1);
                switch (header.GetColorMode())
                {
                    case ZenviNor.FileFormats.Psd.ColorModes.Rgb:
                        RenderRgb(_rect, psdImages, hasMask, buffer);
                        break;
                    case ZenviNor.FileFormats.Psd.ColorModes.Cmyk:
                        RenderCmyk(_rect, psdImages, hasMask, buffer);
                        break;
                    case ZenviNor.FileFormats.Psd.ColorModes.Multichannel:
                        RenderMultichannel(_rect, psdImages, hasMask, buffer);
                        break;
                    case ZenviNor.FileFormats.Psd.ColorModes.Grayscale:
                    // Duotone is rendered as grayscale from its first channel alone.
                    case ZenviNor.FileFormats.Psd.ColorModes.Duotone:
                        RenderGrayscale(_rect, buffer, psdImages);
                        break;
                    case ZenviNor.FileFormats.Psd.ColorModes.Indexed:
                        RenderIndexed(_rect, psdImages, buffer);
                        break;
                    case ZenviNor.FileFormats.Psd.ColorModes.Lab:
                        RenderLab(_rect, psdImages, buffer, hasMask);
                        break;
                    default:
                        throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923664526));
                }
                // The buffer is filled while the lock is still held, so the source is not changed
                // between converting and writing.
                regionFiller.FillRegion(_rect, buffer, new ZenviNor.Point(_rect.Left, _rect.Top),
                new ZenviNor.Point(_rect.Right, _rect.Bottom));
            }
        }

        /// <summary>
        /// Returns the mask (or null) and, through the out parameters, channels 0 to 3 reduced to
        /// one byte per sample. The out names are generic, and CMYK callers use them as C, M, Y, K.
        /// At depth 8 the arrays are the dictionary's own. At other depths the divisor is depth/8:
        /// for 16 bits every second byte offset is read, so a 200-byte channel gives 100 samples.
        /// Keys 0 to 3 must exist, or the dictionary indexer throws.
        /// </summary>
        private static byte[] SplitChannels(Dictionary<int, byte[]> psdImages, int depth, out byte[] red, out byte[] green, out byte[] blue, out byte[] alpha)
        {
            byte[] mask = null;

            var hasMask = psdImages.ContainsKey(-1);

            if (depth != 8)
            {
                var uint16Access = ColorConverter2.GetPixelReader(depth);
                var divisor = depth / 8;
                red = new byte[psdImages[0].Length / divisor];
                green = new byte[psdImages[0].Length / divisor];
                blue = new byte[psdImages[0].Length / divisor];
                alpha = new byte[psdImages[0].Length / divisor];
                if (hasMask)
                    mask = new byte[psdImages[0].Length / divisor];

                for (int i = 0; i < psdImages[0].Length; i += divisor)
                {
                    red[i / divisor] = uint16Access(psdImages[0], i);
                    green[i / divisor] = uint16Access(psdImages[1], i);
                    blue[i / divisor] = uint16Access(psdImages[2], i);
                    alpha[i / divisor] = uint16Access(psdImages[3], i);
                    if (hasMask)
                        mask[i / divisor] = uint16Access(psdImages[-1], i);
                }
            }
            else
            {
                red = psdImages[0];
                green = psdImages[1];
                blue = psdImages[2];
                alpha = psdImages[3];
                if (hasMask)
                    mask = psdImages[-1];
            }

            return mask;
        }

        private void RenderRgb(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, bool hasMask, int[] c)
        {
            // The reader returned for the bit depth turns the sample starting at a byte index into
            // one byte.
            var accessor = ColorConverter2.GetPixelReader(header.GetBitsPerChannel());
            // A depth of 0 falls back to a factor of 1. Otherwise the helper's bytes-per-sample
            // value scales both the row offset and the column offset into the channel arrays.
            int depthMultiplier = header.GetBitsPerChannel() != 0 ? PsdStreamHelper.GetBytesPerPixel(header.GetBitsPerChannel()) : 1;

            for (int i = 0; i < a.Height; i++)
            {
                var sourceOffset = i * a.Width;
                var destOffset = (a.Top + i) * dqlz.GetDpiX() * depthMultiplier;
                for (int j = 0; j < a.Width; j++)
                {
                    var bIdx = destOffset + ((a.Left + j) * depthMultiplier);
                    byte r = accessor(subImages[0], bIdx);
                    byte g = accessor(subImages[1], bIdx);
                    byte b = accessor(subImages[2], bIdx);
                    // Without a mask channel every pixel gets alpha 255.
                    byte alpha = hasMask ? accessor(subImages[-1], bIdx) : (byte)255;

                    // Packs as 0xAARRGGBB. For example, r=0x12, g=0x34, b=0x56 and opaque alpha
                    // give 0xFF123456.
                    c[sourceOffset++] = (alpha << 24) | (r << 16) | (g << 8) | (b << 0);
                }
            }
        }

        private void RenderCmyk(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, bool hasMask, int[] b)
        {
            // When the owning image has a CMYK profile stream, conversion goes through the
            // profile. Otherwise it uses the plain formula below.
            if (((PsdImage2)this.dqlz.GetOwner()).GetCmykStreamSource() != null)
            {
                RenderCmykWithProfile(a, subImages, hasMask, b);
            }
            else
            {
                // Channels are reduced to 8-bit samples first, so idx below counts samples, not
                // bytes.
                byte[] mask = SplitChannels(subImages, header.GetBitsPerChannel(), out var cyan, out var magenta, out var yellow, out var black);

                for (var h = 0; h < a.Height; h++)
                {
                    var dIdx = h * a.Width;
                    var sIdx = (a.Top + h) * dqlz.GetDpiX();

                    for (int w = 0; w < a.Width; w++)
                    {
                        var idx = sIdx + (a.Left + w);
                        // PSD stores these samples so that 255 means no ink. Subtracting from 255
                        // restores the ink amount before the formula is applied.
                        int rDestVal = 255 - cyan[idx];
                        int gDestVal = 255 - magenta[idx];
                        int bDestVal = 255 - yellow[idx];
                        int kDestVal = 255 - black[idx];

                        // Traced: if stored C, M, Y and K are all 255, every ink value is 0 and r
                        // = 255 - 0 = 255, so the pixel is white. If stored K is 0, kDestVal is
                        // 255 and r = 255 - min(255, 0 + 255) = 0, so the pixel is black.
                        var r = 255 - System.Math.Min(255, ((rDestVal * (255 - kDestVal)) / 255) + kDestVal);
                        var g = 255 - System.Math.Min(255, ((gDestVal * (255 - kDestVal)) / 255) + kDestVal);
                        var b1 = 255 - System.Math.Min(255, ((bDestVal * (255 - kDestVal)) / 255) + kDestVal);
                        // The mask byte is shifted into the alpha byte. Without a mask the pixel
                        // is fully opaque.
                        var a1 = hasMask ? mask[idx] << 24 : unchecked((int)0xFF000000);
                        b[dIdx++] = a1 | (r << 16) | (g << 8) | (b1 << 0);
                    }
                }
            }
        }

        private void RenderCmykWithProfile(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, bool hasMask, int[] c)
        {
            var imageRect = this.dqlz.__n18bb25ccec122b23cebc0db1();

            // The unclipped tile is kept because the output buffer is laid out with the tile's
            // width and origin, while conversion works on the clipped rectangle.
            var tile = a;
            a = ZenviNor.Rectangle.Intersect(a, imageRect);

            byte[] mask = SplitChannels(subImages, header.GetBitsPerChannel(), out var cyan, out var magenta, out var yellow, out var black);

            // Each channel is passed through PixelCompositor with the image rectangle and the
            // clipped rectangle. The length of the result is then used as the pixel count.
            cyan = PixelCompositor.dpmu(cyan, imageRect, a);
            magenta = PixelCompositor.dpmu(magenta, imageRect, a);
            yellow = PixelCompositor.dpmu(yellow, imageRect, a);
            black = PixelCompositor.dpmu(black, imageRect, a);

            if (hasMask)
                mask = PixelCompositor.dpmu(mask, imageRect, a);

            // Interleaves four bytes per pixel in C, M, Y, K order, the layout ComposeCmykImage
            // reads for the CMYK default format.
            var src = new byte[4 * black.Length];

            var srcIndex = 0;
            for (var j = 0; j < black.Length; j++)
            {
                src[srcIndex++] = cyan[j];
                src[srcIndex++] = magenta[j];
                src[srcIndex++] = yellow[j];
                src[srcIndex++] = black[j];
            }

            var format = ColorValue.GetBgrTriple();

            var image = (PsdImage2)this.dqlz.GetOwner();
            var dest = new byte[a.Width * a.Height * format.GetComponentCount()];
            // The RGB stream of the image is passed as the second profile. The result lands in
            // dest, laid out with the format's component count per pixel.
            PsdRasterizer.ComposeCmykImage(a, src, dest, image.GetCmykStreamSource(), image.GetRgbStreamSource(), ColorValue.GetCmykDefault(), format, image.GetUserData(), this.header, 0);

            for (var j = 0; j < a.Height; j++)
            {
                // Places clipped rows at their offset inside the tile. For example, with a tile at
                // (100, 50) of width 64 and the clipped area starting at (110, 52), row 0 starts
                // at index 2*64 + 10 = 138.
                int dIdx = ((a.Top - tile.Top + j) * tile.Width) + (a.Left - tile.Left);
                var idx = j * a.Width;

                for (int k = 0; k < a.Width; k++)
                {
                    var mIdx = idx + k;
                    var mask1 = hasMask ? mask[mIdx] << 24 : unchecked((int)0xFF000000);
                    // The format's components are read with the first byte as blue and the third
                    // as red, then repacked as ARGB.
                    var r = dest[(mIdx * format.GetComponentCount()) + 2];
                    var g = dest[(mIdx * format.GetComponentCount()) + 1];
                    var b = dest[(mIdx * format.GetComponentCount()) + 0];
                    c[dIdx] = mask1 | (r << 16) | (g << 8) | (b << 0);
                    dIdx++;
                }
            }
        }

        private void RenderMultichannel(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, bool hasMask, int[] c)
        {
            for (var i = 0; i < a.Height; i++)
            {
                var dIdx = i * a.Width;
                var sIdx = (a.Top + i) * dqlz.GetDpiX();
                for (var j = 0; j < a.Width; j++)
                {
                    var idx = sIdx + (a.Left + j);
                    // Only channels 0 to 2 are used, each inverted from 255, so a stored 255 gives
                    // 0 in that component.
                    var r = 255 - subImages[0][idx];
                    var g = 255 - subImages[1][idx];
                    var b = 255 - subImages[2][idx];
                    var a1 = hasMask ? subImages[-1][idx] << 24 : unchecked((int)0xFF000000);

                    c[dIdx++] = a1 | (r << 16) | (g << 8) | (b << 0);
                }
            }
        }

        private void RenderGrayscale(ZenviNor.Rectangle a, int[] b, Dictionary<int, byte[]> subImages)
        {
            // The alpha for each pixel comes from the reader built for this source and channel
            // set, queried with the tile-relative position and the byte index.
            var alphaReader = DataReaderFactory.CreateForData(this.dqlz, subImages);
            var rowStride = this.dqlz.GetDpiX();
            var channel = subImages[0];
            // For multi-byte samples only the last byte of each sample is read. At 16 bits, pixel
            // column 3 of a row is read at row start + 1 + 6.
            var bytesPerPixel = header.GetBitsPerChannel() / 8;
            var misalignment = bytesPerPixel - 1;
            var image = (PsdImage2)this.dqlz.GetOwner();

            EntityAppearance prof = image.GetLayerCollection().dynj();

            // The profile path runs only with a gray profile stream, a non-null appearance object
            // and a visible flag. Otherwise the gray value is copied into R, G and B unchanged.
            if (image.GetGrayStreamSource() != null && prof != null && prof.IsVisible())
            {
                // A new converter is built from the gray and RGB profile streams on each call, so
                // every tile pays for that setup.
                var converter = new ColorTransformCache(image.GetGrayStreamSource().Stream, image.GetRgbStreamSource().Stream, false, false);

                // Despite its name, this array receives three output bytes, packed as R, G, B in
                // index order 0, 1, 2.
                var cmykOut = new byte[3];

                for (var h = 0; h < a.Height; h++)
                {
                    var wOffset = h * a.Width;
                    var sIdx = (a.Top + h) * rowStride * bytesPerPixel;
                    for (int w = 0; w < a.Width; w++)
                    {
                        var realIndex = sIdx + misalignment + ((a.Left + w) * bytesPerPixel);
                        converter.FillColor(channel[realIndex], cmykOut);

                        var b1 = alphaReader.__nbeab1e83c8c6cafd1ce05aec(w, h, realIndex);
                        b[wOffset++] = b1 | (cmykOut[0] << 16) | (cmykOut[1] << 8) | (cmykOut[2] << 0);
                    }
                }
                return;
            }

            for (var h = 0; h < a.Height; h++)
            {
                var wOffset = h * a.Width;
                var sIdx = (a.Top + h) * rowStride * bytesPerPixel;
                for (int w = 0; w < a.Width; w++)
                {
                    var realIndex = sIdx + misalignment + ((a.Left + w) * bytesPerPixel);

                    var alfa1 = alphaReader.__nbeab1e83c8c6cafd1ce05aec(w, h, realIndex);
                    var colorValue = channel[realIndex];
                    // a common color value is used to produce gray: g = r = b
                    b[wOffset++] = alfa1 | (colorValue << 16) | (colorValue << 8) | (colorValue << 0);
                }
            }
        }

        private void RenderIndexed(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, int[] c)
        {
            for (var i = 0; i < a.Height; i++)
            {
                var dIdx = i * a.Width;
                var sIdx = (a.Top + i) * dqlz.GetDpiX();
                for (var j = 0; j < a.Width; j++)
                {
                    var idx = sIdx + (a.Left + j);
                    var value = subImages[0][idx];
                    // Each palette color is read from three entries 256 apart: value for red,
                    // value+256 for green and value+512 for blue. The results are packed with full
                    // alpha and no mask.
                    var r = colorPalette.GetArgb32Color(value);
                    var g = colorPalette.GetArgb32Color(value + 256);
                    var b = colorPalette.GetArgb32Color(value + 512);

                    c[dIdx++] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | (b << 0);
                }
            }
        }

        private void RenderLab(ZenviNor.Rectangle a, Dictionary<int, byte[]> subImages, int[] c, bool hasMask)
        {
            for (var i = 0; i < a.Height; i++)
            {
                var dIdx = i * a.Width;
                var sIdx = (a.Top + i) * dqlz.GetDpiX();
                for (var j = 0; j < a.Width; j++)
                {
                    var idx = sIdx + (a.Left + j);
                    var l = subImages[0][idx];
                    var ab = subImages[1][idx];
                    var bb = subImages[2][idx];

                    // Example: a stored L of 255 gives 100, and a stored 128 in the a or b channel
                    // gives 0, the neutral axis.
                    var L = l / 255.0 * 100.0; // not 0..100 but rather 0..255. At this point, we need to do this conversion
                    var a1 = ab - 128; // the stored value is mapped to 0..255 instead of -128..127
                    var b1 = bb - 128;

                    // Lab goes to an intermediate color space and then to RGB, both with the D65
                    // white point.
                    ColorConverter2.LabToPelvilia(L, a1, b1, out var x, out var y, out var z, WhitePointIlluminant.D65);
                    ColorConverter2.PelviliaToRgb(x, y, z, out var r, out var g, out var b, WhitePointIlluminant.D65);

                    var alpha = hasMask ? subImages[-1][idx] << 24 : unchecked((int)0xFF000000);

                    c[dIdx++] = alpha | (r << 16) | (g << 8) | (b << 0);
                }
            }
        }
    }
}

/// <summary>
/// Base element that carries a label and a description string, both null until set.
/// </summary>
internal abstract class NamedValueBase : StyledElement
{
    private string label;
    private string description;

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    internal string GetDescription()
    {
        return description;
    }

    internal void SetDescription(string value)
    {
        description = value;
    }
}

internal sealed class ImageFormatDetector2 : BinaryWriterBase2
{
    /// <summary>
    /// Returns false for a null stream, for an element that is not ebv, or when WriteNode fails.
    /// Otherwise it returns the result of writing the element's bcbf value as a 32-bit unsigned
    /// integer after the node.
    /// </summary>
    public override bool Read(System.IO.Stream a, StyledElement element)
    {
        if (a == null)
        {
            return false;
        }

        ebv guid;
        if ((guid = element as ebv) == null)
        {
            return false;
        }

        if (!WriteNode(a, element))
        {
            return false;
        }

        return WriteUInt32(a, guid.bcbf());
    }
}

/// <summary>
/// Packs two fields into one 32-bit word: bits 0 to 2 and bits 3 to 31. For example, a raw value of
/// 0x2B gives low bits 3 and high bits 5.
/// </summary>
internal struct BitfieldHeader
{
    private uint value;

    public uint GetLowBits()
    {
        return this.value & 0b0111; // return _lower 3-bits_ coded values 2^3 = 8 combinations
    }

    public void SetLowBits(uint value)
    {
        // Values above 7 are truncated to their lowest three bits, so SetLowBits(9) stores 1 and
        // the high field is left unchanged.
        this.value = (this.value & 0xFFFFFFF8) | (value & 0b0111);
    }

    public uint GetHighBits()
    {
        return (this.value & 0xFFFFFFF8) >> 3;
    }

    public void SetHighBits(uint value)
    {
        // The shift drops the top three bits of the argument, since only 29 bits fit above the low
        // field.
        this.value = (this.value & 0b0111) | ((value << 3) & 0xFFFFFFF8);
    }

    public BitfieldHeader Read(System.IO.BinaryReader reader)
    {
        // Reads 4 bytes. The struct it is called on is updated, and a copy is returned as well.
        value = reader.ReadUInt32();
        return this;
    }
}

/// <summary>
/// A 128-bit value read as two consecutive 64-bit integers.
/// </summary>
internal struct WideKey
{
    private ulong first;
    private ulong second;

    public WideKey Read(System.IO.BinaryReader reader)
    {
        // The order matters: the first 8 bytes go to first and the next 8 to second.
        this.first = reader.ReadUInt64();
        this.second = reader.ReadUInt64();
        return this;
    }
}

/// <summary>
/// Header whose flags word holds kind (bits 0 to 3), status (bits 4 to 7), priority (bits 8 and 9)
/// and reserved (bits 10 to 31). Example: flags 0x1234 gives kind 4, status 3, priority 2 and
/// reserved 4.
/// </summary>
internal struct RecordHeader13
{
    private uint flags;
    public uint count;
    public Record Primary;
    public Record Secondary;
    public Record Tertiary;
    public Record Quaternary;
    public Record Quinary;

    public uint GetKind()
    {
        return this.flags & 0b1111;
    }

    public void SetKind(uint value)
    {
        this.flags = (this.flags & 0xFFFFFFF0) | (value & 0b1111);
    }

    public uint GetStatus()
    {
        return (this.flags & 0b11110000) >> 4;
    }

    public void SetStatus(uint value)
    {
        // The value is masked to 4 bits after shifting, so SetStatus(17) stores 1 and the other
        // fields keep their bits.
        this.flags = (this.flags & 0xFFFFFF0F) | (value << 4 & 0b11110000);
    }

    public uint GetPriority()
    {
        return (this.flags & 0b0000001100000000) >> 8;
    }

    public void SetPriority(uint value)
    {
        this.flags = (this.flags & 0xFFFFFCFF) | (value << 8 & 0b0000001100000000);
    }

    public uint GetReserved()
    {
        return (this.flags & 0xFFFFFC00) >> 10;
    }

    public void SetReserved(uint value)
    {
        // The mask keeps the low 10 bits, which are kind, status and priority. The value is placed
        // above them, and its top 10 bits are lost.
        this.flags = (this.flags & 0b000000000000000001111111111) | (value << 10 & 0xFFFFFC00);
    }

    /// <summary>
    /// The order of fields in the stream is the flags word, the count, then five records read one
    /// after another. Each record starts from default and takes its content only from ReadFrom.
    /// </summary>
    public RecordHeader13 Read(System.IO.BinaryReader reader)
    {
        this.flags = reader.ReadUInt32();
        this.count = reader.ReadUInt32();
        this.Primary = default(Record).ReadFrom(reader);
        this.Secondary = default(Record).ReadFrom(reader);
        this.Tertiary = default(Record).ReadFrom(reader);
        this.Quaternary = default(Record).ReadFrom(reader);
        this.Quinary = default(Record).ReadFrom(reader);
        return this;
    }
}

/// <summary>
/// Returns a fresh IFC4X3 entity instance on each call, so callers never share instances.
/// </summary>
internal sealed class CompositeCurveOnSurfaceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCompositeCurveOnSurface4X3();
    }
}

internal sealed class SpatialZoneFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSpatialZone4X3();
    }
}

internal sealed class EdgeCurveFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEdgeCurve4X3();
    }
}

/// <summary>
/// Returns a fresh IFC4 measure type instance on each call.
/// </summary>
internal sealed class AccelerationMeasureFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAccelerationMeasure4();
    }
}

internal sealed class SurfaceStyleLightingFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceStyleLighting4();
    }
}

internal sealed class DerivedProfileFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDerivedProfileDef2X3();
    }
}

/// <summary>
/// Returns a new IFC2X3 measure type instance on each call, for the type lookup that
/// IIfcTypeProvider serves.
/// </summary>
internal sealed class VolumeMeasureFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcVolumeMeasure2X3();
    }
}

internal sealed class ElectricVoltageMeasureFactory2 : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricVoltageMeasure2X3();
    }
}

/// <summary>
/// Exception that adds an integer index to the base built from the counter state.
/// </summary>
internal sealed class IndexedWrapper : ReferenceResolutionException
{
    public int Index;

    public IndexedWrapper(int a, ICounterState b) : base(b)
    {
        Index = a;
    }
}

internal sealed class RecordSerializer14
{
    /// <summary>
    /// Reads three fields in order: an int cast to ColorValue3, an ARGB color through ColorIo, and
    /// an int cast to BrushInfo.
    /// </summary>
    public static RenderContext3 Read(System.IO.BinaryReader reader)
    {
        var context = new RenderContext3();

        context.SetState((ColorValue3)reader.ReadInt32());
        context.SetDepth(ColorIo.ReadArgbColor(reader));
        context.SetTarget((BrushInfo)reader.ReadInt32());

        return context;
    }

    /// <summary>
    /// Writes the same three fields in the order Read consumes them, so the two stay paired for
    /// round trips.
    /// </summary>
    public static void Write(System.IO.BinaryWriter writer, RenderContext3 context)
    {
        writer.Write((int)context.GetState());
        ColorIo.WriteRgbColor(writer, context.GetDepth());
        writer.Write((int)context.GetTarget());
    }
}

[StringValue]
internal sealed class ZeroHeaderBlock : SerializableBlock
{
    /// <summary>
    /// Reports its kind as BlockKind3.Float.
    /// </summary>
    public override BlockKind3 Data => BlockKind3.Float;

    internal override byte[] GetPayloadBytes()
    {
        // The payload is a zero-filled array of the header size, with only byte 1 set to 6.
        byte[] data = new byte[GetHeaderSize()];

        data[1] = 6;

        return data;
    }
}

[StringValue]
internal sealed class ShortRecord4 : BinaryRecord
{
    private short value;

    public ShortRecord4()
    {
        // The constructor sets Level to 1047.
        Level = 1047;
    }

    public override int GetBodyLength()
    {
        // Two bytes, matching the single 16-bit value written below.
        return 2;
    }

    public override int GetFlags()
    {
        return 6;
    }

    public short GetShortValue()
    {
        return this.value;
    }

    public void SetShortValue(short value)
    {
        this.value = value;
    }

    protected override void __n73cb3aacec2c20472b9b6f77(ZenviNor.StreamContainer stream)
    {
        // Writes the value big-endian, so 0x0102 is written as the bytes 01 then 02.
        stream.Write(BigEndianConverter.Int16ToBigEndianBytes(value));
    }
}

internal sealed class GeometryRecord : IdHolderBase
{
    private ZenviNor.RectangleF bounds;
    private ZenviNor.RectangleF clipBounds;
    private int mode;

    public RecordKind4 ReadKind()
    {
        // Casts the integer result of the base member ayyl to RecordKind4, with no range check.
        return (RecordKind4)ayyl();
    }

    public ZenviNor.RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value)
    {
        this.bounds = value;
    }

    public ZenviNor.RectangleF GetClipBounds()
    {
        return this.clipBounds;
    }

    public void SetClipBounds(ZenviNor.RectangleF value)
    {
        this.clipBounds = value;
    }

    public int GetMode()
    {
        return this.mode;
    }

    public void SetMode(int value)
    {
        this.mode = value;
    }
}
