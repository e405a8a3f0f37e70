internal sealed partial class AnimationStyleReader : StyleSourceBase
{
    /// <summary>
    /// Factory that wraps the given source; each call builds a new reader.
    /// </summary>
    internal static AnimationStyleReader Create(StyleSource source)
    {
        return new AnimationStyleReader(source);
    }

    public TypedEntry GetAnimationName()
    {
        return TypedEntry.Create(GetValue(CssProperty.AnimationName));
    }

    /// <summary>
    /// Duration and delay go through the same CssLength.FromCssValueOrKeyword path, so they accept
    /// the same value forms.
    /// </summary>
    public CssLength GetAnimationDuration()
    {
        return CssLength.FromCssValueOrKeyword(GetValue(CssProperty.AnimationDuration));
    }

    public CssLength GetAnimationDelay()
    {
        return CssLength.FromCssValueOrKeyword(GetValue(CssProperty.AnimationDelay));
    }

    public TimingFunctionValue GetAnimationTimingFunction()
    {
        return TimingFunctionValue.andr(GetValue(CssProperty.AnimationTimingFunction));
    }

    /// <summary>
    /// Iteration count is read through GetMetric, not GetValue, and returned as that metric's size
    /// as a float.
    /// </summary>
    public float GetAnimationIterationCount()
    {
        return GetMetric(CssProperty.AnimationIterationCount).GetSize();
    }
}
