/// <summary>
/// Matches when GetNodeCache().asaf() is at least the minimum size width in the settings.
/// </summary>
internal sealed class WidthThresholdRule : WidthMatchRule
{
    public override bool Matches(DisplaySettings settings)
    {
        return GetNodeCache().asaf() >= settings.GetMinimumSize().Width;
    }
}
