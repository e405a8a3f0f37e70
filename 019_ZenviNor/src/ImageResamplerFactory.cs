/// <summary>
/// Maps a resampling filter to a new resampler instance: Lanczos3 gets a kernel resampler with a
/// Lanczos filter, Wbrf an ImageUpscaler, Adaptive an AdaptiveResizer2.
/// </summary>
internal sealed class ImageResamplerFactory : IConverter2
{
    public ResamplerBase3 CreateResampler(ResamplingFilter2 filter)
    {
        ResamplerBase3 result = null;
        switch (filter)
        {
            case ResamplingFilter2.Lanczos3:
                result = new KernelResampler2(new LanczosFilter());
                break;
            case ResamplingFilter2.Wbrf:
                result = new ImageUpscaler();
                break;
            case ResamplingFilter2.Adaptive:
                result = new AdaptiveResizer2();
                break;
            default:
                // Any other filter value throws; the message is formatted with the enum type's
                // full name, not the value itself.
                throw new ZenviNor.CadExceptions.ImageException(string.Format(ResourceStrings2.GetString(-923419016), filter.GetType().FullName));
        }
        return result;
    }
}
