/*
 * Phrasing element whose target Uri lives in a field rather than in its attribute list;
 * FromAttributes parses it out and Reset2 writes it back.
 */
using System;

internal sealed class LinkNode : ElementNode2, IResettable
{
    private Uri url;

    public LinkNode()
    {
    }

    public LinkNode(Uri url) : this()
    {
        this.url = url;
    }

    public Uri Url()
    {
        return url;
    }

    public void Url(Uri value)
    {
        url = value;
    }

    public override string TagName
    {
        get { return StringTable.Lookup(678621098); }
    }

    public override ContentCategory ContentCategories
    {
        get { return ContentCategory.Flow | ContentCategory.Phrasing; }
    }

    protected internal override ContentCategory ChildCount
    {
        get { return ContentCategory.Phrasing; }
    }

    /// <summary>
    /// With the attribute present, a set Url overwrites it and a null Url removes it. With the
    /// attribute absent, it is added only for a non-null Url. The Uri is written through ToString.
    /// </summary>
    public void Reset2()
    {
        string key = StringTable.Lookup(678599265);

        if (attributes.Contains(key))
        {
            if (url != null)
            {
                attributes.SetValue(key, url.ToString());
                return;
            }

            attributes.Remove(key);
            return;
        }

        if (url != null)
        {
            attributes.Add(new CssNameValue(key, url.ToString()));
        }
    }

    protected internal override Node2 Clone()
    {
        // The Url goes through the constructor and its attribute is excluded, so the copy lacks
        // that attribute until Reset2 runs.
        LinkNode copy = new LinkNode(url);
        DeclarationList.CopyExcept(Attributes(), copy.Attributes(), new string[] { StringTable.Lookup(678599265) });
        return copy;
    }

    internal static LinkNode FromAttributes(DeclarationList declarations)
    {
        LinkNode link = new LinkNode();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(declarations))
        {
            return link;
        }

        string value = declarations.GetValueOf(StringTable.Lookup(678599265));
        Uri parsed;
        // Blank text, or text that Uri.TryCreate rejects, leaves Url null; since the attribute is
        // excluded from the copy below, that value is dropped.
        if (!TextFlow.IsBlank(value) && Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out parsed))
        {
            link.Url(parsed);
        }

        DeclarationList.CopyExcept(declarations, link.Attributes(), new string[] { StringTable.Lookup(678599265) });
        return link;
    }
}
