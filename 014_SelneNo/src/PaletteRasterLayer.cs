using System;

using SelneNo;

/// <summary>
/// Represents a container for raw ARGB32 pixel data.
/// </summary>
internal sealed class PaletteRasterLayer : ImageDataSource2
{
    private int[] pixels = null;
    private Point location;
    /// <summary>
    /// Conversion runs at most once, and only when a palette with 16 or fewer distinct colours is
    /// supplied.
    /// </summary>
    private bool conversionPending = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteRasterLayer"/> class.
    /// </summary>
    public PaletteRasterLayer()
    {
        location = Point.Empty;
    }

    /// <summary>
    /// Gets the pixel color source area.
    /// </summary>
    public override Rectangle GetBounds()
    {
        // The bounds combine the stored location with the current width and height.
        return new Rectangle(location.X, location.Y, GetWidth(), GetHeight());
    }

    /// <summary>
    /// Loads the row of pixels at area <paramref name="targetArea"/> in raw data form 
    /// using the specified <see cref="RawDataSettings"/>.
    /// </summary>
    /// <param name="targetArea">The rectangle to retrieve pixel data.</param>
    /// <param name="data">The data buffer.</param>
    /// <param name="dataArea">The area in the <paramref name="data"/> buffer to use for decoding.</param>
    /// <param name="settings">The settings to use when interpreting the pixel data in the buffer.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="conversionFlags">The conversion flags.</param>
    public override void LoadRawPixels(Rectangle targetArea, byte[] data, Rectangle dataArea, RawDataSettings settings, 
        object palette, ConversionFlags conversionFlags)
    {
        var loadOptions = settings;

        // The palette from the settings is used here, not the palette argument.
        PreparePixels(loadOptions.ColorPalette);

        var sourceBuffer = new PixelRowConverter2(pixels, this.GetBounds(), settings);

        sourceBuffer.ConvertRows(targetArea, data, dataArea);
    }
    
    /// <summary>
    /// Returns the 32-bit ARGB pixel data at the <paramref name="targetArea"/>.
    /// </summary>
    /// <param name="targetArea">The rectangle to retrieve pixel data.</param>
    /// <param name="palette">The palette.</param>
    public override int[] ReadArgb32Pixels(Rectangle targetArea, IColorPalette palette)
    {
        // Reading requires pixel data. LoadRawPixels has no such check.
        if (this.pixels == null || this.pixels.Length == 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312907736));

        var srcArgb32Pixels = PreparePixels(palette);

        var srcArea = this.GetBounds();
        var intersectArea = Rectangle.Intersect(srcArea, targetArea);

        // if area is the same as the source area, return buffer
        var length = intersectArea.Width * intersectArea.Height;
        // When the overlap holds as many pixels as the whole buffer, the internal array is
        // returned itself, not a copy. For example, 10x10 bounds read with a 20x20 target give 100
        // pixels, and writes to the result change this layer.
        if (length == srcArgb32Pixels.Length)
        {
            return srcArgb32Pixels;
        }

        var argb32Pixels = new int[length];
        ArrayUtils2.CopyRectangle(srcArgb32Pixels, GetBounds(), argb32Pixels, targetArea);
        return argb32Pixels;
    }

    private int[] PreparePixels(IColorPalette palette)
    {
        var result = this.pixels;
        if (this.conversionPending)
        {
            // A null palette or more than 16 colours leaves the conversion pending, so a later
            // call may still convert.
            if (palette != null && PaletteUtils.CountDistinctColors(palette) <= 16)
            {
                this.conversionPending = false;
                result = DefaultSizes.ConvertPixels(GetBounds(), result);
                this.pixels = result;
            }
        }
        return result;
    }
}
