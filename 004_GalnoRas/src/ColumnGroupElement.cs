using System;
using System.Globalization;

/// <summary>
/// The colgroup element defines one or more columns within a cell group within a table.
/// </summary>
/// <seealso href="https://html.spec.whatwg.org/#column-groups"/>
internal sealed class ColumnGroupElement : ParentElement, IFinalizable
{
    /// <summary>
    /// HTML tag name.
    /// </summary>
    public const string TagName = "colgroup";

    /// <summary>
    /// The default is 1. Being a byte, span is capped at 255, and the setter rejects 0.
    /// </summary>
    private byte span = 1;

    /// <summary>
    /// Creates a new instance of the column group.
    /// </summary>
    public ColumnGroupElement()
    { }

    /// <summary>
    /// Gets the span value. Defines the number of columns spanned by the column group.
    /// </summary>
    /// <returns>Span value.</returns>
    public byte Span()
    {
        return span;
    }

    /// <summary>
    /// Sets the span value. Defines the number of columns spanned by the column group.
    /// </summary>
    /// <param name="value">Span value.</param>
    /// <exception cref="ArgumentOutOfRangeException">Thrown if the span value is zero.</exception>
    public void Span(byte value)
    {
        if (value == 0)
            throw new ArgumentOutOfRangeException(nameof(value), value, "Span should be a strictly positive integer");

        span = value;
    }

    /// <inheritdoc />
    public override string LocalName => TagName;

    /// <inheritdoc />
    public override ElementCategory GetNodeType() => ElementCategory.None;

    /// <inheritdoc />
    protected internal override ElementCategory ContentCategory => ElementCategory.None;

    /// <inheritdoc />
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
            throw new ArgumentNullException(nameof(childElement));

        // A colgroup whose span is not 1 must stay empty, so any child is refused before its type
        // is checked.
        if (Span() != 1)
            return new ErrorMessage(string.Format("'span' attribute is persent and has a non-default value '{0}', so no children are permitted, including specified '{1}' element", Span(), childElement.LocalName));

        // The type must match exactly, so types derived from ColumnElement are refused as well.
        if (childElement.GetType() != typeof(ColumnElement))
            return new ErrorMessage(string.Format("Only COL element can be a child of this COLGROUP element, but not the '{0}' element with content category '{1}'", childElement.LocalName, childElement.GetNodeType()));

        return ErrorMessage.Empty;
    }

    /// <inheritdoc />
    public void InjectContentData()
    {
        // Span is written when it is not the default or was already present, so an explicit
        // span="1" is kept. A default span is never added.
        if (span > 1 || attributes.Contains("span"))
            attributes.SetAttribute("span", span.ToString());
    }

    /// <inheritdoc />
    protected internal override CssNodeBase CloneNode()
    {
        var clone = new ColumnGroupElement();

        // Only span is carried over by this method.
        clone.span = span;

        return clone;
    }

    /// <summary>
    /// Creates the column group element from the attributes of the DOM element colgroup.
    /// </summary>
    /// <param name="attributes">The attributes of the column group element.</param>
    /// <returns>An instance of the <see cref="ColumnGroupElement"/>.</returns>
    internal static ColumnGroupElement FromAttributes(AttributeCollection2 attributes)
    {
        // A missing, empty, non-numeric, zero or over-255 span keeps the default 1. Surrounding
        // whitespace is allowed, so " 3 " gives 3, while "300" overflows a byte and is ignored.
        ColumnGroupElement element = new ColumnGroupElement();

        // Default value is 1
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(attributes))
            return element;

        // The value must be a valid integer greater than zero.
        if (byte.TryParse(attributes.GetValue("span"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out byte span) && span > 0)
            element.span = span;

        return element;
    }
}
