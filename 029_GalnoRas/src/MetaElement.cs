internal sealed partial class MetaElement : AttributedNodeBase, IResettable
{
    public MetaElement()
    {
    }

    // For programmatic creation of a new instance.
    public MetaElement(string name, StyleKeyword content)
    {
        // Copy the arguments.
        metaName = name;
        // Arguments are kept only in fields; the attributes are written later by Reset2.
        metaContent = content;
    }

    // GETTER for the name text.
    public string MetaName()
    {
        return metaName;
    }

    // SETTER for the name text.
    public void MetaName(string value)
    {
        metaName = value;
    }

    // GETTER for the content value.
    public StyleKeyword MetaContent()
    {
        return metaContent;
    }

    // SETTER for the content value.
    public void MetaContent(StyleKeyword value)
    {
        metaContent = value;
    }

    public override string TagName()
    {
        return StringTable.Lookup(678599956);
    }

    public override ContentCategory Categories()
    {
        return ContentCategory.Metadata;
    }

    public void Reset2()
    {
        // Save attribute value if not in the default state.
        if (!TextFlow.IsNullOrEmpty(metaName))
        {
            attributeList.SetValue(StringTable.Lookup(678593922), metaName);
        }

        // Content is written when it differs from KeywordZero, or when the attribute is already
        // present so that a return to KeywordZero replaces the older value.
        if ((metaContent != StyleKeyword.KeywordZero) || attributeList.Contains(
            StringTable.Lookup(678606416)))
        {
            attributeList.ReplaceOrAdd(metaContent);
        }
    }

    protected internal override Node2 Clone()
    {
        MetaElement custom = new MetaElement(metaName, metaContent);
        // Both name and content attributes are skipped because the clone carries them in fields.
        DeclarationList.CopyExcept(Attributes(), custom.Attributes(),
            new string[]
            {
                StringTable.Lookup(678593922),
                StringTable.Lookup(678606416)
            });
        return custom;
    }

    internal static MetaElement FromAttributes(DeclarationList a)
    {
        MetaElement ac = new MetaElement();
        // An empty list yields an instance with default name and content.
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
        {
            // No attributes to copy.
            return ac;
        }

        string value = a.GetValueOf(StringTable.Lookup(678593922));
        if (value != null)
        {
            // Copy the name attribute.
            ac.MetaName(value);
        }

        string v = a.GetValueOf(StringTable.Lookup(678606416));
        if (v != null)
        {
            // Copy the content attribute.
            StyleKeyword? context = StyleKeyword.ParseKeyword(v);
            // A content value that does not parse becomes KeywordZero instead of throwing.
            ac.MetaContent(context ??
                StyleKeyword.KeywordZero);
        }

        DeclarationList.CopyExcept(a, ac.Attributes(), new string[]
        {
            StringTable.Lookup(678593922),
            StringTable.Lookup(678606416)
        });
        return ac;
    }
}
