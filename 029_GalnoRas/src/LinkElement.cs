internal sealed partial class LinkElement : ComponentText, IResettable
{
    // Default constructor initializes attribute defaults.
    public LinkElement()
    {
        // Initialize default relation value.
        relation = StringTable.Lookup(678597483);
    }

    // Constructor for builder.
    public LinkElement(string name)
        : base(name)
    {
        // Initialize default relation value.
        relation = StringTable.Lookup(678597483);
    }

    // Static constructor which initializes the attribute names.
    static LinkElement()
    {
        // These three attributes live in fields, so they are excluded from every copy and
        // rewritten by Reset2.
        attributeNames = new string[]
        {
            StringTable.Lookup(678465886),
            StringTable.Lookup(678474984),
            StringTable.Lookup(678604873)
        };
    }

    public override string TagName()
    {
        return StringTable.Lookup(678606415);
    }

    public override ContentCategory Categories()
    {
        // The category depends on the attribute list, so adding or removing that attribute moves
        // the link in or out of flow content.
        if ((EnumerableExtensions.IsEmptySequence<ICssNode>(attributeList) == false)
            && (attributeList.Contains(StringTable.Lookup(678597476)) == true))
        {
            return ContentCategory.Metadata | ContentCategory.Flow;
        }
        else
        {
            return ContentCategory.Metadata;
        }
    }

    /// <summary>
    /// Relation is always written; the shown setters and constructors never leave it empty.
    /// </summary>
    public void Reset2()
    {
        // Keep the relation attribute.
        attributeList.SetValue(StringTable.Lookup(678465886), relation);
        // An empty media value removes the attribute so a cleared value does not linger; a
        // non-empty one overwrites it.
        if (TextFlow.IsNullOrEmpty(media) && attributeList.Contains(StringTable.Lookup(678474984)))
        {
            // Remove the default attribute value.
            attributeList.Remove(StringTable.Lookup(678474984));
        }
        else if (!TextFlow.IsNullOrEmpty(media))
        {
            // Set the attribute value.
            attributeList.SetValue(StringTable.Lookup(678474984), media);
        }
        // Same rule as media: empty removes the attribute, non-empty overwrites it.
        if (TextFlow.IsNullOrEmpty(sizes)
            && attributeList.Contains(StringTable.Lookup(678604873)))
        {
            // Remove the default attribute value.
            attributeList.Remove(StringTable.Lookup(678604873));
        }
        else if (!TextFlow.IsNullOrEmpty(sizes))
        {
            // Set the attribute value.
            attributeList.SetValue(StringTable.Lookup(678604873), sizes);
        }
    }

    protected internal override Node2 Clone()
    {
        // The default relation set by this constructor is replaced right away by the copied field.
        LinkElement custom = new LinkElement();
        custom.text = text;

        // Copy the arguments.
        custom.relation = relation;
        custom.media = media;
        custom.sizes = sizes;
        DeclarationList.CopyExcept(Attributes(), custom.Attributes(), attributeNames);
        return custom;
    }

    // GETTER for the relation value.
    public string Relation()
    {
        return relation;
    }

    // SETTER for the relation value.
    public void Relation(string value)
    {
        // Ignore empty strings as though the attribute wasn't specified.
        if (TextFlow.IsNullOrEmpty(value))
        {
            // Null or empty falls back to the default relation instead of null, so Reset2 always
            // has a value to write.
            relation = StringTable.Lookup(678597483);
        }
        else
        {
            relation = value;
        }
    }

    // GETTER for the media value.
    public string Media()
    {
        return media;
    }

    // SETTER for the media value.
    public void Media(string value)
    {
        // Ignore empty strings as though the attribute wasn't specified.
        if (TextFlow.IsNullOrEmpty(value))
        {
            // Empty becomes null, which makes Reset2 remove the attribute.
            media = null;
        }
        else
        {
            media = value;
        }
    }

    // GETTER for the sizes value.
    public string Sizes()
    {
        return sizes;
    }

    // SETTER for the sizes value.
    public void Sizes(string value)
    {
        // Ignore empty strings as though the attribute wasn't specified.
        if (TextFlow.IsNullOrEmpty(value))
        {
            // Empty becomes null, which makes Reset2 remove the attribute.
            sizes = null;
        }
        else
        {
            sizes = value;
        }
    }

    internal static LinkElement FromAttributes(DeclarationList a)
    {
        LinkElement am = new LinkElement();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(a))
        {
            // No attributes to copy.
            return am;
        }

        string av = a.GetValueOf(StringTable.Lookup(678465886));
        // Empty values are skipped, leaving the defaults from the constructor.
        if (!TextFlow.IsNullOrEmpty(av))
        {
            am.relation = av;
        }
        string iq = a.GetValueOf(StringTable.Lookup(678474984));
        if (!TextFlow.IsNullOrEmpty(iq))
        {
            am.media = iq;
        }
        string ht = a.GetValueOf(StringTable.Lookup(678604873));
        if (!TextFlow.IsNullOrEmpty(ht))
        {
            am.sizes = ht;
        }

        // Everything else is copied, including the attribute that Categories checks.
        DeclarationList.CopyExcept(a, am.Attributes(), attributeNames);
        return am;
    }
}
