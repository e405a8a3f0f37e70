/*
 * Maps a resampling filter choice to a matching pair of objects: CreateFilter builds the data
 * filter and CreateTransform builds the array transformer for the same choice. Lanczos3 wraps a
 * new LanczosKernel in both cases, while Wbrf2 and Adaptive each create their own types.
 */
using System.Text;

internal sealed class ResizerFactory : ResizerBase
{
    public ResizerFactory()
    {
    }

    public IDataFilter CreateFilter(ResampleFilter filter)
    {
        IDataFilter result = null;
        switch (filter)
        {
            case ResampleFilter.Lanczos3:
                result = new LanczosAdapter(new LanczosKernel());
                break;
            case ResampleFilter.Wbrf2:
                result = new WbrfResizer();
                break;
            case ResampleFilter.Adaptive:
                result = new AdaptiveResampler();
                break;
            default:
                // Any other value throws InvalidGridException. The message is formatted with the
                // enum's type name rather than the value, so it reads the same for every
                // unsupported filter.
                throw new InvalidGridException(string.Format(StringTable.GetString(2013405563), filter.GetType().FullName));
        }

        return result;
    }

    public IArrayTransformer CreateTransform(ResampleFilter filter)
    {
        IArrayTransformer result = null;
        switch (filter)
        {
            case ResampleFilter.Lanczos3:
                result = new ResampleFilter3(new LanczosKernel());
                break;
            case ResampleFilter.Wbrf2:
                result = new ColorTransform2();
                break;
            case ResampleFilter.Adaptive:
                result = new AdaptiveScaler();
                break;
            default:
                throw new InvalidGridException(string.Format(StringTable.GetString(2013405563), filter.GetType().FullName));
        }

        return result;
    }
}
