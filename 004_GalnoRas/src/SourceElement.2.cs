/// <summary>
/// Models an HTML source element that keeps its src and type values in two fields. Setters store
/// null for any value TextDirectionAlt.bxfi accepts. ApplyAttributes writes the two values into
/// arvi. The copy method and FromAttributes set the fields directly and pass the names src and type
/// to NamedItemCollection2.bebb.
/// </summary>
internal sealed class SourceElement : HtmlElementBase
{
    public const string TagName = "source";

    private string sourceUrl;
    private string mediaType;

    public string SourceUrl
    {
        get
        {
            return sourceUrl;
        }
        set
        {
            // A value for which bxfi returns true clears the field to null, so a later
            // ApplyAttributes writes src only if arvi already holds it.
            if (TextDirectionAlt.bxfi(value))
            {
                sourceUrl = null;
                return;
            }
            sourceUrl = value;
        }
    }

    public string MediaType
    {
        get
        {
            return mediaType;
        }
        set
        {
            if (TextDirectionAlt.bxfi(value))
            {
                mediaType = null;
                return;
            }
            mediaType = value;
        }
    }

    public override string ElementName
    {
        get
        {
            return TagName;
        }
    }

    public override ContentCategories ContentCategory
    {
        get
        {
            return ContentCategories.None;
        }
    }

    protected internal override void ApplyAttributes(IStringAttributes attributes)
    {
        // A null value is still written when arvi already holds the name, and nothing is written
        // when both are absent; the attributes parameter is not read.
        if (arvi.Contains("src") || sourceUrl != null)
        {
            arvi.bebb("src", sourceUrl);
        }
        if (arvi.Contains("type") || mediaType != null)
        {
            arvi.bebb("type", mediaType);
        }
    }

    public override DocumentNode __n1ecfacae89305e9d8fee15be()
    {
        SourceElement copy = new SourceElement();
        copy.sourceUrl = sourceUrl;
        copy.mediaType = mediaType;
        NamedItemCollection2.bebb(GetContext(), copy.GetContext(), new string[] { "src", "type" });
        return copy;
    }

    internal static SourceElement FromAttributes(NamedItemCollection2 attributes)
    {
        SourceElement element = new SourceElement();
        // A null or empty collection yields an element with both fields null.
        if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            return element;
        }
        element.sourceUrl = attributes.bebe("src");
        element.mediaType = attributes.bebe("type");
        NamedItemCollection2.bebb(attributes, element.GetContext(), new string[] { "src", "type" });
        return element;
    }
}
