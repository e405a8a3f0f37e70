/// <summary>
/// A mutable pair of a text string and a UmdKind style. Clone uses MemberwiseClone, giving a new
/// holder with the same field values, so later setter calls on either holder do not affect the
/// other.
/// </summary>
internal sealed class TextAndStyleHolder
{
    public TextAndStyleHolder()
    {
    }

    internal TextAndStyleHolder Clone()
    {
        return (TextAndStyleHolder)MemberwiseClone();
    }

    internal string GetText()
    {
        return this.text;
    }

    internal void SetText(string value)
    {
        this.text = value;
    }

    internal UmdKind GetStyle()
    {
        return this.style;
    }

    internal void SetStyle(UmdKind value)
    {
        this.style = value;
    }

    private string text;

    private UmdKind style;
}
