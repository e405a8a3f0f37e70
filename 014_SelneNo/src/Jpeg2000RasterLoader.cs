/*
 * Supplies ARGB32 pixels for a JPEG2000 image to a tile-based loading pipeline and refuses every
 * raw-data request. The outer loader keeps the image through a TypedWeakReference, along with an
 * optional header stream and reader. For each partial load it builds a nested partial loader from
 * those values and the current load options, hands that loader and the requested bounds to
 * TileProcessor.Process, and disposes it afterwards. The nested loader contains the helpers: it
 * probes a stream's ICC profile, builds a sample buffer and checks it with a one-pixel read,
 * enforces a decoding time limit, and packs per-component tile samples into 32-bit pixels. The
 * pixel input is either three RGB components or four CMYK components, each with an optional alpha
 * component.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.ImageLoadOptions;
using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Raster image pixel loader for JPEG2000 images.
/// </summary>
internal sealed class Jpeg2000RasterLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Passed on to every partial loader. Only the tile constructor assigns it, so it stays null
    /// when the loader is built from an image.
    /// </summary>
    private readonly Jpeg2000Reader reader;
    /// <summary>
    /// Header stream passed on to every partial loader. Like reader, only the tile constructor sets
    /// it.
    /// </summary>
    private readonly BufferedStreamReader header;
    /// <summary>
    /// Options handed to each partial load. It stays null until assigned through LoadOptions, and
    /// the decoding time check then falls back to the default maximum.
    /// </summary>
    private Jpeg2000LoadOptions loadOptions;
    private Jpeg2000Tile tile;
    /// <summary>
    /// The image is held through a TypedWeakReference rather than a direct field. Image reads the
    /// reference's Target on each access.
    /// </summary>
    private TypedWeakReference<Jpeg2000Image> imageReference;

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000RasterLoader" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    public Jpeg2000RasterLoader(Jpeg2000Image image)
    {
        // The image's own tile goes to Initialize, while header and reader stay unset on this
        // path.
        this.imageReference = new TypedWeakReference<Jpeg2000Image>(image);
        this.Initialize(image.GetTile());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Jpeg2000RasterLoader" /> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="header">The header.</param>
    /// <param name="readable">The readable.</param>
    public Jpeg2000RasterLoader(Jpeg2000Tile image, BufferedStreamReader header, Jpeg2000Reader readable)
    {
        // Starts with no image. LoadPartialArgb32Pixels passes this.Image through, so assign Image
        // first if the partial load needs it.
        this.imageReference = new TypedWeakReference<Jpeg2000Image>();
        this.header = header;
        this.reader = readable;
        this.Initialize(image);
    }

    /// <summary>
    /// Packs this loader and the given tile into a two-element array, this first and the tile
    /// second, and invokes a resource-provided entry point by its identifier string with that
    /// array.
    /// </summary>
    private void Initialize(Jpeg2000Tile a)
    {
        var args = new object[2];
        args[0] = this;
        args[1] = a;

        BridgeInvoker invoker = Resources.GetInvoker();
        invoker.Invoke(Resources.OpenResource(), ";)^<h1,CU'", args);
    }

    /// <summary>
    /// Gets the image.
    /// </summary>
    /// <value>
    /// The image.
    /// </value>
    public Jpeg2000Image Image
    {
        // Reads the reference's Target on each access, so the result reflects whatever the
        // reference holds at that moment.
        get { return this.imageReference.Target; }
        // Replaces the whole reference instead of retargeting it. Assigning null stores a
        // reference with a null target.
        set { this.imageReference = new TypedWeakReference<Jpeg2000Image>(value); }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is raw data available.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is raw data available; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable
    {
        // Always false, which tells callers not to use LoadRawData or RawDataSettings, because
        // both throw NotSupportedException.
        get { return false; }
    }

    /// <summary>
    /// Gets the raw data format.
    /// </summary>
    /// <value>
    /// The raw data format.
    /// </value>
    /// <exception cref="NotSupportedException">Raw data is not available.</exception>
    public RawDataSettings RawDataSettings
    {
        // Throws on every access, matching IsRawDataAvailable returning false.
        get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Gets the image options.
    /// </summary>
    /// <value>
    /// The image options.
    /// </value>
    public Jpeg2000LoadOptions LoadOptions
    {
        get { return this.loadOptions; }
        set { this.loadOptions = value; }
    }

    /// <summary>
    /// Loads image pixels within the specified bounds.
    /// </summary>
    /// <param name="bounds">Bounds in original image size</param>
    /// <param name="loader">Custom pixel loader</param>
    public void LoadPartialArgb32Pixels(Rectangle bounds, IPartialArgb32PixelLoader loader)
    {
        // A new partial loader is built on each call from the current field values, so a later
        // change to Image or LoadOptions affects only later loads. The using block disposes the
        // loader whether Process returns or throws.
        using (var painter = new Jpeg2000PartialLoader(this.Image, this.header, this.reader, this.loadOptions, bounds, loader))
        {
            var bounds1 = bounds;
            var painter1 = painter;
            var loadOptions = this.loadOptions;

            // TileProcessor drives the partial loader over the requested bounds using the same
            // options the loader was built with. The three locals are plain copies of the
            // argument, the loader and the field.
            TileProcessor.Process(bounds1, painter1, loadOptions);
        }
    }

    /// <summary>
    /// Loads the raw data.
    /// </summary>
    /// <param name="bounds">The bounds.</param>
    /// <param name="rawDataSettings">The raw data format.</param>
    /// <param name="loader">The loader.</param>
    /// <exception cref="NotSupportedException">Raw data is not available.</exception>
    public void LoadRawData(Rectangle bounds, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        // Always throws, consistent with IsRawDataAvailable returning false.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Captures the image, header, reader, options, bounds and callback for one partial load. Its
    /// Dispose is empty, so the outer using block releases nothing held here.
    /// </summary>
    private sealed class Jpeg2000PartialLoader : IRegionInvalidator, IDisposable
    {
        private readonly Jpeg2000Reader reader;
        private readonly Jpeg2000Image image;
        private readonly IPartialArgb32PixelLoader loader;
        private readonly Rectangle bounds;
        private BufferedStreamReader header;
        private Jpeg2000LoadOptions loadOptions;

        /// <summary>
        /// Painter of the JPEG2000 image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="jpeg2000Header">The JPEG2000 header.</param>
        /// <param name="readable">The readable.</param>
        /// <param name="loadOptions">The load options.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="loader">The loader.</param>
        public Jpeg2000PartialLoader(Jpeg2000Image image, BufferedStreamReader jpeg2000Header, Jpeg2000Reader readable, Jpeg2000LoadOptions loadOptions, Rectangle bounds, IPartialArgb32PixelLoader loader)
        {
            this.image = image;
            this.header = jpeg2000Header;
            this.reader = readable;
            this.bounds = bounds;
            this.loader = loader;
            this.loadOptions = loadOptions;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Reads an ICC profile from the stream. The CMYK test is reported as isJP2Family and the
        /// RGB test as isJPCFamily, and both can be false. Detach runs only if initialization and
        /// both tests complete without throwing.
        /// </summary>
        private void DetectFamily(Stream stream, out bool isJP2Family, out bool isJPCFamily)
        {
            // CreateSampleBuffer checks for null before calling, so this throw is reached only
            // through a direct call with a null stream.
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var profile = new IccProfile();
            profile.Initialize(stream);
            isJP2Family = profile.IsCmyk();
            isJPCFamily = profile.IsRgb();
            profile.Detach();
        }

        /// <summary>
        /// Returns a decoder chosen by the detected family. It returns null when the stream is
        /// null, when neither family matches, or when detection, construction or the trial read
        /// throws. The out flags are cleared first, so a failure inside profile reading leaves them
        /// false, while a later failure leaves the values DetectFamily set.
        /// </summary>
        private ISampleBuffer CreateSampleBuffer(Stream stream, Rectangle bounds, LoadOptions loadOptions, out bool isJP2Family, out bool isJPCFamily)
        {
            ISampleBuffer cluster = null;
            isJP2Family = false;
            isJPCFamily = false;
            if (stream != null)
            {
                try
                {
                    this.DetectFamily(stream, out isJP2Family, out isJPCFamily);
                    if (isJP2Family)
                    {
                        // The last argument is the negation of the image's decoder settings being
                        // enabled, so it is true when those settings are disabled. The RGB branch
                        // below passes the same flag.
                        cluster = new Jpeg2000StreamDecoder(
                            stream,
                            loadOptions,
                            bounds,
                            !this.image.GetDecoderSettings().IsEnabled());
                    }
                    else if (isJPCFamily)
                    {
                        cluster = new Rgb24PixelCodec(
                            stream,
                            loadOptions,
                            bounds,
                            !this.image.GetDecoderSettings().IsEnabled());
                    }

                    // A one-pixel read of region (0,0,1,1) into a single-int buffer tests the new
                    // decoder. If that read throws, the catch disposes the decoder and null is
                    // returned instead of an unusable buffer.
                    if (cluster != null)
                    {
                        var colorChannels = new int[1];
                        var colorChanAOI = new Rectangle(0, 0, 1, 1);
                        cluster.FillIntRegion(colorChannels, colorChanAOI);
                    }
                }
                catch
                {
                    // cluster is still null if the constructor itself threw, which is why the
                    // dispose uses the null-conditional call.
                    cluster?.Dispose();
                    return null;
                }
            }

            return cluster;
        }

        /// <summary>
        /// True when the seconds elapsed since the image's decoding start exceed the limit, which
        /// comes from loadOptions when present and from the default otherwise. Example: decoding
        /// started 12.5 seconds ago with a limit of 10, so 12.5 &gt; 10 and the time is exceeded.
        /// The comparison uses local DateTime.Now.
        /// </summary>
        private bool IsDecodingTimeExceeded(Jpeg2000Image image)
        {
            return DateTime.Now.Subtract(image.GetDecodingStartTime()).TotalSeconds > (this.loadOptions != null ? this.loadOptions.MaximumDecodingTime : Jpeg2000LoadOptions.GetDefaultMaximumDecodingTime());
        }

        /// <summary>
        /// Turns an exceeded limit into a Jpeg2000Exception. Call it between decoding steps so a
        /// slow image stops with an error instead of continuing.
        /// </summary>
        private void CheckDecodingTime(Jpeg2000Image image)
        {
            if (this.IsDecodingTimeExceeded(image))
            {
                throw new Jpeg2000Exception("Image was not completely decoded.");
            }
        }

        /// <summary>
        /// Converts the first three tile components into packed ARGB ints and writes them
        /// consecutively into imageData from index 0, one per pixel of bounds in row-major order.
        /// Each source position is row * dataByteOffset + column, so dataByteOffset is the row
        /// stride of the component sample arrays.
        /// </summary>
        private void FillRgbPixels(Rectangle bounds, int dataByteOffset, IList<int> imageData, Jpeg2000Tile header)
        {
            // A fourth component, when present, is read as alpha. Any components beyond the fourth
            // are ignored.
            var hasAlpha = header.GetComponentCount() > 3;

            var redShift = 0;
            var greenShift = 0;
            var blueShift = 0;
            var alphaShift = 0;
            var components = header.GetComponents();
            // When GetSeventhValue exceeds 8, the right shift is that value minus 8, so 12 gives a
            // shift of 4. Values of 8 or less keep a shift of 0.
            if (components[0].GetSeventhValue() > 8U)
            {
                redShift = (int)components[0].GetSeventhValue() - 8;
            }

            if (components[1].GetSeventhValue() > 8U)
            {
                greenShift = (int)components[1].GetSeventhValue() - 8;
            }

            if (components[2].GetSeventhValue() > 8U)
            {
                blueShift = (int)components[2].GetSeventhValue() - 8;
            }

            if (hasAlpha)
            {
                // Math.Max gives the same result as the guarded branches above: the alpha shift
                // never drops below 0.
                alphaShift = Math.Max(0, (int)components[3].GetSeventhValue() - 8);
            }

            var pixelIndex = 0;

            var reds = components[0].GetSamples().GetValues();
            var greens = components[1].GetSamples().GetValues();
            var blues = components[2].GetSamples().GetValues();
            IList<int> alphas = null;

            if (hasAlpha)
            {
                alphas = components[3].GetSamples().GetValues();
            }

            var yMax = bounds.Bottom;
            var xMax = bounds.Right;
            // bands is the shortest of the three colour sample counts. Positions at or beyond it
            // are skipped further down.
            var bands = Math.Min(reds.Count, Math.Min(greens.Count, blues.Count));
            // When the output and every sample list are plain arrays, the loop indexes the arrays
            // directly. The fallback block below does the same arithmetic through IList indexers,
            // and the two paths produce identical pixels.
            if (imageData is int[] && reds is int[] && greens is int[] && blues is int[])
            {
                if (!hasAlpha || alphas is int[])
                {
                    var argb = (int[])imageData;
                    var redArray = (int[])reds;
                    var greenArray = (int[])greens;
                    var blueArray = (int[])blues;
                    var alphaArray = hasAlpha ? (int[])alphas : null;
                    for (var i = bounds.Top; i < yMax; i++)
                    {
                        var pos = i * dataByteOffset;
                        for (var j = bounds.Left; j < xMax; j++)
                        {
                            // -16777216 is 0xFF000000 as a signed int, meaning fully opaque alpha
                            // with zero colour. It is used when there is no alpha component.
                            var argb32 = -16777216;
                            var pos1 = pos + j;
                            if (hasAlpha)
                            {
                                argb32 = alphaArray[pos1];

                                // When GetNinthValue is positive, the sample is offset by 1 <<
                                // (GetSeventhValue - 1). For a value of 8 that adds 128, so -128
                                // maps to 0 and 127 maps to 255.
                                argb32 += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                                // Shifts down to 8 bits and adds back the last bit shifted out,
                                // which rounds to nearest. Example with shift 4: 248 >> 4 is 15,
                                // (248 >> 3) % 2 is 1, so the result is 16.
                                argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                                // Alpha is not clamped, so only its low 8 bits remain in the top
                                // byte after this shift.
                                argb32 <<= 24;
                            }

                            // Positions past the shortest colour array produce no pixel and do not
                            // advance pixelIndex. The alpha for that position has already been
                            // read by this point.
                            if (pos1 >= bands) 
                            {
                                continue;
                            }
                            
                            var red = redArray[pos1];
                            
                            red += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                            // Same offset-and-round step as alpha. With a shift of 4, a red sample
                            // of 4095 gives 255 + 1 = 256, which the clamp below cuts to 255.
                            red = (red >> redShift) + ((red >> (redShift - 1)) % 2);

                            var green = greenArray[pos1];

                            green += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                            green = (green >> greenShift) + ((green >> (greenShift - 1)) % 2);

                            var blue = blueArray[pos1];

                            blue += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                            blue = (blue >> blueShift) + ((blue >> (blueShift - 1)) % 2);

                            // Rounding can produce 256, and an offset sample can stay negative, so
                            // each channel is forced into 0..255 before packing.
                            if (red > 0xFF)
                            {
                                red = 0xFF;
                            }
                            else if (red < 0)
                            {
                                red = 0x00;
                            }

                            if (green > 0xFF)
                            {
                                green = 0xFF;
                            }
                            else if (green < 0)
                            {
                                green = 0x00;
                            }

                            if (blue > 0xFF)
                            {
                                blue = 0xFF;
                            }
                            else if (blue < 0)
                            {
                                blue = 0x00;
                            }

                            // Packs alpha, red, green and blue into bits 31-24, 23-16, 15-8 and
                            // 7-0. For example, opaque red 255, green 128, blue 0 packs to
                            // 0xFFFF8000.
                            var pixel = argb32 | (red << 16) | (green << 8) | blue;
                            argb[pixelIndex++] = pixel;
                        }
                    }

                    return;
                }
            }

            {
                // Same per-pixel steps as the array path, but reads through the IList interfaces,
                // for example when a sample list is not an int[].
                for (var i = bounds.Top; i < yMax; i++)
                {
                    var pos = i * dataByteOffset;
                    for (var j = bounds.Left; j < xMax; j++)
                    {
                        var argb32 = -16777216;
                        var pos1 = pos + j;
                        if (hasAlpha)
                        {
                            argb32 = alphas[pos1];

                            argb32 += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                            argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                            argb32 <<= 24;
                        }

                        if (pos1 >= bands)
                        {
                            continue;
                        }

                        var red = reds[pos1];

                        red += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                        red = (red >> redShift) + ((red >> (redShift - 1)) % 2);

                        var green = greens[pos1];

                        green += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                        green = (green >> greenShift) + ((green >> (greenShift - 1)) % 2);

                        var blue = blues[pos1];

                        blue += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                        blue = (blue >> blueShift) + ((blue >> (blueShift - 1)) % 2);

                        if (red > 0xFF)
                        {
                            red = 0xFF;
                        }
                        else if (red < 0)
                        {
                            red = 0x00;
                        }

                        if (green > 0xFF)
                        {
                            green = 0xFF;
                        }
                        else if (green < 0)
                        {
                            green = 0x00;
                        }

                        if (blue > 0xFF)
                        {
                            blue = 0xFF;
                        }
                        else if (blue < 0)
                        {
                            blue = 0x00;
                        }

                        var pixel = argb32 | (red << 16) | (green << 8) | blue;

                        imageData[pixelIndex++] = pixel;
                    }
                }
            }
        }

        /// <summary>
        /// Converts four CMYK components, plus a fifth read as alpha when present, using the same
        /// shift, offset and rounding as the RGB method. With init true each pixel stores the ink
        /// values as C&lt;&lt;24 | M&lt;&lt;16 | Y&lt;&lt;8 | K, and the alpha computed for the
        /// pixel takes no part in that packing. With init false the inks are converted to RGB and
        /// packed with alpha.
        /// </summary>
        private void FillCmykPixels(Rectangle bounds, int dataByteOffset, bool init, IList<int> imageData, Jpeg2000Tile header)
        {
            // A fifth component counts as alpha. Any components beyond the fifth are ignored.
            var hasAlpha = header.GetComponentCount() > 4;

            var cyanShift = 0;
            var magentaShift = 0;
            var yellowShift = 0;
            var blackShift = 0;
            var alphaShift = 0;

            var components = header.GetComponents();
            IList<int> cyans = components[0].GetSamples().GetValues();
            IList<int> magentas = components[1].GetSamples().GetValues();
            IList<int> yellows = components[2].GetSamples().GetValues();
            IList<int> blacks = components[3].GetSamples().GetValues();
            IList<int> alphas = null;

            if (hasAlpha)
            {
                alphas = components[4].GetSamples().GetValues();
            }

            if (components[0].GetSeventhValue() > 8U)
            {
                cyanShift = (int)components[0].GetSeventhValue() - 8;
            }

            if (components[1].GetSeventhValue() > 8U)
            {
                magentaShift = (int)components[1].GetSeventhValue() - 8;
            }

            if (components[2].GetSeventhValue() > 8U)
            {
                yellowShift = (int)components[2].GetSeventhValue() - 8;
            }

            if (components[3].GetSeventhValue() > 8U)
            {
                blackShift = (int)components[3].GetSeventhValue() - 8;
            }

            if (hasAlpha)
            {
                alphaShift = Math.Max(0, (int)components[4].GetSeventhValue() - 8);
            }

            var pixelIndex = 0;

            var yMax = bounds.Bottom;
            var xMax = bounds.Right;

            // Unlike the RGB method there is no shortest-array check here, so every position in
            // bounds must exist in all four ink arrays.
            if (imageData is int[] && cyans is int[] && magentas is int[] && yellows is int[] && blacks is int[])
            {
                if (!hasAlpha || alphas is int[])
                {
                    var argb = (int[])imageData;
                    var cyanArray = (int[])cyans;
                    var magentaArray = (int[])magentas;
                    var yellowArray = (int[])yellows;
                    var blackArray = (int[])blacks;
                    var alphaArray = hasAlpha ? (int[])alphas : null;

                    // init selects raw CMYK packing, whose result is not an ARGB colour. Each of
                    // the two index paths has one loop for each value of init.
                    if (init)
                    {
                        for (var i = bounds.Top; i < yMax; i++)
                        {
                            var pos = i * dataByteOffset;

                            for (var j = bounds.Left; j < xMax; j++)
                            {
                                var argb32 = -16777216; //0xFF000000; // default alpha - 255
                                var pos1 = pos + j;

                                if (hasAlpha)
                                {
                                    argb32 = alphaArray[pos1];

                                    argb32 += components[4].GetNinthValue() > 0 ? (1 << (int)(components[4].GetSeventhValue() - 1)) : 0;

                                    argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                                    argb32 <<= 24; // Shift to alpha channel
                                }

                                var cyan = cyanArray[pos1];

                                cyan += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                                cyan = (cyan >> cyanShift) + ((cyan >> (cyanShift - 1)) % 2);

                                var magenta = magentaArray[pos1];

                                magenta += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                                magenta = (magenta >> magentaShift) + ((magenta >> (magentaShift - 1)) % 2);

                                var yellow = yellowArray[pos1];

                                yellow += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                                yellow = (yellow >> yellowShift) + ((yellow >> (yellowShift - 1)) % 2);

                                var black = blackArray[pos1];

                                black += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                                black = (black >> blackShift) + ((black >> (blackShift - 1)) % 2);

                                // Magenta, yellow and black are clamped here, while cyan is
                                // clamped inline in the packing expression, so all four bytes end
                                // up in 0..255.
                                if (magenta > 0xFF)
                                {
                                    magenta = 0xFF;
                                }
                                else if (magenta < 0)
                                {
                                    magenta = 0x00;
                                }

                                if (yellow > 0xFF)
                                {
                                    yellow = 0xFF;
                                }
                                else if (yellow < 0)
                                {
                                    yellow = 0x00;
                                }

                                if (black > 0xFF)
                                {
                                    black = 0xFF;
                                }
                                else if (black < 0)
                                {
                                    black = 0x00;
                                }

                                // Example: cyan 10, magenta 20, yellow 30, black 40 pack to
                                // 0x0A141E28.
                                var pixel = (Math.Min(Math.Max(cyan, 0), 0xFF) << 24) | (magenta << 16) | (yellow << 8) | black;
                                argb[pixelIndex++] = pixel;
                            }
                        }

                        return;
                    }

                    for (var i = bounds.Top; i < yMax; i++)
                    {
                        var pos = i * dataByteOffset;

                        for (var j = bounds.Left; j < xMax; j++)
                        {
                            var argb32 = -16777216; //0xFF000000; // default alpha - 255
                            var pos1 = pos + j;

                            if (hasAlpha)
                            {
                                argb32 = alphaArray[pos1];

                                argb32 += components[4].GetNinthValue() > 0 ? (1 << (int)(components[4].GetSeventhValue() - 1)) : 0;

                                argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                                argb32 <<= 24; // Shift to alpha channel
                            }

                            var cyan = cyanArray[pos1];

                            cyan += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                            cyan = (cyan >> cyanShift) + ((cyan >> (cyanShift - 1)) % 2);

                            var magenta = magentaArray[pos1];

                            magenta += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                            magenta = (magenta >> magentaShift) + ((magenta >> (magentaShift - 1)) % 2);

                            var yellow = yellowArray[pos1];

                            yellow += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                            yellow = (yellow >> yellowShift) + ((yellow >> (yellowShift - 1)) % 2);

                            var black = blackArray[pos1];

                            black += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                            black = (black >> blackShift) + ((black >> (blackShift - 1)) % 2);

                            // Each colour is the product of the ink's remainder and black's
                            // remainder, divided by 255 with truncation. Example: cyan 51 and
                            // black 102 give 204 * 153 / 255 = 122 for red.
                            var red = (255 - cyan) * (255 - black) / 255;
                            var green = (255 - magenta) * (255 - black) / 255;
                            var blue = (255 - yellow) * (255 - black) / 255;

                            // The inks are not clamped before the formula, so an out-of-range ink
                            // can push a colour outside 0..255. For example, cyan 300 with black 0
                            // gives -45, which clamps to 0.
                            if (red > 0xFF)
                            {
                                red = 0xFF;
                            }
                            else if (red < 0)
                            {
                                red = 0x00;
                            }

                            if (green > 0xFF)
                            {
                                green = 0xFF;
                            }
                            else if (green < 0)
                            {
                                green = 0x00;
                            }

                            if (blue > 0xFF)
                            {
                                blue = 0xFF;
                            }
                            else if (blue < 0)
                            {
                                blue = 0x00;
                            }

                            // Unlike the init branch, the computed alpha is part of this pixel.
                            var pixel = argb32 | (red << 16) | (green << 8) | blue;

                            argb[pixelIndex++] = pixel;
                        }
                    }
                    return;
                }
            }

            // IList fallback for raw CMYK packing, used when the output or any sample list is not
            // an int[]. The arithmetic matches the array path above.
            if (init)
            {
                for (var i = bounds.Top; i < yMax; i++)
                {
                    var pos = i * dataByteOffset;

                    for (var j = bounds.Left; j < xMax; j++)
                    {
                        var argb32 = -16777216; //0xFF000000; // default alpha - 255
                        var pos1 = pos + j;

                        if (hasAlpha)
                        {
                            argb32 = alphas[pos1];

                            argb32 += components[4].GetNinthValue() > 0 ? (1 << (int)(components[4].GetSeventhValue() - 1)) : 0;

                            argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                            argb32 <<= 24; // Shift to alpha channel
                        }

                        var cyan = cyans[pos1];

                        cyan += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                        cyan = (cyan >> cyanShift) + ((cyan >> (cyanShift - 1)) % 2);

                        var magenta = magentas[pos1];

                        magenta += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                        magenta = (magenta >> magentaShift) + ((magenta >> (magentaShift - 1)) % 2);

                        var yellow = yellows[pos1];

                        yellow += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                        yellow = (yellow >> yellowShift) + ((yellow >> (yellowShift - 1)) % 2);

                        var black = blacks[pos1];

                        black += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                        black = (black >> blackShift) + ((black >> (blackShift - 1)) % 2);

                        if (magenta > 0xFF)
                        {
                            magenta = 0xFF;
                        }
                        else if (magenta < 0)
                        {
                            magenta = 0x00;
                        }

                        if (yellow > 0xFF)
                        {
                            yellow = 0xFF;
                        }
                        else if (yellow < 0)
                        {
                            yellow = 0x00;
                        }

                        if (black > 0xFF)
                        {
                            black = 0xFF;
                        }
                        else if (black < 0)
                        {
                            black = 0x00;
                        }

                        // Same layout as the array path: cyan in the top byte, then magenta,
                        // yellow and black.
                        var pixel = (Math.Min(Math.Max(cyan, 0), 0xFF) << 24) | (magenta << 16) | (yellow << 8) | black;

                        imageData[pixelIndex++] = pixel;
                    }
                }

                return;
            }

            // IList fallback for the CMYK-to-RGB conversion, reached when init is false and some
            // list is not an int[].
            for (var i = bounds.Top; i < yMax; i++)
            {
                var pos = i * dataByteOffset;

                for (var j = bounds.Left; j < xMax; j++)
                {
                    var argb32 = -16777216; //0xFF000000; // default alpha - 255
                    var pos1 = pos + j;

                    if (hasAlpha)
                    {
                        argb32 = alphas[pos1];

                        argb32 += components[4].GetNinthValue() > 0 ? (1 << (int)(components[4].GetSeventhValue() - 1)) : 0;

                        argb32 = (argb32 >> alphaShift) + ((argb32 >> (alphaShift - 1)) % 2);

                        argb32 <<= 24; // Shift to alpha channel
                    }

                    var cyan = cyans[pos1];

                    cyan += components[0].GetNinthValue() > 0 ? (1 << (int)(components[0].GetSeventhValue() - 1)) : 0;

                    cyan = (cyan >> cyanShift) + ((cyan >> (cyanShift - 1)) % 2);

                    var magenta = magentas[pos1];

                    magenta += components[1].GetNinthValue() > 0 ? (1 << (int)(components[1].GetSeventhValue() - 1)) : 0;

                    magenta = (magenta >> magentaShift) + ((magenta >> (magentaShift - 1)) % 2);

                    var yellow = yellows[pos1];

                    yellow += components[2].GetNinthValue() > 0 ? (1 << (int)(components[2].GetSeventhValue() - 1)) : 0;

                    yellow = (yellow >> yellowShift) + ((yellow >> (yellowShift - 1)) % 2);

                    var black = blacks[pos1];

                    black += components[3].GetNinthValue() > 0 ? (1 << (int)(components[3].GetSeventhValue() - 1)) : 0;

                    black = (black >> blackShift) + ((black >> (blackShift - 1)) % 2);

                    // Same conversion as the array path. Cyan 0 and black 0 give 255 * 255 / 255 =
                    // 255, and black 255 gives 0 for every colour.
                    var red = (255 - cyan) * (255 - black) / 255;
                    var green = (255 - magenta) * (255 - black) / 255;
                    var blue = (255 - yellow) * (255 - black) / 255;

                    if (red > 0xFF)
                    {
                        red = 0xFF;
                    }
                    else if (red < 0)
                    {
                        red = 0x00;
                    }

                    if (green > 0xFF)
                    {
                        green = 0xFF;
                    }
                    else if (green < 0)
                    {
                        green = 0x00;
                    }

                    if (blue > 0xFF)
                    {
                        blue = 0xFF;
                    }
                    else if (blue < 0)
                    {
                        blue = 0x00;
                    }

                    var pixel = argb32 | (red << 16) | (green << 8) | blue;

                    imageData[pixelIndex++] = pixel;
                }
            }
        }
    }
}
