using System;
using SelneNo;

/// <summary>
/// Base for loaders that reduce ARGB pixels to a palette; subclasses do the work in Process. The
/// full bitmap size is kept apart from m_bounds, so GetWidth and GetHeight report the whole image,
/// not the processed region.
/// </summary>
internal abstract class DitheringPixelLoader : DisposableObject, IPixelSource, IPartialArgb32PixelLoader
{
    #region Fields

    private readonly int m_bitmapWidth;
    private readonly int m_bitmapHeight;

    /// <summary>
    /// The is color key
    /// </summary>
    protected readonly bool m_isColorKey;

    /// <summary>
    /// The bounds
    /// </summary>
    protected readonly Rectangle m_bounds;

    /// <summary>
    /// The color key color
    /// </summary>
    protected readonly int m_colorKeyColor;

    /// <summary>
    /// The color key index
    /// </summary>
    protected readonly int m_colorKeyIndex;

    /// <summary>
    /// The replace color key color
    /// </summary>
    protected readonly int m_replaceColorKeyColor;

    /// <summary>
    /// The replace color key index
    /// </summary>
    protected readonly int m_replaceColorKeyIndex;

    /// <summary>
    /// The pixel loader
    /// </summary>
    protected readonly IPartialArgb32PixelLoader m_pixelLoader;

    /// <summary>
    /// The palette
    /// </summary>
    protected readonly IColorPalette m_palette;

    /// <summary>
    /// The quantizer
    /// </summary>
    protected readonly CachedColorPalette m_quantizer;

    /// <summary>
    /// MemoryMgr
    /// </summary>
    private BufferPool2 m_memoryMgr;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DitheringPixelLoader"/> class.
    /// </summary>
    /// <param name="bitmapWidth">Entire image width, not the bounding box width!</param>
    /// <param name="bitmapHeight">Entire image height, not the bounding box height!</param>
    /// <param name="bitsPerSample">The bits per sample.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    /// <param name="palette">The palette.</param>
    /// <exception cref="ArgumentOutOfRangeException">bitsPerSample</exception>
    protected DitheringPixelLoader(int bitmapWidth, int bitmapHeight, int bitsPerSample, Rectangle bounds, IPartialArgb32PixelLoader pixelLoader, IColorPalette palette)
    {
        this.m_pixelLoader = pixelLoader;
        this.m_bitmapWidth = bitmapWidth;
        this.m_bitmapHeight = bitmapHeight;
        this.m_bounds = bounds;

        // The fallback palette is chosen by bitsPerSample only when no palette is given. Values
        // other than 1, 4 or 8 then throw ArgumentOutOfRangeException. When a palette is supplied,
        // bitsPerSample is ignored.
        if (palette == null)
        {
            switch (bitsPerSample)
            {
                case 1:
                    this.m_palette = ColorPaletteHelper.CreateMonochrome();
                    break;
                case 4:
                    this.m_palette = ColorPaletteHelper.Create4BitGrayscale(false);
                    break;
                case 8:
                    this.m_palette = ColorPaletteHelper.Create8BitGrayscale(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312533081));
            }
        }
        else
        {
            this.m_palette = palette;
        }

        // Created only after m_palette is settled, because the quantizer wraps whichever palette
        // was chosen above.
        this.m_quantizer = new CachedColorPalette(this.m_palette, 262144, false);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DitheringPixelLoader"/> class.
    /// </summary>
    /// <param name="bitmapWidth">Entire image width, not the bounding box width!</param>
    /// <param name="bitmapHeight">Entire image height, not the bounding box height!</param>
    /// <param name="bitsPerSample">The bits per sample.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    /// <param name="isColorKey">if set to <c>true</c> [is color key].</param>
    /// <param name="colorKeyColor">Color of the color key in ARGB.</param>
    /// <param name="replaceColorKeyColor">Color of the replace color key.</param>
    /// <param name="palette">The palette.</param>
    protected DitheringPixelLoader(int bitmapWidth, int bitmapHeight, int bitsPerSample, Rectangle bounds, IPartialArgb32PixelLoader pixelLoader, bool isColorKey, int colorKeyColor, int replaceColorKeyColor, IColorPalette palette)
        : this(bitmapWidth, bitmapHeight, bitsPerSample, bounds, pixelLoader, palette)
    {
        // The chained constructor runs first, so the palette and quantizer already exist here. The
        // index fields are given the same values as the colour fields, and RemapIndex reads only
        // the index fields.
        this.m_isColorKey = isColorKey;
        this.m_colorKeyColor = colorKeyColor;
        this.m_colorKeyIndex = colorKeyColor;
        this.m_replaceColorKeyColor = replaceColorKeyColor;
        this.m_replaceColorKeyIndex = replaceColorKeyColor;
    }

