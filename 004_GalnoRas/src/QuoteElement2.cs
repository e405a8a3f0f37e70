/*
 * Models an inline quotation element whose cite address is held as a Uri field, apart from the
 * generic attribute collection arvi. FromAttributes builds an element from parsed attributes and
 * turns the cite text into a Uri when it parses. AddChild writes that Uri back into arvi, and the
 * clone routine passes the Uri and the other attributes to the copy. CreateWriter reports flow and
 * phrasing, while GetContentCategory reports phrasing only.
 */
using System;
using System.Diagnostics;

/// <summary>Represents the &lt;q&gt; HTML element.</summary>
internal sealed partial class QuoteElement2 : ElementNode4
{
    public const string TagName = "q";

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Uri citeUri;

    /// <summary>Initializes a new instance of this class.</summary>
    public QuoteElement2(Uri citeUri) : this()
    {
        this.citeUri = citeUri;
    }

    public Uri GetCiteUri()
    {
        Uri result = citeUri;
        return result;
    }

    public void SetCiteUri(Uri value)
    {
        citeUri = value;
    }

    /// <summary>Gets the name of the tag (&quot;q&quot;).</summary>
    public override string GetName2()
    {
        return TagName;
    }

    /// <summary>Gets a value representing the content or parse model.</summary>
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing;
    }

    /// <summary>Gets the content model of this node.</summary>
    protected internal override ContentCategories GetContentCategory()
    {
        return ContentCategories.Phrasing;
    }

    protected internal override void AddChild(IStringAttributes writer)
    {
        // Keeps arvi's cite entry in line with citeUri. An existing entry is overwritten, or
        // removed when citeUri is null. A missing entry is added only when citeUri is set, so a
        // null Uri never leaves a cite attribute behind.
        if (arvi.Contains("cite"))
        {
            if (citeUri != null)
                arvi.bebb("cite", citeUri.ToString());
            else
                arvi.Remove("cite");
        }
        else
        {
            if (citeUri != null)
                arvi.Add(new NameValuePair("cite", citeUri.ToString()));
        }
    }

    /// <summary>Clones the node.</summary>
    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        // The clone receives the same Uri reference through the constructor before the remaining
        // attributes are carried over.
        QuoteElement2 clone = new QuoteElement2(citeUri);
        NamedItemCollection2 srcAttributes = GetContext();
        NamedItemCollection2 destAttributes = clone.GetContext();
        NamedItemCollection2.bebb(srcAttributes, destAttributes, new string[]
        {
            "cite"
        });

        return clone;
    }

    internal static QuoteElement2 FromAttributes(NamedItemCollection2 xmlAttrs)
    {
        QuoteElement2 tag = new QuoteElement2();
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(xmlAttrs))
            return tag;

        string citeValue = xmlAttrs.bebe("cite");
        if (!TextDirectionAlt.bxfi(citeValue))
        {
            Uri citeUri;
            // RelativeOrAbsolute accepts a relative path as well as an absolute address. Text that
            // fails to parse does not set the Uri.
            if (Uri.TryCreate(citeValue, UriKind.RelativeOrAbsolute, out citeUri))
                tag.SetCiteUri(citeUri);
        }

        NamedItemCollection2.bebb(xmlAttrs, tag.GetContext(), new string[] { "cite" });

        return tag;
    }
}
