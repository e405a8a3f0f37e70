/// <summary>
/// StateHolder creates one collection at construction and returns that same instance each time.
/// ThresholdFilter matches when the resolved threshold is at most the view size's X value.
/// </summary>
internal sealed class StateHolder
{
    private AcukCollection store;

    internal StateHolder()
    {
        store = new AcukCollection();
    }

    public AcukCollection GetStore()
    {
        return store;
    }
}

internal sealed class ThresholdFilter : ThresholdChecker
{
    public override bool Matches(RenderOptions4 options)
    {
        float threshold = GetResolved().GetThreshold();
        PixelPoint size = options.GetViewSize();
        return threshold <= size.GetX();
    }
}