    #endregion

    #region Properties

    /// <inheritdoc />
    public int GetWidth()
    {
        return this.m_bitmapWidth;
    }

    /// <inheritdoc />
    public int GetHeight()
    {
        return this.m_bitmapHeight;
    }

    /// <summary>
    /// Gets or sets the instance of the <see cref="BufferPool2" />.
    /// </summary>
    public BufferPool2 MemoryMgr
    {
        get
        {
            return this.m_memoryMgr;
        }

        set
        {
            // Null is rejected. The field stays null only until a value is first assigned.
            if (value == null)
            {
                throw new ArgumentNullException(StringDecoder.DecodeString(312533100));
            }

            this.m_memoryMgr = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Processes the loaded pixels.
    /// </summary>
    /// <param name="pixelsRectangle">The pixels rectangle.</param>
    /// <param name="pixels">The 32-bit ARGB pixels.</param>
    /// <param name="start">The start pixel point.</param>
    /// <param name="end">The end pixel point.</param>
    public abstract void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end);

    /// <summary>
    /// Creates the dithering.
    /// </summary>
    /// <param name="ditheringMethod">The dithering method.</param>
    /// <param name="numberOfNeighboursColors">The number of neighbours colors.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="bitmapWidth">Width of the bitmap.</param>
    /// <param name="bitmapHeight">Height of the bitmap.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    /// <param name="isColorKey">if set to <c>true</c> [is color key].</param>
    /// <param name="colorKeyColor">Color of the color key.</param>
    /// <param name="replaceColorKeyColor">Color of the replace color key.</param>
    /// <returns>The dithering pixel loader.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">ditheringMethod - Dithering method is not supported</exception>
    public static DitheringPixelLoader CreateDitherer(
        DitheringMethod ditheringMethod,
        int numberOfNeighboursColors,
        IColorPalette palette,
        int bitmapWidth,
        int bitmapHeight,
        Rectangle bounds,
        IPartialArgb32PixelLoader pixelLoader,
        bool isColorKey, int colorKeyColor, int replaceColorKeyColor)
    {
        // Only the Floyd-Steinberg loader receives the palette; the threshold loader is built
        // without it. Any other method throws ArgumentOutOfRangeException.
        switch (ditheringMethod)
        {
            case DitheringMethod.ThresholdDithering:
                return new IndexedPixelProcessor(bitmapWidth, bitmapHeight, bounds, numberOfNeighboursColors, pixelLoader, isColorKey, colorKeyColor, replaceColorKeyColor);
            case DitheringMethod.FloydSteinbergDithering:
                return new DitheringPixelLoader2(bitmapWidth, bitmapHeight, bounds, numberOfNeighboursColors, palette, pixelLoader, isColorKey, colorKeyColor, replaceColorKeyColor);
            default:
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312533091));
        }
    }

    /// <summary>
    /// Creates the dithering.
    /// </summary>
    /// <param name="ditheringMethod">The dithering method.</param>
    /// <param name="numberOfNeighboursColors">The number of neighbours colors.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="bitmapWidth">Width of the bitmap.</param>
    /// <param name="bitmapHeight">Height of the bitmap.</param>
    /// <param name="bounds">The bounds.</param>
    /// <param name="pixelLoader">The pixel loader.</param>
    /// <returns>The dithering pixel loader.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">ditheringMethod - Dithering method is not supported</exception>
    public static DitheringPixelLoader CreateDitherer(
        DitheringMethod ditheringMethod,
        int numberOfNeighboursColors,
        IColorPalette palette,
        int bitmapWidth,
        int bitmapHeight,
        Rectangle bounds,
        IPartialArgb32PixelLoader pixelLoader)
    {
        // The colour key is disabled, with zero for both the key and its replacement.
        return CreateDitherer(ditheringMethod, numberOfNeighboursColors, palette, bitmapWidth, bitmapHeight, bounds, pixelLoader, false, 0, 0);
    }

    /// <summary>
    /// Replaces the color key.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>System.Int32.</returns>
    protected int RemapIndex(int color)
    {
        var resultColor = color;

        // The replacement applies only when the key is enabled and the value matches exactly;
        // every other value passes through unchanged.
        if (this.m_isColorKey && (color == this.m_colorKeyIndex))
        {
            resultColor = this.m_replaceColorKeyIndex;
        }

        return resultColor;
    }

    #endregion
}
