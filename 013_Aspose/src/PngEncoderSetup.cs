/// <summary>
/// Registers two PNG encoder settings on construction, a default one under a string key and a
/// truecolor-with-alpha one under PngWithAlpha, and accepts any non-null image whose options are
/// EncoderSettings.
/// </summary>
internal sealed class PngEncoderSetup : IPageProvider, IResultProvider
{
    internal PngEncoderSetup()
    {
        KeyFactory.Register(StringTable.Get(2013319355), new EncoderSettings(), ImageFormat2.Png);

        EncoderSettings alphaSettings = new EncoderSettings();
        alphaSettings.SetPixelFormat(PixelFormat2.TruecolorWithAlpha);
        KeyFactory.Register(ImageFormat2.PngWithAlpha, alphaSettings);
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public ImageFormat2 GetResult()
    {
        return ImageFormat2.Png;
    }
    
    /// <summary>
    /// Only the option type and a non-null image are checked; the image content is not inspected.
    /// </summary>
    public bool CanEncode(RasterImage2 image, ImageBase options)
    {
        return options is EncoderSettings && image != null;
    }
    
    public Factory3 GetSegment()
    {
        return new ReadOnlyCodec();
    }
}
