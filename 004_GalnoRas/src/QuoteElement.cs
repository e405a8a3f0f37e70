using System;
using System.Diagnostics;

/// <summary>
/// Represents a 'q' element.
/// </summary>
internal sealed partial class QuoteElement : ParentElement, IFinalizable
{
    #region Constants

    /// <summary>
    /// The name of this element.
    /// </summary>
    public const string TagName = "q";

    #endregion

    /// <summary>
    /// This field is the source of truth. The "cite" attribute is synced from it only by
    /// UpdateAttributes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Uri cite;

    /// <summary>
    /// Initializes a new instance of the <see cref="QuoteElement"/> class.
    /// </summary>
    /// <param name="cite">The cite.</param>
    public QuoteElement(Uri cite)
        : this()
    {
        this.cite = cite;
    }

    /// <summary>
    /// Gets or sets the URI for the source document or message
    /// </summary>
    public Uri Cite
    {
        get { return this.cite; }
        set { this.cite = value; }
    }

    #region ParentElement Members

    /// <summary>
    /// Gets the name of this element.
    /// </summary>
    public override string ElementName
    {
        get { return QuoteElement.TagName; }
    }

    /// <summary>
    /// Gets the element content types. This is used to determine model constraint rules.
    /// </summary>
    /// <returns>
    /// The element content types.
    /// </returns>
    public override ElementCategory GetNodeType()
    {
        // The element counts as both flow and phrasing content, but its own content category is
        // phrasing only.
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    protected internal override ElementCategory ContentCategory
    {
        get { return ElementCategory.Phrasing; }
    }

    #endregion

    #region IFinalizable Members

    /// <summary>
    /// Updates the 'cite' attribute from the current cite value.
    /// </summary>
    public void UpdateAttributes()
    {
        // If the attribute exists, a set cite overwrites it and a null cite removes it. If it is
        // absent, a set cite adds it. Absent and null changes nothing.
        if (this.attributes.Contains("cite"))
        {
            if (this.cite != null)
            {
                this.attributes.SetAttribute("cite", this.cite.ToString());
            }
            else
            {
                this.attributes.Remove("cite");
            }
        }
        else if (this.cite != null)
        {
            this.attributes.Add(new HtmlAttribute("cite", this.cite.ToString()));
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates a copy of the element. This is an implementation of the Prototype pattern.
    /// </summary>
    /// <returns>
    /// A clone of the element.
    /// </returns>
    protected internal override CssNodeBase CloneNode()
    {
        var element = new QuoteElement(this.cite);
        // "cite" is excluded because the clone gets it from the Uri passed to the constructor. All
        // other attributes are copied.
        AttributeCollection2.CopyExcept(this.GetAttributes(), element.GetAttributes(), new string[] { "cite" });
        return element;
    }

    internal static QuoteElement FromAttributes(AttributeCollection2 attributes)
    {
        var element = new QuoteElement();

        // A null or empty collection yields an element with no cite and no attributes.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
        {
            return element;
        }

        var attribute = attributes.GetValue("cite");

        // A white-space-only or unparseable value leaves Cite null. Because "cite" is excluded
        // from the copy below, that raw value is dropped. Relative URIs are accepted.
        if (!TextDirectionHelper.IsWhiteSpaceOnly(attribute))
        {
            Uri uriResult;
            if (Uri.TryCreate(attribute, UriKind.RelativeOrAbsolute, out uriResult))
            {
                element.Cite = uriResult;
            }
        }

        AttributeCollection2.CopyExcept(attributes, element.GetAttributes(), new string[] { "cite" });

        return element;
    }

    #endregion
}
