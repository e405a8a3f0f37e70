/// <summary>
/// Base for palette-based image loaders. The constructor fixes a format from colour mode, the
/// reader's compression method and depth. Load then decodes pixel data through a block decoder that
/// the subclass builds from the palette.
/// </summary>
internal abstract class PaletteImageBase : IImageLoader4, IPageProvider
{
    private readonly PsdImageFormat format;
    private readonly IPsdCompressionReader compressionReader;
    
    protected abstract IBlockDecoder CreateBlockDecoder(SelneNo.IColorPalette palette);
    
    protected PaletteImageBase(SelneNo.FileFormats.Psd.ColorModes colorMode, int depth, IPsdCompressionReader reader)
    {
        PsdImageFormat imageFormat = new PsdImageFormat(colorMode, reader.GetCompressionMethod(), depth);
        format = imageFormat;
        compressionReader = reader;
    }
    
    [System.Runtime.CompilerServices.SpecialName]
    public PsdImageFormat CreatePage()
    {
        // Returns the one format built in the constructor, the same instance on every call.
        PsdImageFormat result = format;
        return result;
    }
    
    public DecodedImage Load(SelneNo.StreamContainer stream, long offset, PsdHeader header, SelneNo.IColorPalette palette)
    {
        System.IDisposable disposable = default;
        DecodedImage image = compressionReader.ReadImageData(stream, offset, header, CreateBlockDecoder(palette));
        // If the follow-up call on the decoded image throws, the image is disposed before the
        // exception is rethrown, so the caller only receives images that completed that step.
        try
        {
            image.__n01978be1535dc76ca739a148();
        }
        catch
        {
            DecodedImage failedImage = image;
            disposable = failedImage;
            
            if (disposable != null)
            {
                disposable.Dispose();
            }
            
            throw;
        }
        
        return image;
    }
}
