/// <summary>
/// Forwards its descriptor and options to PixelSourceBase and adds nothing else.
/// </summary>
internal sealed class RawSourceAdapter : PixelSourceBase
{
    public RawSourceAdapter(SourceDescriptor descriptor, ConversionOptions options)

        : base(descriptor, options)
    {
    }
}
