/// <summary>
/// Carries a packed color style on a shape record, read through GetStyle and replaced through
/// SetStyle.
/// </summary>
internal sealed class StyleContainer : ShapeRecord5
{
    private PackedColor5 style;

    internal PackedColor5 GetStyle()
    {
        return style;
    }

    internal void SetStyle(PackedColor5 value)
    {
        style = value;
    }
}
