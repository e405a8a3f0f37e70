/// <summary>
/// Matches display settings by color kind: with no kind set it never matches, ColorKind.Any matches
/// everything, and otherwise the settings' theme must equal the kind.
/// </summary>
internal sealed class ValueFilter : FilterBase2
{
    private ColorKind? kind;
    private string description;

    public override string GetDescription()
    {
        return this.description;
    }

    public override bool Matches(DisplaySettings settings)
    {
        if (!this.kind.HasValue)
        {
            return false;
        }

        if (this.kind == ColorKind.Any)
        {
            return true;
        }

        return settings.GetTheme() == this.kind;
    }
}
