/// <summary>
/// Holds a float source and a scale source.
/// </summary>
internal sealed class BindingContext : IPairSource
{
    private readonly IFloatSource floatSource;
    private readonly IScaleSource scaleSource;

    /// <summary>
    /// Sets the sources
    /// </summary>
    public BindingContext(IScaleSource scaleSource, IFloatSource floatSource)
    {
        this.scaleSource = scaleSource;
        this.floatSource = floatSource;
    }

    public IFloatSource First()
    {
        return floatSource;
    }

    public IScaleSource Second()
    {
        return scaleSource;
    }
}
