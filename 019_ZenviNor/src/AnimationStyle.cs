internal sealed partial class AnimationStyle : StyleBase {
    /// <summary>
    /// Wraps the given style without further setup, and each getter below reads one animation
    /// property from it.
    /// </summary>
    internal static AnimationStyle Create(CssStyle style) {
        return new AnimationStyle(style);
    }

    public CategoryItem GetAnimationName() {
        return CategoryItem.Create(dpqs(CssProperty.AnimationName));
    }

    public CssLength GetAnimationDuration() {
        return CssLength.FromAny(dpqs(CssProperty.AnimationDuration));
    }

    public CssLength GetAnimationDelay() {
        return CssLength.FromAny(dpqs(CssProperty.AnimationDelay));
    }

    public PageLayout3 GetTimingFunction() {
        return PageLayout3.Create(dpqs(CssProperty.AnimationTimingFunction));
    }

    /// <summary>
    /// The iteration count is Weight of the value read by dpqv, so it comes back as a float.
    /// </summary>
    public float GetIterationCount() {
        return dpqv(CssProperty.AnimationIterationCount).Weight();
    }
}
