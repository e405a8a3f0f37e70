/// <summary>
/// Passes a float array to a HueSaturationLookup filter built around a BisectionSolver, with null
/// as the second Transform argument.
/// </summary>
internal sealed class SmoothingPipeline
{
    private IFloatTransformer transformer;
    private CurveFilter filter;

    public SmoothingPipeline()
    {
        transformer = new BisectionSolver();
        filter = new HueSaturationLookup(transformer);
    }

    public void Smooth(float[] values)
    {
        filter.Transform(values, null);
    }
}
