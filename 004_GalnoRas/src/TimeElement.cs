/// <summary>
/// Represents 'TIME' element.
/// </summary>
internal sealed class TimeElement : ParentElement, IFinalizable
{
    /// <summary>
    /// Name of the tag for this element.
    /// </summary>
    public const string TagName = "time";

    /// <summary>
    /// Null means there is no 'datetime'. Whitespace-only text is stored as null, never as itself.
    /// </summary>
    private string datetime;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeElement"/> class.
    /// </summary>
    /// <param name="datetime">Value for 'datetime' attribute.</param>
    public TimeElement(string datetime)
    {
        // This uses the same normalisation as SetDateTime. Keep the two in step so HasDateTime
        // gives the same answer whichever path set the value.
        if (TextDirectionHelper.IsWhiteSpaceOnly(datetime))
        {
            this.datetime = null;
            return;
        }

        this.datetime = datetime;
    }

    /// <summary>
    /// Gets a date and time text for datetime.
    /// </summary>
    /// <returns>Returns a date and time text for datetime.</returns>
    public string GetDateTime()
    {
        return this.datetime;
    }

    /// <summary>
    /// Sets a date and time text for datetime.
    /// </summary>
    /// <param name="datetime">A date and time text.</param>
    public void SetDateTime(string datetime)
    {
        if (TextDirectionHelper.IsWhiteSpaceOnly(datetime))
        {
            this.datetime = null;
            return;
        }

        this.datetime = datetime;
    }

    /// <summary>
    /// Indicates whether a value for the 'datetime' attribute is set.
    /// </summary>
    /// <returns>Returns boolean value.</returns>
    public bool HasDateTime()
    {
        return this.datetime != null;
    }

    /// <inheritdoc/>
    public override string GetTagName()
    {
        return TagName;
    }

    /// <inheritdoc/>
    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow | ElementCategory.Phrasing;
    }

    /// <inheritdoc/>
    protected internal override ElementCategory ContentCategory()
    {
        return ElementCategory.Phrasing;
    }

    /// <inheritdoc/>
    public override ErrorMessage ValidateChild<T>(T element)
    {
        // Without a datetime value the element accepts no child of any kind. SetDateTime must
        // therefore come before children are added, and only then do the base rules apply.
        if (!this.HasDateTime())
        {
            return new ErrorMessage(string.Format("Cannot add a '{0}' element with content category '{1}' as a child, because this TIME element has no value for the 'datetime' attribute", element.GetTagName().ToUpperInvariant(), element.GetNodeType()));
        }
        else
        {
            return base.ValidateChild(element);
        }
    }

    /// <summary>
    /// Writes the 'datetime' value to the attributes.
    /// </summary>
    public void WriteAttributesToDocument()
    {
        // Removing the attribute on null stops a stale value from outliving one cleared through
        // SetDateTime. Until this runs, the attribute collection may differ from the field.
        if (this.datetime == null)
        {
            this.attributes.Remove("datetime");
        }
        else
        {
            this.attributes.SetAttribute("datetime", this.datetime);
        }
    }

    /// <inheritdoc/>
    protected internal override CssNodeBase CloneNode()
    {
        var clone = new TimeElement(this.datetime);
        // 'datetime' is excluded because the clone already carries the value in its field. Copying
        // the attribute could bring over text that no longer matches that field.
        AttributeCollection2.CopyExcept(this.GetAttributes(), clone.GetAttributes(), new string[] { "datetime" });
        return clone;
    }

    /// <summary>
    /// Creates an element from the specified attributes.
    /// </summary>
    /// <param name="source">The attributes.</param>
    /// <returns>A new element.</returns>
    internal static TimeElement FromAttributes(AttributeCollection2 source)
    {
        // A null or empty source yields an element with no datetime.
        var element = new TimeElement(null);
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
        {
            return element;
        }

        string value = source.GetValue("datetime");
        // Routed through SetDateTime so that a whitespace-only attribute becomes null.
        element.SetDateTime(value);
        // The field now holds 'datetime', and WriteAttributesToDocument writes it back later.
        AttributeCollection2.CopyExcept(source, element.GetAttributes(), new string[] { "datetime" });
        return element;
    }
}
