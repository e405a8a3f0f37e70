/// <summary>
/// Holds two strings that are set once by the constructor, with no public way to change them.
/// </summary>
[ArrayLayout(ClassKind.Sealed)]
internal sealed class NameValuePair
{
    private string nameText;
    private string valueText;

    [ConstructorMarker]
    internal NameValuePair(string columnName, string columnType)
    {
        Name = columnName;
        Value = columnType;
    }

    [Length]
    public string Name
    {
        get => nameText;
        private set => nameText = value;
    }

    [Length]
    public string Value
    {
        get => valueText;
        private set => valueText = value;
    }

    public override string ToString()
    {
        // A null string formats as empty text, so Name "a" with a null Value gives "CL:a|CT:".
        return string.Format("CL:{0}|CT:{1}", Name, Value);
    }
}
