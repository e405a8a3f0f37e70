using SelneNo;

/// <summary>
/// Provides the pixel data format used for conversion.
/// </summary>
internal sealed class ImagePixelFormatProvider : GrayscaleConverter
{
    public ImagePixelFormatProvider()
    {
    }

    /// <inheritdoc />
    public override PixelDataFormat GetPixelFormat()
    {
        return PixelDataFormat.Rgba32Bpp;
    }
}
