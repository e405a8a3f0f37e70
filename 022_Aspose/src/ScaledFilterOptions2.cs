/// <summary>
/// Passes scale, bounds and reader unchanged to ScaledFloatContext, adding no behavior.
/// </summary>
internal sealed class ScaledFilterOptions2 : ScaledFloatContext
{
    public ScaledFilterOptions2(float scale, FloatRectangle bounds, ReaderBase reader) : base(scale, bounds, reader)
    {
    }
}
