/// <summary>
/// Value node holding one double sample, which passes 8 to the base constructor.
/// </summary>
internal sealed class PrecisionSample : ValueNodeBase
{
    private double sampleValue = 0;

    /// <summary>
    /// Default ctor.
    /// </summary>
    public PrecisionSample() : base(8)
    {

    }
}
