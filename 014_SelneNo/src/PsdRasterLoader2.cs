using System;
using System.Collections.Generic;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;

using Newtonsoft.Json;

/// <summary>
/// PSD Loader.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdRasterLoader2 : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// The layer.
    /// </summary>
    [JsonProperty]
    private PsdLayer layer;

    /// <summary>
    /// The palette.
    /// </summary>
    [JsonProperty]
    private IColorPalette palette;

    /// <summary>
    /// The header.
    /// </summary>
    [JsonProperty]
    private PsdHeader header;

    /// <summary>
    /// The raw data settings.
    /// </summary>
    [JsonProperty]
    private RawDataSettings rawDataSettings = new RawDataSettings();

    /// <summary>
    /// Used by JSON deserialization; fields are filled from the JsonProperty members afterwards,
    /// and rawDataSettings keeps its initializer unless JSON supplies one.
    /// </summary>
    [JsonConstructor]
    private protected PsdRasterLoader2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdRasterLoader2"/> class.
    /// </summary>
    /// <param name="layer">The layer.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="header">The header.</param>
    public PsdRasterLoader2(PsdLayer layer, IColorPalette palette, PsdHeader header)
    {
        this.SetLayer(layer);
        this.palette = palette;
        this.header = header;
    }

    /// <summary>
    /// Gets a value indicating whether raw data available.
    /// </summary>
    /// <value>
    /// <c>true</c> if raw data is available; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable => this.header != null && this.header.GetColorMode() == ColorModes.Cmyk;

    /// <summary>
    /// Gets the raw data saving settings.
    /// </summary>
    /// <value>
    /// The raw data saving settings.
    /// </value>
    public RawDataSettings RawDataSettings => rawDataSettings;

    /// <summary>
    /// Gets the layer.
    /// </summary>
    /// <returns>The layer.</returns>
    public PsdLayer GetLayer()
    {
        return this.layer;
    }

    /// <summary>
    /// Sets the layer.
    /// </summary>
    /// <param name="layer">The new layer.</param>
    public void SetLayer(PsdLayer layer)
    {
        this.layer = layer;
    }

    /// <summary>
    /// Gets the header.
    /// </summary>
    /// <returns>The header.</returns>
    internal PsdHeader GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Sets the header.
    /// </summary>
    /// <param name="header">The new header.</param>
    internal void SetHeader(PsdHeader header)
    {
        this.header = header;
    }

    /// <summary>
    /// Loads the partial pixel data into the specified IPartialArgb32PixelLoader.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="loader">The loader.</param>
    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        // The task keeps the requested area and clips every tile passed to Invoke against it.
        TileProcessor.Process(area,
            new Argb32RegionTask(this.layer, palette, this.header, area, loader, area), null);
    }

    /// <summary>
    /// Loads the partial raw data.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="settings">Raw data saving settings. Defines a pixel and a line representation.</param>
    /// <param name="loader">The loading worker.</param>
    public void LoadRawData(Rectangle area, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        // The header comes from the layer here, while IsRawDataAvailable checks the loader's own
        // header field.
        IRegionInvalidator tileProcessingCallback = new CmykRawDataTask(this.layer, this.palette, this.layer.GetHeader(), area, loader, area, settings);
        TileProcessor.Process(area, tileProcessingCallback, null);
    }

    /// <summary>
    /// Converts the pixel data.
    /// </summary>
    /// <param name="rect">The rect.</param>
    /// <param name="rawPixels">The raw pixels.</param>
    /// <param name="dstArgbPixels">The dst argb pixels.</param>
    /// <param name="rawDataStream">Raw data stream.</param>
    /// <param name="argbDataStream">Argb data stream.</param>
    /// <param name="rawDataFormat">The raw data format.</param>
    /// <param name="argbDataFormat">The argb data format.</param>
    /// <param name="cmykProfile">The cmyk profile.</param>
    /// <param name="context">The context.</param>
    /// <param name="header">The header.</param>
    internal static void ConvertPixelData(Rectangle rect, byte[] rawPixels, byte[] dstArgbPixels,
        StreamSource rawDataStream, StreamSource argbDataStream, PixelDataFormat rawDataFormat,
        PixelDataFormat argbDataFormat, object cmykProfile, ConversionFlags context, PsdHeader header, int imageWidth)
    {
        CmykConverter converter = new CmykConverter();
        // Strides are rect.Width times the channel count, so rows are packed with no padding; e.g.
        // a 10-pixel row with 4 channels takes 40 bytes.
        converter.cqqz(
            rect.Width,
            rect.Height,
            (rect.Width * rawDataFormat.ChannelsCount),
            null,
            rawDataFormat,
            rect,
            null,
            argbDataFormat,
            (rect.Width * argbDataFormat.ChannelsCount),
            DitheringMethods.PaletteIgnore,
            null,
            null,
            0,
            cmykProfile,
            context);

        StreamContainer rawDataStreamContainer = GetStreamContainer(rawDataStream.Stream);
        // rawDataStream must be non-null. A null argbDataStream falls back to the embedded
        // secondary resource.
        StreamContainer argbDataStreamContainer = argbDataStream != null ? GetStreamContainer(argbDataStream.Stream) : EmbeddedResources.CreateSecondaryResourceSource().GetStreamContainer();

        // The finally block returns both containers to the cache even if conversion throws.
        try
        {
            converter.__n6cac6a16c00b4695a25146cd(rawDataStreamContainer, argbDataStreamContainer, false, true);
            converter.cqra(rect, rawPixels, 0, dstArgbPixels, 0);
        }
        finally
        {
            ImageStreamCache recycler = (ImageStreamCache)ImageStreamCache.GetInstance();
            recycler.ReleaseContainer(rawDataStreamContainer);
            recycler.ReleaseContainer(argbDataStreamContainer);
        }
    }

    private static StreamContainer GetStreamContainer(Stream stream)
    {
        // Rewound so the container reads the whole stream regardless of earlier reads. Setting
        // Position throws on a non-seekable stream.
        stream.Position = 0;
        StreamContainer sc = new StreamContainer(stream);
        return sc;
    }

    /// <summary>
    ///  Represents a class neeeded for process layer raw data.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class CmykRawDataTask : IRegionInvalidator
    {
        /// <summary>
        /// The partial loader.
        /// </summary>
        [JsonProperty]
        private IPartialRawDataLoader partialLoader;

        /// <summary>
        /// The layer image.
        /// </summary>
        [JsonProperty]
        private PsdLayer layer;

        /// <summary>
        /// The palette.
        /// </summary>
        [JsonProperty]
        private IColorPalette palette;

        /// <summary>
        /// The header.
        /// </summary>
        [JsonProperty]
        private PsdHeader header;

        /// <summary>
        /// The rectangle.
        /// </summary>
        [JsonProperty]
        private Rectangle rectangle;

        /// <summary>
        /// The settings.
        /// </summary>
        [JsonProperty]
        private RawDataSettings settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="CmykRawDataTask"/> class.
        /// </summary>
        /// <param name="layer">The layer image.</param>
        /// <param name="palette">The palette.</param>
        /// <param name="header">The header.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="partialLoader">The partial loader.</param>
        /// <param name="settings">The settings.</param>
        public CmykRawDataTask(PsdLayer layer, IColorPalette palette, PsdHeader header,
                Rectangle rectangle, IPartialRawDataLoader partialLoader, Rectangle area, RawDataSettings settings)
        {
            this.layer = layer;
            this.rectangle = rectangle;
            this.partialLoader = partialLoader;
            this.palette = palette;
            this.header = header;
            this.settings = settings;
            // This writes into the settings object the caller passed in, so the caller sees the
            // line size. E.g. 5 channels and 100 pixels give 500 bytes per line.
            this.settings.LineSize = layer.GetChannelCount() * this.rectangle.Width;
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <exception cref="PsdImageException">Unsupported Color Mode.Only Cmyk format is supported</exception>
        public void Invoke(Rectangle area)
        {
            Rectangle rect = Rectangle.Intersect(this.rectangle, area);
            if (rect.IsEmpty)
            {
                return;
            }

            // Channel data is read under the layer's sync root, so other code holding the same
            // lock cannot change it mid-read.
            lock (this.layer.GetSyncRoot())
            {
                // Only CMYK documents yield raw data. Other modes throw, which matches
                // IsRawDataAvailable being true only for CMYK.
                if (this.header.GetColorMode() == ColorModes.Cmyk)
                {
                    this.ProcessCmyk(rect, this.layer.GetChannels());
                }
                else
                {
                    throw new PsdImageException("Unsupported Color Mode.Only Cmyk format is supported");
                }
            }
        }

        /// <summary>
        /// Processes data in CMYK color mode.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        /// <param name="channels">The image channels.</param>
        private void ProcessCmyk(Rectangle rect, PsdChannelInfo[] channels)
        {
            _ = settings.PixelDataFormat;

            // With no channels the partial loader is never called for this rectangle.
            if (channels.Length == 0)
            {
                return;
            }

            bool isTransparent = false;

            byte[] alpha = null;
            byte[] cyan = null, magenta = null, yellow = null, key = null;

            // Ids -1, 0, 1, 2 and 3 are alpha, cyan, magenta, yellow and key; any other id is
            // skipped here.
            foreach (PsdChannelInfo channel in channels)
            {
                switch (channel.GetChannelId())
                {
                    case -1:
                        isTransparent = true;
                        alpha = channel.GetInfoData();
                        break;

                    case 0:
                        cyan = channel.GetInfoData();
                        break;

                    case 1:
                        magenta = channel.GetInfoData();
                        break;

                    case 2:
                        yellow = channel.GetInfoData();
                        break;

                    case 3:
                        key = channel.GetInfoData();
                        break;
                }
            }

            // The format follows alpha presence and is stored in the shared settings, which the
            // caller reads along with the pixels.
            settings.PixelDataFormat = isTransparent ? PixelDataFormat.Cmyka : PixelDataFormat.Cmyk;

            // All four colour channels must carry data. Alpha is required only when a channel with
            // id -1 was found.
            if (cyan == null || magenta == null || yellow == null || key == null || (isTransparent && alpha == null))
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312977766));
            }

            // Sized at channels.Length bytes per pixel, matching the LineSize set in the
            // constructor. Every channel counts, including ids the switch below ignores.
            byte[] pixels = new byte[channels.Length * rect.Width * rect.Height];

            // Despite its name this is a row count: rows stop at the layer height and columns at
            // the layer width, and the remaining area stays zero.
            int width = Math.Min(rect.Height, layer.Height - rect.Top);
            int p = Math.Min(rect.Width, layer.Width - rect.Left);

            // Bytes left zero at the end of each output row, past the 4 or 5 written per pixel.
            // E.g. rect width 100, layer width 80 and 5 channels with alpha skip 100 bytes.
            int pp = (rect.Width * channels.Length) - (p * (isTransparent ? 5 : 4));

            // i is the output index and j the source index. j is set at each row start from the
            // rect offset and the layer width.
            var (i, j) = (0, 0);
            for (int y = 0; y < width; y++)
            {
                j = ((rect.Top + y) * layer.Width) + rect.Left;
                for (int x = 0; x < p; x++)
                {
                    pixels[i++] = cyan[j];
                    pixels[i++] = magenta[j];
                    pixels[i++] = yellow[j];
                    pixels[i++] = key[j];
                    if (isTransparent)
                    {
                        pixels[i++] = alpha[j];
                    }

                    j++;
                }

                i += pp;
            }

            // The end point passed is rect.Right and rect.Bottom, one past the last column and
            // row.
            this.partialLoader.Process(rect, pixels, rect.Location, new Point(rect.Right, rect.Bottom));
        }
    }

    /// <summary>
    /// Class used to process partial argb32 pixel loader.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class Argb32RegionTask : IRegionInvalidator
    {
        /// <summary>
        /// The partial loader.
        /// </summary>
        [JsonProperty]
        private IPartialArgb32PixelLoader partialLoader;

        /// <summary>
        /// The layer image.
        /// </summary>
        [JsonProperty]
        private PsdLayer layer;

        /// <summary>
        /// The palette.
        /// </summary>
        [JsonProperty]
        private IColorPalette palette;

        /// <summary>
        /// The header.
        /// </summary>
        [JsonProperty]
        private PsdHeader header;

        /// <summary>
        /// The rectangle.
        /// </summary>
        [JsonProperty]
        private Rectangle rectangle;

        /// <summary>
        /// Initializes a new instance of the <see cref="Argb32RegionTask"/> class.
        /// </summary>
        /// <param name="layer">The layer image.</param>
        /// <param name="palette">The palette.</param>
        /// <param name="header">The header.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="partialLoader">The partial loader.</param>
        public Argb32RegionTask(PsdLayer layer, IColorPalette palette, PsdHeader header,
            Rectangle rectangle, IPartialArgb32PixelLoader partialLoader, Rectangle area)
        {
            this.layer = layer;
            this.rectangle = rectangle;
            this.partialLoader = partialLoader;
            this.palette = palette;
            this.header = header;
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <exception cref="PsdImageException">Unexpected type of the image document.</exception>
        public void Invoke(Rectangle area)
        {
            Rectangle rect = Rectangle.Intersect(this.rectangle, area);

            if (!rect.IsEmpty)
            {
                // One ARGB int per pixel, row-major with a stride of rect.Width.
                int[] pixels = new int[rect.Width * rect.Height];

                // Conversion and delivery to the partial loader both run inside the lock.
                lock (this.layer.GetSyncRoot())
                {
                    // Channels are keyed by id; Dictionary.Add throws ArgumentException if two
                    // channels share an id.
                    var channels = new Dictionary<int, byte[]>();
                    for (int i = 0; i < this.layer.GetChannels().Length; i++)
                    {
                        channels.Add(this.layer.GetChannels()[i].GetChannelId(), this.layer.GetChannels()[i].GetInfoData());
                    }

                    bool hasTransparency = channels.ContainsKey(-1);

                    // Bitmap and any other mode fall through to the exception.
                    switch (this.header.GetColorMode())
                    {
                        case ColorModes.Rgb:
                            this.ProcessRgbColorMode(rect, channels, hasTransparency, pixels);
                            break;

                        case ColorModes.Cmyk:
                            this.ProcessCmykColorMode(rect, channels, hasTransparency, pixels);
                            break;

                        case ColorModes.Multichannel:
                            this.ProcessMultichannelColorMode(rect, channels, hasTransparency, pixels);
                            break;

                        case ColorModes.Grayscale:
                        case ColorModes.Duotone:
                            this.ProcessGrayscaleOrDuotoneColorModes(rect, pixels, channels);
                            break;

                        case ColorModes.Indexed:
                            this.ProcessIndexedColorMode(rect, channels, pixels);
                            break;

                        case ColorModes.Lab:
                            this.ProcessLabColorModes(rect, channels, pixels, hasTransparency);
                            break;

                        default:
                            throw new PsdImageException("Unexpected type of the image document.");
                    }

                    this.partialLoader.Process(rect, pixels, rect.Location, new Point(rect.Right, rect.Bottom));
                }
            }
        }

        /// <summary>
        /// Prepares pixel values.
        /// </summary>
        /// <param name="pixels">Raw pixel values.</param>
        /// <param name="bitsPerChannel">The bits per channel.</param>
        /// <param name="col">Cyan pixel values.</param>
        /// <param name="ma">Magenta pixel values.</param>
        /// <param name="ye">Yellow pixel values.</param>
        /// <param name="k1">Black pixel values.</param>
        /// <returns>Transparency values.</returns>
        private static byte[] PrepareCmykPixelValues(Dictionary<int, byte[]> pixels, int bitsPerChannel,
            out byte[] col, out byte[] ma, out byte[] ye, out byte[] k1)
        {
            byte[] transparency = null;

            bool hasTransparency = pixels.ContainsKey(-1);

            // For depths other than 8, each sample is reduced to one byte. k is bytes per sample,
            // so at 16 bits a 200-byte channel gives 100 values. All planes are read at the length
            // of channel 0.
            if (bitsPerChannel != 8)
            {
                var getColorValue = ColorConverter.GetByteReader(bitsPerChannel);
                var k = bitsPerChannel / 8;

                col = new byte[pixels[0].Length / k];
                ma = new byte[pixels[0].Length / k];
                ye = new byte[pixels[0].Length / k];
                k1 = new byte[pixels[0].Length / k];
                if (hasTransparency)
                {
                    transparency = new byte[pixels[0].Length / k];
                }

                for (int i = 0; i < pixels[0].Length; i += k)
                {
                    col[i / k] = getColorValue.Invoke(pixels[0], i);
                    ma[i / k] = getColorValue.Invoke(pixels[1], i);
                    ye[i / k] = getColorValue.Invoke(pixels[2], i);
                    k1[i / k] = getColorValue.Invoke(pixels[3], i);
                    if (hasTransparency)
                    {
                        transparency[i / k] = getColorValue.Invoke(pixels[-1], i);
                    }
                }
            }
            else
            {
                // At 8 bits the channel arrays are returned as they are, with no copy.
                col = pixels[0];
                ma = pixels[1];
                ye = pixels[2];
                k1 = pixels[3];
                if (hasTransparency)
                {
                    transparency = pixels[-1];
                }
            }

            return transparency;
        }

        /// <summary>
        /// Processes data in RGB color mode.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="hasTransparency">Image has transparency.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessRgbColorMode(Rectangle rect, Dictionary<int, byte[]> channels, bool hasTransparency, int[] pixels)
        {
            var getColorValue = ColorConverter.GetByteReader(this.header.GetBitDepth());

            // A bit depth of 0 is treated as one byte per channel.
            var bytesPerChannel = this.header.GetBitDepth() != 0 ? PsdIoHelpers.GetBytesPerPixel(this.header.GetBitDepth()) : 1;

            for (var i = 0; i < rect.Height; i++)
            {
                var n = i * rect.Width;
                // Rect coordinates are layer-relative. E.g. layer width 100, 2 bytes per channel,
                // row 3, column 5: (3 * 100 + 5) * 2 = 610.
                var rowPos = ((rect.Top + i) * this.layer.Width) * bytesPerChannel;
                for (var j = 0; j < rect.Width; j++)
                {
                    int colorPos = rowPos + ((rect.Left + j) * bytesPerChannel);
                    byte red = getColorValue.Invoke(channels[0], colorPos);
                    byte green = getColorValue.Invoke(channels[1], colorPos);
                    byte blue = getColorValue.Invoke(channels[2], colorPos);
                    // Without an alpha channel every pixel is opaque.
                    int alpha = ((hasTransparency ? getColorValue.Invoke(channels[-1], colorPos) : (byte)255) << 24);
                    pixels[n++] = alpha | (red << 16) | (green << 8) | blue;
                }
            }
        }

        /// <summary>
        /// Processes data in CMYK color mode.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="hasTransparency">Image has transparency.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessCmykColorMode(Rectangle rect, Dictionary<int, byte[]> channels, bool hasTransparency, int[] pixels)
        {
            // The profile path is taken when the container holds a CMYK profile. The cast throws
            // if the container isn't a PsdImage.
            if (((PsdImage)this.layer.Container).GetCmykColorProfile() != null)
            {
                this.ProcessCmykColorModeByLayerProfile(rect, channels, hasTransparency, pixels);
            }
            else
            {
                this.ProcessCmykColorModeByHeaderLoadProfile(rect, channels, hasTransparency, pixels);
            }
        }

        /// <summary>
        /// Processes data in CMYK color mode without a color profile.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="hasTransparency">Image has transparency.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessCmykColorModeByHeaderLoadProfile(Rectangle rect, Dictionary<int, byte[]> channels, bool hasTransparency, int[] pixels)
        {
            // Planes are reduced to one byte per pixel first, so m indexes pixels at any depth.
            byte[] transparency = PrepareCmykPixelValues(channels, this.header.GetBitDepth(),
                    out byte[] col, out byte[] ma, out byte[] ye, out byte[] k1);

            for (int y = 0; y < rect.Height; y++)
            {
                int n = y * rect.Width;
                int rowPos = ((rect.Top + y) * this.layer.Width);
                for (int x = 0; x < rect.Width; x++)
                {
                    int m = rowPos + (rect.Left + x);

                    // Stored CMYK bytes are inverted, with 255 meaning no ink. E.g. a cyan byte of
                    // 128 with a key byte of 255 gives red 128, while a key byte of 0 gives 0 in
                    // every channel. Integer division truncates.
                    int k = 255 - k1[m];
                    int cyan = 255 - col[m];
                    int magenta = 255 - ma[m];
                    int yellow = 255 - ye[m];

                    var red = 255 - System.Math.Min(255, cyan * (255 - k) / 255 + k);
                    var green = 255 - System.Math.Min(255, magenta * (255 - k) / 255 + k);
                    var blue = 255 - System.Math.Min(255, yellow * (255 - k) / 255 + k);

                    var alpha = hasTransparency ? transparency[m] << 24 : 255 << 24;

                    pixels[n++] = alpha | (red << 16) | (green << 8) | blue;
                }
            }
        }

        /// <summary>
        /// Processes data in CMYK color mode with the image profile.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="hasTransparency">Image has transparency.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessCmykColorModeByLayerProfile(Rectangle rect, Dictionary<int, byte[]> channels, bool hasTransparency, int[] pixels)
        {
            // Only the part of the tile inside the layer bounds is converted.
            var bounds = this.layer.Bounds;
            var rectangle = Rectangle.Intersect(rect, bounds);

            // The returned array is the alpha channel, or null without one, despite the variable
            // name; the four colour planes come back through the out parameters.
            byte[] cyanChannelValues = PrepareCmykPixelValues(channels, this.header.GetBitDepth(),
                        out byte[] c, out byte[] m, out byte[] y, out byte[] k);

            var cyan = PixelCompositor.CopyRegion(c, bounds, rectangle);
            var magenta = PixelCompositor.CopyRegion(m, bounds, rectangle);
            var yellow = PixelCompositor.CopyRegion(y, bounds, rectangle);
            var key = PixelCompositor.CopyRegion(k, bounds, rectangle);

            var transparency = hasTransparency ? PixelCompositor.CopyRegion(cyanChannelValues, bounds, rectangle) : null;
            // Interleaved as C, M, Y, K, four bytes per pixel, the pixel count taken from the key
            // plane.
            var pixelsCMYK = new byte[4 * key.Length];

            var j = 0;

            for (var i = 0; i < key.Length; i++)
            {
                pixelsCMYK[j++] = cyan[i];
                pixelsCMYK[j++] = magenta[i];
                pixelsCMYK[j++] = yellow[i];
                pixelsCMYK[j++] = key[i];
            }

            var dataFormat = PixelDataFormat.Rgb24Bpp;

            var exifData = (PsdImage)this.layer.Container;

            var destSize = dataFormat.ChannelsCount * rectangle.Width * rectangle.Height;

            var pixelsARGB = new byte[destSize];

            PsdRasterLoader2.ConvertPixelData(
                rectangle,
                pixelsCMYK,
                pixelsARGB,
                exifData.GetCmykColorProfile(),
                exifData.GetRgbColorProfile(),
                PixelDataFormat.Cmyk,
                dataFormat,
                exifData.cweu(),
                exifData.__n229a3a096a8449a7f9ce3212(),
                this.header,
                0);
            for (var i = 0; i < rectangle.Height; i++)
            {
                int n = ((rectangle.Top - rect.Top + i) * rect.Width) + (rectangle.Left - rect.Left);
                var rowPos = i * rectangle.Width;
                for (var j1 = 0; j1 < rectangle.Width; j1++)
                {
                    int p = rowPos + j1;
                    int alpha1 = hasTransparency ? (transparency[p] << 24) : (255 << 24);
                    // The converter output is read as three bytes per pixel in blue, green, red
                    // order; e.g. pixel 3 takes blue from byte 9, green from 10 and red from 11.
                    var r1 = pixelsARGB[p * dataFormat.ChannelsCount + 2];
                    var g1 = pixelsARGB[(p * dataFormat.ChannelsCount) + 1];
                    var b1 = pixelsARGB[p * dataFormat.ChannelsCount];

                    pixels[n] = alpha1 | (r1 << 16) | (g1 << 8) | b1;
                    n++;
                }
            }
        }

        /// <summary>
        /// Processes data in Multichannel Color Mode.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="hasTransparency">Image has transparency.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessMultichannelColorMode(Rectangle rect, Dictionary<int, byte[]> channels, bool hasTransparency, int[] pixels)
        {
            for (var y = 0; y < rect.Height; y++)
            {
                var n = y * rect.Width;
                var rowPos = ((rect.Top + y) * this.layer.Width);
                for (var x = 0; x < rect.Width; x++)
                {
                    var colorPos = rowPos + (rect.Left + x);
                    // Only the first three channels are used, one byte each, inverted; e.g. 0
                    // becomes 255.
                    var red = 255 - channels[0][colorPos];
                    var greed = 255 - channels[1][colorPos];
                    var blue = 255 - channels[2][colorPos];
                    var alpha = hasTransparency ? channels[-1][colorPos] << 24 : 255 << 24;
                    pixels[n++] = alpha | (red << 16) | (greed << 8) | blue;
                }
            }
        }

        /// <summary>
        /// Processes data in grayscale or duotone color modes.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="pixels">Image pixels.</param>
        /// <param name="channels">Image channels.</param>
        private void ProcessGrayscaleOrDuotoneColorModes(Rectangle rect, int[] pixels, Dictionary<int, byte[]> channels)
        {
            var converter = ColorTransformFactory.Create(this.layer, channels);

            var width = rect.Height;
            var w = rect.Width;
            var top = rect.Top;
            var nImageWidth = this.layer.Width;
            var left = rect.Left;
            var gray = channels[0];
            var bytePerPixel = this.header.GetBitDepth() / 8;
            // Offset of the last byte of each sample; at 16 bits it is byte 1 of the 2-byte
            // sample.
            var twiceStep = bytePerPixel - 1;
            var loadOptions = ((PsdImage)this.layer.Container).GetLayerAndMaskInfo().blmm();

            // ICC conversion runs only with a gray profile and load options that request it. The
            // RGB profile is also dereferenced, so it must be present.
            if (((PsdImage)this.layer.Container).GetGrayColorProfile() != null && loadOptions != null && loadOptions.UseIccProfileConversion)
            {
                var processor = new ColorTransformCache(((PsdImage)this.layer.Container).GetGrayColorProfile().Stream, ((PsdImage)this.layer.Container).GetRgbColorProfile().Stream, false, false);

                var rgb = new byte[3];

                for (var i = 0; i < width; i++)
                {
                    var pixelsPos = i * w;
                    var rowPos = (top + i) * nImageWidth * bytePerPixel;
                    for (var j = 0; j < w; j++)
                    {
                        var colorPos = rowPos + twiceStep + ((left + j) * bytePerPixel);
                        processor.MapGrayToRgb(gray[colorPos], rgb);
                        // Its result is combined by OR with the colour in the low 24 bits.
                        int pixel = converter.GetBackgroundColor(j, i, colorPos);
                        pixels[pixelsPos++] = pixel | (rgb[0] << 16) | (rgb[1] << 8) | rgb[2];
                    }
                }

                // Skips the plain path below, which would overwrite these pixels.
                return;
            }

            for (var i = 0; i < width; i++)
            {
                int pixelsPos = i * w;
                var rowPos = (top + i) * nImageWidth * bytePerPixel;
                for (var j = 0; j < w; j++)
                {
                    var colorPos = rowPos + twiceStep + ((left + j) * bytePerPixel);
                    var pixel = converter.GetBackgroundColor(j, i, colorPos);
                    var color = gray[colorPos];
                    // The gray byte is copied into red, green and blue.
                    pixels[pixelsPos++] = pixel | (color << 16) | (color << 8) | color;
                }
            }
        }

        /// <summary>
        /// Processes data in Indexed Color Mode.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="pixels">Image pixels.</param>
        private void ProcessIndexedColorMode(Rectangle rect, Dictionary<int, byte[]> channels, int[] pixels)
        {
            for (var y = 0; y < rect.Height; y++)
            {
                var n = y * rect.Width;
                var rowPos = ((rect.Top + y) * this.layer.Width);
                for (var x = 0; x < rect.Width; x++)
                {
                    var colorPos = rowPos + (rect.Left + x);
                    var colorIndex = channels[0][colorPos];
                    // The palette is read as three 256-entry planes: index, index + 256 and index
                    // + 512 give red, green and blue.
                    var red = this.palette.GetArgb32Color(colorIndex);
                    var green = this.palette.GetArgb32Color(colorIndex + 256);
                    var blue = this.palette.GetArgb32Color(colorIndex + 512);
                    // -16777216 equals 0xFF000000 as an int, so every indexed pixel is opaque and
                    // any alpha channel is ignored.
                    pixels[n++] = (-16777216) | (red << 16) | (green << 8) | blue;
                }
            }
        }

        /// <summary>
        /// Processes data in Lab Color Mode.
        /// </summary>
        /// <param name="rect">A rectangle.</param>
        /// <param name="channels">Image channels.</param>
        /// <param name="pixels">Image pixels.</param>
        /// <param name="hasTransparency">The has transparency.</param>
        private void ProcessLabColorModes(Rectangle rect, Dictionary<int, byte[]> channels, int[] pixels, bool hasTransparency)
        {
            for (var j = 0; j < rect.Height; j++)
            {
                var n = j * rect.Width;
                var rowPos = ((rect.Top + j) * this.layer.Width);
                for (var x = 0; x < rect.Width; x++)
                {
                    var colorPos = rowPos + (rect.Left + x);
                    var l0 = channels[0][colorPos];
                    var a0 = channels[1][colorPos];
                    var b0 = channels[2][colorPos];

                    // L is scaled from 0..255 to 0..100, and a and b are shifted to -128..127;
                    // bytes 255, 128, 128 give L 100, a 0, b 0. D65 is used both ways.
                    double l = l0 / 255.0 * 100.0;
                    double a = a0 - 128;
                    double b = b0 - 128;

                    double x0, y0, z0;
                    ColorConverter.LabToPelvilia(l, a, b, out x0, out y0, out z0, WhitePoint.D65);

                    ColorConverter.PelviliaToRgb(x0, y0, z0, out byte red1, out byte green1, out byte blue1, WhitePoint.D65);

                    var alpha = hasTransparency ? channels[-1][colorPos] << 24 : 255 << 24;

                    pixels[n++] = alpha | (red1 << 16) | (green1 << 8) | blue1;
                }
            }
        }
    }
}
