using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

/// <summary>
/// Provide a set of static methods for converting values to the CSS format.
/// </summary>
internal static class CssValueFormatter
{
    /// <summary>
    /// Converts the specified <paramref name="color"/> to its equivalent string representation in HTML format.
    /// </summary>
    /// <param name="color">
    /// The color to convert.
    /// </param>
    /// <returns>
    /// The HTML string representation of the specified value of <see cref="ArgbColor3"/>.
    /// </returns>
    internal static string FormatHexColor(ArgbColor3 color)
    {
        // Alpha is dropped, and each channel becomes two lowercase hex digits, e.g. 255,128,0
        // gives "#ff8000".
        return string.Format(
            "#{0:x2}{1:x2}{2:x2}",
            color.Red2(),
            color.Green2(),
            color.Blue2());
    }

    /// <summary>
    /// Converts the specified <paramref name="color"/> to its equivalent string representation in CSS format.
    /// </summary>
    /// <param name="color">
    /// The color to convert.
    /// </param>
    /// <returns>
    /// The CSS string representation of the specified value of <see cref="ArgbColor3"/>.
    /// </returns>
    internal static string FormatRgbaColor(ArgbColor3 color)
    {
        // Fully opaque colours use the shorter hex form. Otherwise alpha becomes a 0 to 1 fraction
        // in invariant format, e.g. 128 gives about 0.502.
        if (color.Alpha() != 0xff)
        {
            return string.Format(
                "rgba({0},{1},{2},{3})",
                color.Red2(),
                color.Green2(),
                color.Blue2(),
                NumberFormatter.FormatInvariant(color.Alpha() / (float)0xff));
        }
        else
        {
            return FormatHexColor(color);
        }
    }

