/*
 * Maps a ResizeFilter to one of two implementation families: Analyze returns an IIntFilter and
 * Inspect returns an IInt64Transformer, each covering Lanczos3, Wbrf and Adaptive.
 */
using SelneNo.CoreExceptions;

internal sealed class ResamplerFactory : IAnalyzer
{
    public ResamplerFactory()
    {
    }

    public IIntFilter Analyze(ResizeFilter filter)
    {
        switch (filter)
        {
            case ResizeFilter.Lanczos3:
                return new ImageResampler2(new LanczosKernel());
            case ResizeFilter.Wbrf:
                return new BicubicFilter();
            case ResizeFilter.Adaptive:
                return new AdaptiveResizer();
            default:
                // Any other value throws ImageException. The message is formatted with the enum's
                // type name rather than the value, so every unsupported filter gives the same
                // text.
                throw new ImageException(string.Format(StringTable.GetString(1522781435), ((object)filter).GetType().FullName));
        }
    }

    public IInt64Transformer Inspect(ResizeFilter filter)
    {
        switch (filter)
        {
            case ResizeFilter.Lanczos3:
                return new KernelResampler(new LanczosKernel());
            case ResizeFilter.Wbrf:
                return new EdgeAwareResizer();
            case ResizeFilter.Adaptive:
                return new ResamplingSelector();
            default:
                throw new ImageException(string.Format(StringTable.GetString(1522781435), ((object)filter).GetType().FullName));
        }
    }
}
