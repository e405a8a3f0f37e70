using System;
using System.Globalization;

/// <summary>
/// Represents a <col /> tag element.
/// </summary>
sealed class ColumnElement : HtmlElementBase2, IFinalizable
{
    #region Members

    public const String TagName = "col";

    private CssLength2 _width;

    /// <summary>
    /// Defaults to 1. The setter and FromAttributes keep it within 1 to 255.
    /// </summary>
    private Byte _span = 1;

    #endregion

    #region ctor

    public ColumnElement()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the width of the column.
    /// </summary>
    public CssLength2 ColumnWidth()
    {
        return _width;
    }

    /// <summary>
    /// Sets the width of the column.
    /// </summary>
    public void ColumnWidth(CssLength2 value)
    {
        _width = value;
    }

    /// <summary>
    /// Gets the number of columns spanned.
    /// </summary>
    public Byte Span()
    {
        return _span;
    }

    /// <summary>
    /// Sets the number of columns spanned.
    /// </summary>
    public void Span(Byte value)
    {
        // Zero is rejected here, and Byte already caps span at 255.
        if (value == 0)
        {
            throw new ArgumentOutOfRangeException("value", value, "Span should be a strictly positive integer");
        }

        _span = value;
    }

    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    public override String NodeName
    {
        get { return TagName; }
    }

    /// <summary>
    /// Gets the content model of the col element.
    /// </summary>
    public override ElementCategory ContentModel
    {
        get { return ElementCategory.None; }
    }
    #endregion

    public void Complete()
    {
        // A span attribute is written when span exceeds the default or already exists, so an
        // existing attribute is overwritten with the field value.
        if (_span > 1 || attributes.Contains("span"))
        {
            attributes.SetAttribute("span", _span.ToString());
        }

        // Width follows the same rule: an existing width attribute is replaced by the field's
        // text.
        if (!_width.IsEmpty() || attributes.Contains("width"))
        {
            attributes.SetAttribute("width", _width.ToString());
        }
    }

    protected internal override CssNodeBase Clone()
    {
        var result = new ColumnElement();

        result._width = _width;
        result._span = _span;

        // span and width come from the fields, so their attribute copies are skipped; Complete
        // writes them back.
        AttributeCollection2.CopyExcept(GetAttributes(), result.GetAttributes(), new[] { "span", "width" });
        return result;
    }

    internal static ColumnElement FromAttributes(AttributeCollection2 source)
    {
        var result = new ColumnElement();
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(source))
        {
            return result;
        }

        Byte span;
        // Surrounding whitespace is allowed. Zero, negatives, values over 255 and unparsable text
        // leave span at 1. For example, " 3 " gives 3 and "300" gives 1.
        if (Byte.TryParse(source.GetValue("span"), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out span) && span > 0)
        {
            result._span = span;
        }

        CssLength2 width;
        // If the width does not parse, it keeps its default value.
        if (CssLength2.TryParse(source.GetValue("width"), out width))
        {
            result._width = width;
        }

        AttributeCollection2.CopyExcept(source, result.GetAttributes(), new[] { "span", "width" });
        return result;
    }
}
