/// <summary>
/// Wraps another IRegionMapper so that each mapping runs the inner mapper and then finalizer.AFiFd
/// on the same region and values. AFiFd is skipped when the inner mapper is a ResamplerBase. When
/// the inner mapper is also an IValueBox, its value is captured before the call and restored if
/// anything throws, and then the exception is rethrown unchanged.
/// </summary>
internal sealed class GuardedStep : IRegionMapper
{
    private readonly Finalizer finalizer;

    private readonly IRegionMapper inner;

    public GuardedStep(Finalizer finalizer, IRegionMapper inner)
    {
        this.finalizer = finalizer;
        this.inner = inner;
    }

    public void MapRegion(ImageRegion region, int[] values, Extent first, Extent second)
    {
        if (inner is IValueBox)
        {
            IValueBox box = (IValueBox)inner;
            object state = box.GetValue();
            try
            {
                ExecuteCore(region, values, first, second);
            }
            catch
            {
                box.SetValue(state);
                throw;
            }
        }
        else
        {
            ExecuteCore(region, values, first, second);
        }
    }

    public void ExecuteCore(ImageRegion region, int[] values, Extent first, Extent second)
    {
        inner.MapRegion(region, values, first, second);
        if (!(inner is ResamplerBase))
        {
            finalizer.AFiFd(region, values);
        }
    }
}
