/*
 * Reads CSS transition properties from its style source: delay and duration come back as lengths
 * through GetMetric, while the timing function and property wrap the raw value returned by
 * GetValue.
 */
using SelneNo.FileFormats.Svg;

internal sealed partial class TransitionStyleProvider : StyleSourceBase
{
    internal static TransitionStyleProvider Create(StyleSource source)
    {
        return new TransitionStyleProvider(source);
    }
    public CssLength GetTransitionDelay()
    {
        return this.GetMetric(CssProperty.TransitionDelay);
    }
    public CssLength GetTransitionDuration()
    {
        return this.GetMetric(CssProperty.TransitionDuration);
    }
    public TimingFunctionValue GetTransitionTimingFunction()
    {
        return TimingFunctionValue.Create(this.GetValue(CssProperty.TransitionTimingFunction));
    }
    public TypedEntry GetTransitionProperty()
    {
        return TypedEntry.Create(this.GetValue(CssProperty.TransitionProperty));
    }
}
