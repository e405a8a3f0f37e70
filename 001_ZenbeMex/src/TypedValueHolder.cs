/// <summary>
/// NamedStyle carrying an AlignmentKind, set to 0 on construction, and a label that stays null
/// until SetLabel.
/// </summary>
internal sealed class TypedValueHolder : NamedStyle
{
    private AlignmentKind kind;
    private string label;

    internal TypedValueHolder()
    {
        SetKind(0);
    }

    internal AlignmentKind GetKind()
    {
        return kind;
    }

    internal void SetKind(AlignmentKind value)
    {
        kind = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }
}
