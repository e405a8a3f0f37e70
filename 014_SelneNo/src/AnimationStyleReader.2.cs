internal sealed class AnimationStyleReader : StyleResolverBase
{
    private AnimationStyleReader(ComputedStyle source) : base(source)
    {
    }

    internal static AnimationStyleReader Create(ComputedStyle source)
    {
        return new AnimationStyleReader(source);
    }

    /// <summary>
    /// Gets the animation-name value.
    /// </summary>
    public KeywordValueInfo GetAnimationName()
    {
        // Each getter wraps the raw computed value of one animation property in its typed holder.
        return KeywordValueInfo.Create(GetPropertyValue(CssProperty2.AnimationName));
    }

    /// <summary>
    /// Gets the animation-duration value.
    /// </summary>
    public CssLength GetAnimationDuration()
    {
        return CssLength.Create(GetPropertyValue(CssProperty2.AnimationDuration));
    }

    /// <summary>
    /// Gets the animation-delay value.
    /// </summary>
    public CssLength GetAnimationDelay()
    {
        return CssLength.Create(GetPropertyValue(CssProperty2.AnimationDelay));
    }

    /// <summary>
    /// Gets the animation-timing-function value.
    /// </summary>
    public TimingFunctionHolder GetAnimationTimingFunction()
    {
        return TimingFunctionHolder.Create(GetPropertyValue(CssProperty2.AnimationTimingFunction));
    }

    /// <summary>
    /// Gets the animation-iteration-count value.
    /// </summary>
    public float GetIterationCount()
    {
        // The iteration count is read through the shared numeric accessor and returned as a float.
        return GetFont(CssProperty2.AnimationIterationCount).GetValue();
    }
}
