/*
 * Maps a resample filter to a new remapper: Lanczos3 wraps an ImageResampler around a Lanczos
 * kernel, Wbrf gives a bilateral filter and Adaptive an adaptive resizer.
 */
using ZenviNor.CadExceptions;

internal sealed class ResamplerFactory : IMatrixTransformer
{
    public IArrayRemapper CreateRemapper(ResampleFilter2 filter)
    {
        IArrayRemapper result;
        switch (filter)
        {
            case ResampleFilter2.Lanczos3:
                result = new ImageResampler(new LanczosKernel());
                break;
            case ResampleFilter2.Wbrf:
                result = new BilateralFilter2();
                break;
            case ResampleFilter2.Adaptive:
                result = new AdaptiveResizer();
                break;
            default:
                // Any other value throws; the message uses the enum's type name, not the value
                // itself.
                throw new ImageException(string.Format(ResourceStrings2.GetString(-923419016), filter.GetType().FullName));
        }
        return result;
    }
}
