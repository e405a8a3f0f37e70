/*
 * Builds CSS text in one StringBuilder: block methods open and close braces and move an indent
 * level, and property methods append name:value; pairs. Every append starts with NewLine, which in
 * formatted mode begins a new tab-indented line and otherwise puts one space between pieces. Each
 * BeginMedia or BeginBlock call needs a matching CloseBlock or CloseRule; the two close methods
 * behave the same. ToString returns everything written so far.
 */
using System.Drawing;
using System.Text;

/// <summary>
/// Writes CSS rules into a string.
/// </summary>
internal sealed class CssWriter2
{
    private readonly StringBuilder _styleBuilder;
    private readonly bool _formatted;
    /// <summary>
    /// Nesting depth, one tab per level in formatted output, kept at zero or above by SetIndent.
    /// </summary>
    private int _indent;

    internal CssWriter2(bool formatted)
    {
        _styleBuilder = new StringBuilder();
        _formatted = formatted;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return _styleBuilder.ToString();
    }

    internal void BeginMedia(string a, string b)
    {
        NewLine();
        // An empty b adds nothing, so BeginMedia("print", "") writes "@media print {".
        _styleBuilder.AppendFormat("@media {0}{1}", a, b != string.Empty ? " " + b : "");
        _styleBuilder.Append(" {");
        IncreaseIndent();
    }

    internal void CloseBlock()
    {
        DecreaseIndent();
        NewLine();
        _styleBuilder.Append('}');
    }

    internal void BeginBlock(string selector)
    {
        NewLine();
        _styleBuilder.Append(selector);
        _styleBuilder.Append(" {");
        IncreaseIndent();
    }

    internal void CloseRule()
    {
        DecreaseIndent();
        NewLine();
        _styleBuilder.Append('}');
    }

    internal void WritePosition(PointF position)
    {
        WriteFloatProperty("left", position.X, "pt");
        WriteFloatProperty("top", position.Y, "pt");
    }

    internal void WriteSize(SizeF size)
    {
        WriteFloatProperty("width", size.Width, "pt");
        WriteFloatProperty("height", size.Height, "pt");
    }

    internal void WritePixelSize(SizeF size)
    {
        // Sizes are held in points; here each side is converted to whole pixels through
        // UnitConverter5 before writing.
        WriteIntProperty("width", UnitConverter5.PointsToPixelsInt((double)size.Width), "px");
        WriteIntProperty("height", UnitConverter5.PointsToPixelsInt((double)size.Height), "px");
    }

    internal void WriteTransform(TransformMatrix matrix)
    {
        // Translation is written as left and top in points, each only when FloatComparer does not
        // treat it as zero.
        double left = matrix.GetOffsetX();
        if (!FloatComparer.IsZero(left))
            WriteFloatProperty("left", (float)left, "pt");

        double top = matrix.GetOffsetY();
        if (!FloatComparer.IsZero(top))
            WriteFloatProperty("top", (float)top, "pt");

        // The offsets are zeroed in this copy so the transform property carries only the linear
        // part, since the offsets were already written as left and top; an identity remainder
        // writes no transform at all.
        TransformMatrix transform = new TransformMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), 0f, 0f);
        if (!transform.IsIdentity())
        {
            string value = CssValueFormatter.FormatTransform(transform, 2, true);
            // The same value is repeated under four vendor prefixes and then the standard name.
            WriteProperty("-webkit-transform", value);
            WriteProperty("-moz-transform", value);
            WriteProperty("-ms-transform", value);
            WriteProperty("-o-transform", value);
            WriteProperty("transform", value);
        }
    }

    internal void WriteClip(RectangleF clip)
    {
        WriteProperty("clip", CssValueFormatter.FormatRect(clip, 2));
    }

    /// <summary>
    /// Serializes a property.
    /// </summary>
    internal void WriteProperty(string name, string value)
    {
        NewLine();
        _styleBuilder.Append(name);
        _styleBuilder.Append(':');
        _styleBuilder.Append(value);
        _styleBuilder.Append(';');
    }

    /// <summary>
    /// Sets a property. Property value is set to the formatted value followed by the unit.
    /// </summary>
    internal void WriteFloatProperty(string name, float value, string unit)
    {
        WriteProperty(name, FormatValue((double)value, unit));
    }

    /// <summary>
    /// Sets a property. Property value is set to the formatted value followed by the unit.
    /// </summary>
    internal void WriteIntProperty(string name, int value, string unit)
    {
        WriteProperty(name, FormatValue(value, unit));
    }

    /// <summary>
    /// Sets a property if the value differs from the default one.
    /// </summary>
    internal void WriteIfChanged(string name, string a, string b)
    {
        if (a != b)
            WriteProperty(name, a);
    }

    /// <summary>
    /// Sets a property if the value differs from the default one.
    /// </summary>
    internal void WriteFloatIfChanged(string name, float value, float defaultValue, string unit)
    {
        // Equality goes through FloatComparer rather than ==, so whatever tolerance FloatComparer
        // applies decides whether the property is written.
        if (!FloatComparer.AreEqual(value, defaultValue))
            WriteFloatProperty(name, value, unit);
    }

    internal static string FormatValue(double value, string unit)
    {
        // Number and unit are joined with no space, so 12 with pt gives 12pt when NumberFormatter
        // prints the number as 12.
        return string.Format("{0}{1}", NumberFormatter.FormatDecimal(value, 2), unit);
    }

    private void NewLine()
    {
        // Unformatted, BeginBlock(".a"), WriteProperty("color", "red") and CloseRule give ".a {
        // color:red; }". Formatted, the same calls give ".a {", a tab-indented "color:red;" line,
        // and "}" on its own line. The leading separator is skipped while the builder is empty.
        bool notEmpty = _styleBuilder.Length > 0;
        if (_formatted)
        {
            if (notEmpty)
                _styleBuilder.AppendLine();
            WriteIndent();
            return;
        }
        if (notEmpty)
            _styleBuilder.Append(' ');
    }

    private void IncreaseIndent()
    {
        SetIndent(_indent + 1);
    }

    private void DecreaseIndent()
    {
        SetIndent(_indent - 1);
    }

    private void SetIndent(int indent)
    {
        _indent = indent;
        // Clamping keeps an extra close from giving a negative count, which
        // StringBuilder.Append(char, int) would reject with an exception.
        if (_indent < 0)
            _indent = 0;
    }

    private void WriteIndent()
    {
        _styleBuilder.Append('\t', _indent);
    }

    private static string FormatValue(int value, string unit)
    {
        return string.Format("{0}{1}", NumberFormatter.FormatInteger(value), unit);
    }
}
