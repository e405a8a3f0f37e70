#nullable enable

/// <summary>
/// Wraps a CodedValue and classifies it once, at construction, by reference identity against two
/// StyleCatalog.Primitives2 entries. A match sets isPrimary or isSecondary and leaves label null.
/// Any other value, even an equal but separate object, gets its type name as label.
/// </summary>
internal sealed class Marker : TypedWrapper
{
    private bool isPrimary;

    private bool isSecondary;

    private string label;

    
    private Marker(CodedValue codedValue)
        : base(codedValue)
    {
        if (object.ReferenceEquals(StyleCatalog.Primitives2.fjsu, codedValue))
        {
            isPrimary = true;
        }
        else if (object.ReferenceEquals(StyleCatalog.Primitives2.fjvp, codedValue))
        {
            isSecondary = true;
        }
        else
        {
            label = GetTypeName();
        }
    }

    internal static Marker Create(CodedValue codedValue)
    {
        return new Marker(codedValue);
    }

    public bool IsPrimary()
    {
        return isPrimary;
    }

    public bool IsSecondary()
    {
        return isSecondary;
    }

    public string GetLabel()
    {
        return label;
    }
}
