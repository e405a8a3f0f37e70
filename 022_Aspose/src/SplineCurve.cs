internal sealed partial class SplineCurve : SpectralReaderBase
{
    private PathSource pathSource;
    private double[] xValues;
    private double[] yValues;
    private double factor;

    /// <summary>
    /// Sets two components and the path source, then calls Initialize with the named resource
    /// group, in that order.
    /// </summary>
    public SplineCurve(NamedResourceGroup resources, PathSource pathSource)
    {
        ComponentCount = 2;
        this.pathSource = pathSource;
        this.Initialize(resources);
    }
}
