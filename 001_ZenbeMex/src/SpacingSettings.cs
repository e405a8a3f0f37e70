/// <summary>
/// Holds the spacing above and below an element.
/// </summary>
internal sealed class SpacingSettings : IColorMap
{
    private float topSpacing;
    private float bottomSpacing;

    /// <summary>
    /// The value is stored as given, with no range check.
    /// </summary>
    internal float TopSpacing()
    {
        return this.topSpacing;
    }

    internal void TopSpacing(float value)
    {
        this.topSpacing = value;
    }

    internal float BottomSpacing()
    {
        return this.bottomSpacing;
    }

    internal void BottomSpacing(float value)
    {
        this.bottomSpacing = value;
    }
}
