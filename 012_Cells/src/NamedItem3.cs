/// <summary>
/// Layout node carrying a text string, empty by default. CopyFrom copies the string before the base
/// copy, and Equals requires both base equality and an ordinal match of the text.
/// </summary>
internal sealed class NamedItem3 : LayoutNode
{
    internal string text;

    internal NamedItem3(Workbook workbook, LayoutNode parent, ConfigSource source)
      : base(workbook, parent, source)
    {
        this.text = string.Empty;
    }

    internal override void CopyFrom(LayoutNode source, CopyContext context)
    {
        NamedItem3 item = (NamedItem3) source;
        this.text = item.text;
        base.CopyFrom(source, context);
    }

    public override bool Equals(object obj)
    {
        NamedItem3 other = obj as NamedItem3;
        if (other == null)
            return false;
        return base.Equals((object) (LayoutNode) obj) && this.text == other.text;
    }
}
