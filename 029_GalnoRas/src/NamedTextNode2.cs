/// <summary>
/// Phrasing element whose text value lives in a field and is mirrored into one attribute. Text
/// stores blank input as null, and the constructor, Clone and FromAttributes all route through it,
/// so blank values never survive. FromAttributes takes that attribute into the field and copies the
/// rest. Clone passes the text to the constructor and copies every other attribute, leaving the
/// text attribute out. Reset2 then syncs it: an existing attribute is overwritten when the text is
/// non-null and removed when it is null, and a missing one is added only for non-null text.
/// </summary>
internal sealed class NamedTextNode2 : ElementNode2, IResettable
{
    private string text;

    public NamedTextNode2()
    {
    }

    public NamedTextNode2(string text) : this()
    {
        Text(text);
    }

    public string Text()
    {
        return text;
    }

    public void Text(string value)
    {
        if (TextFlow.IsBlank(value))
        {
            text = null;
            return;
        }

        text = value;
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678593951); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Phrasing; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Phrasing; }
    }

    public void Reset2()
    {
        string key = StringTable.Lookup(678604873);

        if (attributes.Contains(key))
        {
            if (text != null)
            {
                attributes.SetValue(key, text);
                return;
            }

            attributes.Remove(key);
            return;
        }

        if (text != null)
        {
            attributes.Add(new CssNameValue(key, text));
        }
    }

    protected internal override Node2 Clone()
    {
        NamedTextNode2 copy = new NamedTextNode2(text);
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), new string[] { StringTable.Lookup(678604873) });
        return copy;
    }

    internal static NamedTextNode2 FromAttributes(DeclarationList declarations)
    {
        NamedTextNode2 node = new NamedTextNode2();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
        {
            return node;
        }

        string value = declarations.GetValueOf(StringTable.Lookup(678604873));
        node.Text(value);
        DeclarationList.CopyExcept(declarations, node.Attributes(), new string[] { StringTable.Lookup(678604873) });
        return node;
    }
}
