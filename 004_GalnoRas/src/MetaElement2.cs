using System;
using System.Diagnostics;
using System.Text;

internal sealed partial class MetaElement2 : HtmlElementBase2, IEquatable<MetaElement2>, IFilter, IFinalizable
{
    public const string TagName = "meta";

    /// <summary>
    /// The name, http-equiv, content and charset values are held in these fields rather than in the
    /// attribute collection, and FinalizeAttributes writes them into it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string httpEquiv;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string content;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Encoding encoding;

    public MetaElement2(Encoding encoding)
    {
        this.encoding = encoding;
    }

    public override string ElementName
    {
        get { return TagName; }
    }

    public override ElementCategory GetCategories()
    {
        // The emptiness test comes first so a null or empty collection is never searched; without
        // an itemprop attribute the element is metadata only.
        bool hasItemProp = !CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes) && attributes.Contains("itemprop");
        if (!hasItemProp)
        {
            return ElementCategory.Metadata;
        }
        return ElementCategory.Metadata | ElementCategory.Flow | ElementCategory.Phrasing;
    }

    public void FinalizeAttributes()
    {
        // charset is written only when an encoding is set; a null encoding leaves any existing
        // charset attribute as it is.
        if (encoding != null)
        {
            // WebName is the encoding's registered web name, used here as the charset label.
            attributes.SetAttribute("charset", encoding.WebName);
        }
        // Each field is written when it holds text other than white space, or when the attribute
        // already exists, so an existing attribute is overwritten with the field's current value
        // even when that value is blank.
        if (!TextDirectionHelper.IsWhiteSpaceOnly(name) || attributes.Contains("name"))
        {
            attributes.SetAttribute("name", name);
        }
        if (!TextDirectionHelper.IsWhiteSpaceOnly(httpEquiv) || attributes.Contains("http-equiv"))
        {
            attributes.SetAttribute("http-equiv", httpEquiv);
        }
        if (!TextDirectionHelper.IsWhiteSpaceOnly(content) || attributes.Contains("content"))
        {
            attributes.SetAttribute("content", content);
        }
    }

    protected internal override CssNodeBase CloneNode()
    {
        MetaElement2 clone = new MetaElement2();
        clone.content = content;
        clone.name = name;
        clone.httpEquiv = httpEquiv;
        clone.encoding = encoding;
        // The four field-backed names are skipped because the clone carries those values in its
        // fields, and FinalizeAttributes writes them from there.
        AttributeCollection2.CopyExcept(GetAttributes(), clone.GetAttributes(), new string[] { "name", "http-equiv", "content", "charset" });
        return clone;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public string GetHttpEquiv()
    {
        return httpEquiv;
    }

    public void SetHttpEquiv(string value)
    {
        httpEquiv = value;
    }

    public string GetContent()
    {
        return content;
    }

    public void SetContent(string value)
    {
        content = value;
    }

    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(Encoding value)
    {
        encoding = value;
    }

    public bool Equals(MetaElement2 other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)other == (object)this)
        {
            return true;
        }
        // The static string.Equals compares ordinally and object.Equals compares the encodings, so
        // two null fields count as equal.
        if (!string.Equals(name, other.name) || !string.Equals(httpEquiv, other.httpEquiv) || !string.Equals(content, other.content) || !object.Equals(encoding, other.encoding))
        {
            return false;
        }
        // The same four names are left out of the attribute comparison because their values were
        // already compared through the fields.
        return AttributeCollection2.EqualExcept(attributes, other.attributes, new string[] { "name", "http-equiv", "content", "charset" });
    }

    public bool Accepts(StyleNode node)
    {
        // Casting through object with as turns a node of another type into null, which Equals
        // reports as not equal.
        return Equals((object)node as MetaElement2);
    }

    internal static MetaElement2 FromAttributes(AttributeCollection2 source)
    {
        MetaElement2 element = new MetaElement2();
        // A null or empty source gives an element with every field unset.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
        {
            return element;
        }
        string nameValue = source.GetValue("name");
        // Each field is set only when its attribute is present, so absent ones stay null.
        if (nameValue != null)
        {
            element.SetName(nameValue);
        }
        string httpEquivValue = source.GetValue("http-equiv");
        if (httpEquivValue != null)
        {
            element.SetHttpEquiv(httpEquivValue);
        }
        string contentValue = source.GetValue("content");
        if (contentValue != null)
        {
            element.SetContent(contentValue);
        }
        string charset = source.GetValue("charset");
        if (charset != null)
        {
            try
            {
                // The charset is lowercased before lookup, so "UTF-8" is looked up as "utf-8"; a
                // name Encoding.GetEncoding does not recognise throws ArgumentException, and the
                // element falls back to UTF-8.
                Encoding parsed = Encoding.GetEncoding(charset.ToLowerInvariant());
                element.SetEncoding(parsed);
            }
            catch (ArgumentException)
            {
                element.SetEncoding(Encoding.UTF8);
            }
        }
        // Every other attribute is copied unchanged into the new element.
        AttributeCollection2.CopyExcept(source, element.GetAttributes(), new string[] { "name", "http-equiv", "content", "charset" });
        return element;
    }
}
