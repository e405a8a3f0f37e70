/// <summary>
/// Matches when the value from asaf() on the node cache equals the width of the settings' minimum
/// size.
/// </summary>
internal class WidthMatchRule : PropertyNodeBase
{
    public override bool Matches(DisplaySettings settings)
    {
        return GetNodeCache().asaf() == settings.GetMinimumSize().Width;
    }
}
