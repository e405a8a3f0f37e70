/*
 * Supplies ARGB32 pixels for JPEG 2000 images region by region. Jpeg2000Loader holds the image and
 * load options, plus the stream state and codestream loader when it is built from a tile.
 * LoadPartialArgb32Pixels passes these to a PixelRegionLoader and lets
 * RectangleTiler.ProcessRegion run it over the requested rectangle. PixelRegionLoader detects RGB
 * or CMYK from the stream, builds a matching region reader and probes it once, and enforces a
 * maximum decoding time. It converts decoded component tables into packed 32-bit words: samples
 * are offset and reduced to 8 bits with rounding, and output color channels are clamped to 0..255.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.ImageLoadOptions;

internal sealed partial class Jpeg2000Loader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// This field and streamState are set only by the tile constructor. Both stay null for a loader
    /// built from an image and are passed as they are to each PixelRegionLoader.
    /// </summary>
    private readonly Jpeg2000Loader2 codestreamLoader;
    private readonly BufferedStreamState streamState;
    /// <summary>
    /// Null until SetLoadOptions is called. Each region load takes its value at that moment, and a
    /// null value makes the time limit fall back to Jpeg2000LoadOptions.dofu().
    /// </summary>
    private Jpeg2000LoadOptions loadOptions;
    private Jpeg2000Tile tile;
    /// <summary>
    /// SetImage replaces this holder rather than changing its contents, so a PixelRegionLoader
    /// built earlier keeps the image it was given.
    /// </summary>
    private ImageHolder<Jpeg2000Image> imageHolder;

    /// <summary>
    /// Wraps the image in a holder and initializes with the tile taken from image.dmzw().
    /// </summary>
    public Jpeg2000Loader(Jpeg2000Image image) : base()
    {
        this.imageHolder = new ImageHolder<Jpeg2000Image>(image);
        this.Initialize(image.dmzw());
    }

    /// <summary>
    /// Starts with an empty image holder, so GetImage reflects an image only after SetImage; the
    /// stream state and codestream loader come from the caller.
    /// </summary>
    public Jpeg2000Loader(Jpeg2000Tile tile, BufferedStreamState streamState, Jpeg2000Loader2 codestreamLoader) : base()
    {
        this.imageHolder = new ImageHolder<Jpeg2000Image>();
        this.streamState = streamState;
        this.codestreamLoader = codestreamLoader;
        this.Initialize(tile);
    }

    /// <summary>
    /// Passes a two-element array (this loader, then the tile) and the resource stream to nzs of
    /// the shared engine. Both constructors call it last, after their own fields are assigned, so
    /// the receiver sees those fields set.
    /// </summary>
    private void Initialize(Jpeg2000Tile encodedCodestream)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = encodedCodestream;
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public Jpeg2000Image GetImage()
    {
        return this.imageHolder.apby();
    }

    public void SetImage(Jpeg2000Image value)
    {
        this.imageHolder = new ImageHolder<Jpeg2000Image>(value);
    }

    public bool IsRawDataAvailable
    {
        get { return false; }
    }

    public RawDataSettings RawDataSettings
    {
        get { throw new NotImplementedException("The method or operation is not implemented."); }
    }

    public Jpeg2000LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    public void SetLoadOptions(Jpeg2000LoadOptions value)
    {
        this.loadOptions = value;
    }

    /// <summary>
    /// The using block disposes the region loader even when ProcessRegion throws. loadOptions must
    /// be null or implement IProgressSource, because the explicit cast throws otherwise.
    /// </summary>
    public void LoadPartialArgb32Pixels(Rectangle rect, IPartialArgb32PixelLoader loader)
    {
        using (var impl = new PixelRegionLoader(this.GetImage(), this.streamState, this.codestreamLoader, this.loadOptions, rect, loader))
        {
            RectangleTiler.ProcessRegion(rect, impl, (IProgressSource)this.loadOptions);
        }
    }

    public void LoadRawData(Rectangle rect, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        throw new NotImplementedException("The method or operation is not implemented.");
    }

    private sealed partial class PixelRegionLoader : IPixelSource, IDisposable
    {
        /// <summary>
        /// These fields hold references taken at construction, so later SetImage or SetLoadOptions
        /// calls on the owner do not reach an existing instance.
        /// </summary>
        private readonly Jpeg2000Loader2 codestreamLoader;
        private readonly Jpeg2000Image image;
        private readonly IPartialArgb32PixelLoader pixelLoader;
        private readonly Rectangle region;
        private BufferedStreamState streamState;
        private Jpeg2000LoadOptions loadOptions;

        /// <summary>
        /// Only stores references; no stream access or decoding happens here.
        /// </summary>
        public PixelRegionLoader(Jpeg2000Image image, BufferedStreamState streamState, Jpeg2000Loader2 codestreamLoader, Jpeg2000LoadOptions loadOptions, Rectangle region, IPartialArgb32PixelLoader pixelLoader)
        {
            this.image = image;
            this.streamState = streamState;
            this.codestreamLoader = codestreamLoader;
            this.region = region;
            this.pixelLoader = pixelLoader;
            this.loadOptions = loadOptions;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Loads an IccProfile from the stream to read its CMYK and RGB flags, then unloads it. A
        /// null stream throws ArgumentNullException.
        /// </summary>
        private void ReadColorSpace(Stream codeStream, out bool isCmyk, out bool isRgb)
        {
            if (codeStream == null)
            {
                throw new ArgumentNullException("codeStream");
            }

            var jpegImage = new IccProfile();

            jpegImage.Load(codeStream);

            isCmyk = jpegImage.IsCmyk();
            isRgb = jpegImage.IsRgb();

            jpegImage.Unload();
        }

        /// <summary>
        /// Picks a decoder from the detected color space, checking CMYK first (BitmapTileDecoder)
        /// and then RGB (RgbPixelFormatLoader). It returns null for a null stream or when neither
        /// flag is set. The out flags start false so that every path assigns them; after a failure
        /// they keep what ReadColorSpace found while the method returns null.
        /// </summary>
        private IRegionReader CreateRegionReader(Stream stream, Rectangle bounds, LoadOptions options, out bool isCmyk, out bool isRgb)
        {
            IRegionReader reader = null;
            isCmyk = false;
            isRgb = false;

            if (stream != null)
            {
                try
                {
                    this.ReadColorSpace(stream, out isCmyk, out isRgb);
                    if (isCmyk)
                    {
                        // The last argument is the negation of image.dobu().bybj(), and both
                        // decoders get the same value.
                        reader = new BitmapTileDecoder(stream, options, bounds, this.image.dobu().bybj() == false);
                    }
                    else if (isRgb)
                    {
                        reader = new RgbPixelFormatLoader(stream, options, bounds, this.image.dobu().bybj() == false);
                    }

                    if (reader != null)
                    {
                        // A 1x1 read at the origin makes a bad stream fail here, inside the try,
                        // instead of during the real region read.
                        int[] probe = new int[1];
                        var probeRect = new Rectangle(0, 0, 1, 1);
                        reader.Read(probe, probeRect);
                    }
                }
                catch
                {
                    if (reader != null)
                    {
                        reader.Dispose();
                    }

                    return null;
                }
            }

            return reader;
        }

        /// <summary>
        /// Compares the seconds elapsed since decodedImage.dmzu() with MaximumDecodingTime, or with
        /// Jpeg2000LoadOptions.dofu() when no options are set; only strictly greater counts as
        /// exceeded. Example: 45 seconds elapsed against a limit of 30 returns true, and exactly 30
        /// returns false.
        /// </summary>
        private bool IsDecodingTimeExceeded(Jpeg2000Image decodedImage)
        {
            DateTime now = DateTime.Now;

            return (now.Subtract(decodedImage.dmzu()).TotalSeconds) > (this.loadOptions != null ? (double)this.loadOptions.MaximumDecodingTime : Jpeg2000LoadOptions.dofu());
        }

        /// <summary>
        /// Throws Jpeg2000Exception once the limit is passed, which aborts whatever step calls it.
        /// </summary>
        private void CheckDecodingTime(Jpeg2000Image decodedImage)
        {
            if (this.IsDecodingTimeExceeded(decodedImage))
            {
                throw new Jpeg2000Exception("Maximum decoding time reached");
            }
        }

        /// <summary>
        /// Packs the RGB(A) components of tile into ARGB words for area. Samples are read at row *
        /// stride + column in the full component tables, while output is written densely from 0 in
        /// row-major order. Example: area left 2, top 1 and stride 10 reads index 12 first and
        /// writes it to output[0]. Components 0..2 are red, green and blue, and a fourth component
        /// is alpha when the tile has more than three.
        /// </summary>
        private void ConvertRgb(Rectangle area, int stride, IList<int> output, Jpeg2000Tile tile)
        {
            bool hasAlpha = tile.GetComponentCount() > 3u;
            int redShift = 0;
            int greenShift = 0;
            int blueShift = 0;
            int alphaShift = 0;
            ChannelMask[] components = tile.GetComponents();
            // Depths above 8 bits get a right shift of depth - 8, so a 12-bit sample shifts by 4;
            // depths of 8 bits or fewer leave the shift at 0.
            if (components[0].GetCell7() > 8u)
            {
                redShift = (int)(components[0].GetCell7() - 8u);
            }
            if (components[1].GetCell7() > 8u)
            {
                greenShift = (int)(components[1].GetCell7() - 8u);
            }
            if (components[2].GetCell7() > 8u)
            {
                blueShift = (int)(components[2].GetCell7() - 8u);
            }
            if (hasAlpha)
            {
                // For alpha the unsigned subtraction can wrap: depth 7 gives 7 - 8 = uint max,
                // which casts to -1 and Math.Max turns into 0.
                alphaShift = Math.Max(0, (int)(components[3].GetCell7() - 8u));
            }
            int outIndex = 0;
            IList<int> redData = components[0].GetTable().bxln();
            IList<int> greenData = components[1].GetTable().bxln();
            IList<int> blueData = components[2].GetTable().bxln();
            IList<int> alphaData = null;
            if (hasAlpha)
            {
                alphaData = components[3].GetTable().bxln();
            }

            int bottom = area.Bottom;
            int right = area.Right;
            // Pixels whose index reaches past the shortest color table produce no output word, and
            // outIndex does not advance for them.
            int available = Math.Min(redData.Count, Math.Min(greenData.Count, blueData.Count));

            // When the output and all color tables are plain int arrays (and the alpha table too,
            // if present), the loop indexes arrays directly; otherwise the IList loop below does
            // the same math.
            if (output is int[] outputArray && redData is int[] redArray && greenData is int[] greenArray && blueData is int[] blueArray)
            {
                if (!hasAlpha || alphaData is int[])
                {
                    int[] alphaArray = alphaData as int[];
                    for (int row = area.Top; row < bottom; row++)
                    {
                        int rowOffset = row * stride;
                        for (int column = area.Left; column < right; column++)
                        {
                            // -16777216 is 0xFF000000, fully opaque alpha for tiles without an
                            // alpha component.
                            int alpha = -16777216;
                            int index = rowOffset + column;
                            if (hasAlpha)
                            {
                                alpha = alphaArray[index];
                                // When GetCell9() is nonzero the sample is offset by half its
                                // range, 1 << (depth - 1): for 8 bits, -128 becomes 0 and 127
                                // becomes 255.
                                alpha += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                                // Shifts down to 8 bits and adds the bit just below the cut, which
                                // rounds half up. Example with shift 4: 2040 >> 4 is 127 and (2040
                                // >> 3) % 2 is 1, giving 128.
                                alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                                alpha <<= 24;
                            }
                            // Alpha is read before this check, so the alpha table must reach every
                            // index in area even where color is skipped.
                            if (index < available)
                            {
                                int red = redArray[index];
                                red += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                                red = (red >> redShift) + ((red >> redShift - 1) % 2);
                                int green = greenArray[index];
                                green += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                                green = (green >> greenShift) + ((green >> greenShift - 1) % 2);
                                int blue = blueArray[index];
                                blue += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                                blue = (blue >> blueShift) + ((blue >> blueShift - 1) % 2);
                                // Clamps after rounding: a 12-bit 4095 rounds to 256 and is held
                                // at 255, and negative values are held at 0.
                                if (red > 255)
                                {
                                    red = 255;
                                }
                                else if (red < 0)
                                {
                                    red = 0;
                                }
                                if (green > 255)
                                {
                                    green = 255;
                                }
                                else if (green < 0)
                                {
                                    green = 0;
                                }
                                if (blue > 255)
                                {
                                    blue = 255;
                                }
                                else if (blue < 0)
                                {
                                    blue = 0;
                                }
                                // Packs alpha, red, green and blue into bytes 3..0 of the word.
                                outputArray[outIndex++] = alpha | (red << 16) | (green << 8) | blue;
                            }
                        }
                    }
                    return;
                }
            }
            // IList path for when the fast-path conditions fail; it gives the same results.
            for (int row = area.Top; row < bottom; row++)
            {
                int rowOffset = row * stride;
                for (int column = area.Left; column < right; column++)
                {
                    int alpha = -16777216;
                    int index = rowOffset + column;
                    if (hasAlpha)
                    {
                        alpha = alphaData[index];
                        alpha += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                        alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                        alpha <<= 24;
                    }
                    if (index < available)
                    {
                        int red = redData[index];
                        red += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                        red = (red >> redShift) + ((red >> redShift - 1) % 2);
                        int green = greenData[index];
                        green += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                        green = (green >> greenShift) + ((green >> greenShift - 1) % 2);
                        int blue = blueData[index];
                        blue += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                        blue = (blue >> blueShift) + ((blue >> blueShift - 1) % 2);
                        if (red > 255)
                        {
                            red = 255;
                        }
                        else if (red < 0)
                        {
                            red = 0;
                        }
                        if (green > 255)
                        {
                            green = 255;
                        }
                        else if (green < 0)
                        {
                            green = 0;
                        }
                        if (blue > 255)
                        {
                            blue = 255;
                        }
                        else if (blue < 0)
                        {
                            blue = 0;
                        }
                        output[outIndex++] = alpha | (red << 16) | (green << 8) | blue;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the CMYK(A) components of tile for area, using the same stride indexing, dense
        /// output order and per-sample offset, shift and rounding as ConvertRgb. A fifth component
        /// is alpha when the tile has more than four. With packChannels each word holds the cyan,
        /// magenta, yellow and black bytes; otherwise the inks are turned into RGB. There is no
        /// shortest-table guard here, so every table must cover each index in area.
        /// </summary>
        private void ConvertCmyk(Rectangle area, int stride, bool packChannels, IList<int> output, Jpeg2000Tile tile)
        {
            bool hasAlpha = tile.GetComponentCount() > 4u;
            int cyanShift = 0;
            int magentaShift = 0;
            int yellowShift = 0;
            int blackShift = 0;
            int alphaShift = 0;
            ChannelMask[] components = tile.GetComponents();
            IList<int> cyanData = components[0].GetTable().bxln();
            IList<int> magentaData = components[1].GetTable().bxln();
            IList<int> yellowData = components[2].GetTable().bxln();
            IList<int> blackData = components[3].GetTable().bxln();
            IList<int> alphaData = null;
            if (hasAlpha)
            {
                alphaData = components[4].GetTable().bxln();
            }
            if (components[0].GetCell7() > 8u)
            {
                cyanShift = (int)(components[0].GetCell7() - 8u);
            }
            if (components[1].GetCell7() > 8u)
            {
                magentaShift = (int)(components[1].GetCell7() - 8u);
            }
            if (components[2].GetCell7() > 8u)
            {
                yellowShift = (int)(components[2].GetCell7() - 8u);
            }
            if (components[3].GetCell7() > 8u)
            {
                blackShift = (int)(components[3].GetCell7() - 8u);
            }
            if (hasAlpha)
            {
                alphaShift = Math.Max(0, (int)(components[4].GetCell7() - 8u));
            }
            int outIndex = 0;
            int bottom = area.Bottom;
            int right = area.Right;
            // Fast path over plain int arrays, taken only when the alpha table, if present, is an
            // int array too.
            if (output is int[] outputArray && cyanData is int[] cyanArray && magentaData is int[] magentaArray && yellowData is int[] yellowArray && blackData is int[] blackArray)
            {
                if (!hasAlpha || alphaData is int[])
                {
                    int[] alphaArray = alphaData as int[];
                    // Packed mode stores the ink values without converting them to RGB.
                    if (packChannels)
                    {
                        for (int row = area.Top; row < bottom; row++)
                        {
                            int rowOffset = row * stride;
                            for (int column = area.Left; column < right; column++)
                            {
                                int alpha = -16777216;
                                int index = rowOffset + column;
                                if (hasAlpha)
                                {
                                    alpha = alphaArray[index];
                                    alpha += (components[4].GetCell9() > 0u) ? (1 << (int)components[4].GetCell7() - 1) : 0;
                                    alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                                    alpha <<= 24;
                                }
                                int cyan = cyanArray[index];
                                cyan += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                                cyan = (cyan >> cyanShift) + ((cyan >> cyanShift - 1) % 2);
                                int magenta = magentaArray[index];
                                magenta += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                                magenta = (magenta >> magentaShift) + ((magenta >> magentaShift - 1) % 2);
                                int yellow = yellowArray[index];
                                yellow += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                                yellow = (yellow >> yellowShift) + ((yellow >> yellowShift - 1) % 2);
                                int black = blackArray[index];
                                black += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                                black = (black >> blackShift) + ((black >> blackShift - 1) % 2);
                                // Magenta, yellow and black are clamped here; cyan is clamped
                                // inline where the word is built.
                                if (magenta > 255)
                                {
                                    magenta = 255;
                                }
                                else if (magenta < 0)
                                {
                                    magenta = 0;
                                }
                                if (yellow > 255)
                                {
                                    yellow = 255;
                                }
                                else if (yellow < 0)
                                {
                                    yellow = 0;
                                }
                                if (black > 255)
                                {
                                    black = 255;
                                }
                                else if (black < 0)
                                {
                                    black = 0;
                                }
                                // Word layout: cyan in bits 24-31, then magenta, yellow and black.
                                // Example: C 10, M 20, Y 30, K 40 gives 0x0A141E28.
                                outputArray[outIndex++] = (Math.Min(Math.Max(cyan, 0), 255) << 24) | (magenta << 16) | (yellow << 8) | black;
                            }
                        }
                        return;
                    }
                    for (int row = area.Top; row < bottom; row++)
                    {
                        int rowOffset = row * stride;
                        for (int column = area.Left; column < right; column++)
                        {
                            int alpha = -16777216;
                            int index = rowOffset + column;
                            if (hasAlpha)
                            {
                                alpha = alphaArray[index];
                                alpha += (components[4].GetCell9() > 0u) ? (1 << (int)components[4].GetCell7() - 1) : 0;
                                alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                                alpha <<= 24;
                            }
                            int cyan = cyanArray[index];
                            cyan += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                            cyan = (cyan >> cyanShift) + ((cyan >> cyanShift - 1) % 2);
                            int magenta = magentaArray[index];
                            magenta += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                            magenta = (magenta >> magentaShift) + ((magenta >> magentaShift - 1) % 2);
                            int yellow = yellowArray[index];
                            yellow += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                            yellow = (yellow >> yellowShift) + ((yellow >> yellowShift - 1) % 2);
                            int black = blackArray[index];
                            black += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                            black = (black >> blackShift) + ((black >> blackShift - 1) % 2);
                            // Each RGB channel is the inverse ink scaled by the inverse black:
                            // cyan 100 with black 50 gives 155 * 205 / 255 = 124 after integer
                            // division, and zero ink with zero black gives 255.
                            int red = (255 - cyan) * (255 - black) / 255;
                            int green = (255 - magenta) * (255 - black) / 255;
                            int blue = (255 - yellow) * (255 - black) / 255;
                            // Inks are not clamped before conversion, so these clamps catch
                            // out-of-range results: cyan 300 with black 0 gives -45, which is held
                            // at 0.
                            if (red > 255)
                            {
                                red = 255;
                            }
                            else if (red < 0)
                            {
                                red = 0;
                            }
                            if (green > 255)
                            {
                                green = 255;
                            }
                            else if (green < 0)
                            {
                                green = 0;
                            }
                            if (blue > 255)
                            {
                                blue = 255;
                            }
                            else if (blue < 0)
                            {
                                blue = 0;
                            }
                            outputArray[outIndex++] = alpha | (red << 16) | (green << 8) | blue;
                        }
                    }
                    return;
                }
            }
            // IList fallbacks for packed and converted output, with the same math as the array
            // paths above.
            if (packChannels)
            {
                for (int row = area.Top; row < bottom; row++)
                {
                    int rowOffset = row * stride;
                    for (int column = area.Left; column < right; column++)
                    {
                        int alpha = -16777216;
                        int index = rowOffset + column;
                        if (hasAlpha)
                        {
                            alpha = alphaData[index];
                            alpha += (components[4].GetCell9() > 0u) ? (1 << (int)components[4].GetCell7() - 1) : 0;
                            alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                            alpha <<= 24;
                        }
                        int cyan = cyanData[index];
                        cyan += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                        cyan = (cyan >> cyanShift) + ((cyan >> cyanShift - 1) % 2);
                        int magenta = magentaData[index];
                        magenta += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                        magenta = (magenta >> magentaShift) + ((magenta >> magentaShift - 1) % 2);
                        int yellow = yellowData[index];
                        yellow += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                        yellow = (yellow >> yellowShift) + ((yellow >> yellowShift - 1) % 2);
                        int black = blackData[index];
                        black += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                        black = (black >> blackShift) + ((black >> blackShift - 1) % 2);
                        if (magenta > 255)
                        {
                            magenta = 255;
                        }
                        else if (magenta < 0)
                        {
                            magenta = 0;
                        }
                        if (yellow > 255)
                        {
                            yellow = 255;
                        }
                        else if (yellow < 0)
                        {
                            yellow = 0;
                        }
                        if (black > 255)
                        {
                            black = 255;
                        }
                        else if (black < 0)
                        {
                            black = 0;
                        }
                        output[outIndex++] = (Math.Min(Math.Max(cyan, 0), 255) << 24) | (magenta << 16) | (yellow << 8) | black;
                    }
                }
                return;
            }
            // Fallback that converts to RGB over IList tables.
            for (int row = area.Top; row < bottom; row++)
            {
                int rowOffset = row * stride;
                for (int column = area.Left; column < right; column++)
                {
                    int alpha = -16777216;
                    int index = rowOffset + column;
                    if (hasAlpha)
                    {
                        alpha = alphaData[index];
                        alpha += (components[4].GetCell9() > 0u) ? (1 << (int)components[4].GetCell7() - 1) : 0;
                        alpha = (alpha >> alphaShift) + ((alpha >> alphaShift - 1) % 2);
                        alpha <<= 24;
                    }
                    int cyan = cyanData[index];
                    cyan += (components[0].GetCell9() > 0u) ? (1 << (int)components[0].GetCell7() - 1) : 0;
                    cyan = (cyan >> cyanShift) + ((cyan >> cyanShift - 1) % 2);
                    int magenta = magentaData[index];
                    magenta += (components[1].GetCell9() > 0u) ? (1 << (int)components[1].GetCell7() - 1) : 0;
                    magenta = (magenta >> magentaShift) + ((magenta >> magentaShift - 1) % 2);
                    int yellow = yellowData[index];
                    yellow += (components[2].GetCell9() > 0u) ? (1 << (int)components[2].GetCell7() - 1) : 0;
                    yellow = (yellow >> yellowShift) + ((yellow >> yellowShift - 1) % 2);
                    int black = blackData[index];
                    black += (components[3].GetCell9() > 0u) ? (1 << (int)components[3].GetCell7() - 1) : 0;
                    black = (black >> blackShift) + ((black >> blackShift - 1) % 2);
                    int red = (255 - cyan) * (255 - black) / 255;
                    int green = (255 - magenta) * (255 - black) / 255;
                    int blue = (255 - yellow) * (255 - black) / 255;
                    if (red > 255)
                    {
                        red = 255;
                    }
                    else if (red < 0)
                    {
                        red = 0;
                    }
                    if (green > 255)
                    {
                        green = 255;
                    }
                    else if (green < 0)
                    {
                        green = 0;
                    }
                    if (blue > 255)
                    {
                        blue = 255;
                    }
                    else if (blue < 0)
                    {
                        blue = 0;
                    }
                    output[outIndex++] = alpha | (red << 16) | (green << 8) | blue;
                }
            }
        }
    }
}