    /// <summary>
    /// Converts the specified <paramref name="matrix"/> to its equivalent string representation in CSS format.
    /// </summary>
    /// <param name="matrix">
    /// The matrix to convert.
    /// </param>
    /// <param name="digits">
    /// The number of decimal places when formatting.
    /// </param>
    /// <param name="appendAngleUnit">
    /// If set to <see langword="true"/> then the angle unit will be appended.
    /// </param>
    /// <returns>
    /// The CSS string representation of the specified value of <see cref="TransformMatrix"/>.
    /// </returns>
    internal static string FormatTransform(TransformMatrix matrix, int digits, bool appendAngleUnit)
    {
        // The identity is written explicitly as matrix(1,0,0,1,0,0) rather than as an empty
        // string.
        if (matrix.IsIdentity())
        {
            return CssValueFormatter.FormatFunction("matrix", digits, string.Empty, 1.0F, 0.0F, 0.0F, 1.0F, 0.0F, 0.0F);
        }

        var items = matrix.Decompose();
        float scaleX = items[0];
        float scaleY = items[1];
        float skewXY = items[2];

        // Scaling beyond a 0.0001 tolerance, or any skew, cannot be expressed by translate and
        // rotate, so the raw matrix is written.
        if (!FloatComparer.IsClose(scaleX, 1, 0.0001F) || !FloatComparer.IsClose(scaleY, 1, 0.0001F) || !FloatComparer.IsZero(skewXY))
        {
            return CssValueFormatter.FormatFunction(
                "matrix",
                digits,
                string.Empty,
                matrix.M11(),
                matrix.M12(),
                matrix.M21(),
                matrix.M22(),
                matrix.OffsetX(),
                matrix.OffsetY());
        }

        // A near-identity matrix with no translation or rotation left yields an empty string.
        float angle = items[3];
        float dx = items[4];
        float dy = items[5];

        var sb = new StringBuilder();

        // Translate comes before rotate, and the order is significant in CSS, e.g.
        // "translate(10,5) rotate(30deg)".
        if (!FloatComparer.IsZero(dx) || !FloatComparer.IsZero(dy))
        {
            sb.Append(CssValueFormatter.FormatFunction("translate", digits, string.Empty, dx, dy));
        }

        if (!FloatComparer.IsZero(angle))
        {
            if (sb.Length > 0)
            {
                sb.Append(' ');
            }

            var unit = appendAngleUnit ? "deg" : string.Empty;
            sb.Append(CssValueFormatter.FormatFunction("rotate", digits, unit, angle));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Converts the specified <paramref name="rect"/> to its equivalent string representation in CSS format.
    /// </summary>
    /// <param name="rect">
    /// The rectangle to convert.
    /// </param>
    /// <param name="digits">
    /// The number of decimal places when formatting.
    /// </param>
    /// <returns>
    /// The CSS string representation of the specified value of <see cref="RectangleF"/>.
    /// </returns>
    internal static string FormatRect(RectangleF rect, int digits)
    {
        // CSS rect() takes top, right, bottom, left, all in points, e.g.
        // rect(10pt,110pt,60pt,0pt).
        return CssValueFormatter.FormatFunction(
            "rect",
            digits,
            "pt",
            rect.Top,
            rect.Right,
            rect.Bottom,
            rect.Left);
    }

    /// <summary>
    /// Converts the specified <paramref name="cap"/> to its equivalent string representation in CSS format.
    /// </summary>
    /// <param name="cap">
    /// The line cap to convert.
    /// </param>
    /// <returns>
    /// The CSS string representation of the specified value of <see cref="LineCap"/>.
    /// </returns>
    internal static string LineCapToSvg(LineCap cap)
    {
        switch (cap)
        {
            // Triangle and anchor caps have no SVG equivalent and become the nearest of butt,
            // round or square; unlisted values fall back to butt.
            case LineCap.Flat:
            case LineCap.NoAnchor:
            case LineCap.Triangle:
            case LineCap.DiamondAnchor:
            case LineCap.ArrowAnchor:
                return "butt";
            case LineCap.Round:
            case LineCap.RoundAnchor:
                return "round";
            case LineCap.Square:
            case LineCap.SquareAnchor:
                return "square";
        }

        return "butt";
    }

    /// <summary>
    /// Converts the specified <paramref name="join"/> to its equivalent string representation in CSS format.
    /// </summary>
    /// <param name="join">
    /// The line join to convert.
    /// </param>
    /// <returns>
    /// The CSS string representation of the specified value of <see cref="LineJoin"/>.
    /// </returns>
    internal static string LineJoinToSvg(LineJoin join)
    {
        switch (join)
        {
            case LineJoin.Bevel:
                return "bevel";
            case LineJoin.Round:
                return "round";
            // Every join other than bevel and round, including MiterClipped, maps to miter.
            default:
                return "miter";
        }
    }

    /// <summary>
    /// Converts the specified <paramref name="style"/> to a CSS font weight.
    /// </summary>
    internal static string FontStyleToWeight(FontStyle style)
    {
        if (IsBold(style))
        {
            return "bold";
        }

        return "normal";
    }

    /// <summary>
    /// Converts the specified <paramref name="style"/> to a CSS font style.
    /// </summary>
    internal static string FontStyleToStyle(FontStyle style)
    {
        if (IsItalic(style))
        {
            return "italic";
        }

        return "normal";
    }

    /// <summary>
    /// The unit follows every value, and values are joined by commas without spaces, e.g.
    /// rotate(45deg).
    /// </summary>
    private static string FormatFunction(string name, int digits, string unit, params float[] values)
    {
        var sb = new StringBuilder();
        sb.Append(name);
        sb.Append('(');
        for (int i = 0; i < values.Length; i++)
        {
            if (i > 0)
            {
                sb.Append(',');
            }

            sb.Append(NumberFormatter.FormatRounded(values[i], digits));
            sb.Append(unit);
        }

        sb.Append(')');
        return sb.ToString();
    }

    private static bool IsBold(FontStyle style)
    {
        // Any style with the Bold flag counts, so Bold|Underline gives "bold".
        return (style & FontStyle.Bold) != 0;
    }

    private static bool IsItalic(FontStyle style)
    {
        // Same flag matching as IsBold, so Italic|Strikeout is italic.
        return (style & FontStyle.Italic) != 0;
    }
}
