/*
 * Builds style text for drawing output. Colors become rgb or rgba strings, affine matrices become
 * matrix, translate and rotate functions, rectangles a rect function, and line caps, joins and
 * font flags become keywords. Font descriptors come either from FontStyle flags or, when a run has
 * a source font, from its variation tags and values. FormatFunction prints the matrix, translate,
 * rotate and rect strings.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

internal static class StyleFormatter
{
    internal static string FormatColor(ColorValue color)
    {
        // Values from azgz, azha and azhb are printed with default formatting and a comma plus
        // space between them, unlike FormatFunction, which uses no space.
        return string.Format("rgb({0}, {1}, {2})", color.azgz(), color.azha(), color.azhb());
    }

    internal static string FormatColorWithAlpha(ColorValue color)
    {
        // Only exactly 255 from azgy takes the rgb form; any other value adds a fourth value
        // azgy()/255, about 0.502 for 128, printed by FormatDoubleTwoPlaces.
        if (color.azgy() != 255)
        {
            return string.Format("rgba({0}, {1}, {2}, {3})", color.azgz(), color.azha(), color.azhb(), FormatHelper.FormatDoubleTwoPlaces(color.azgy() / 255F));
        }
        return FormatColor(color);
    }

    internal static string FormatTransform(AffineMatrix matrix, int digits, bool useRadians)
    {
        // A singular matrix prints the identity values 1, 0, 0, 1, 0, 0 as a matrix function.
        if (matrix.IsSingular())
            return FormatFunction("matrix", digits, string.Empty, new float[] { 1, 0, 0, 1, 0, 0 });

        float[] components = matrix.ToArray();
        float scaleX = components[0];
        float scaleY = components[1];
        float skewX = components[2];
        // Components 0 and 1 must be within 0.0001 of 1 and component 2 must pass MathUtil.adyg;
        // otherwise all six values are printed, taken from the matrix getters rather than the
        // array.
        if (!MathUtil.adyf(scaleX, 1, 0.0001f) || !MathUtil.adyf(scaleY, 1, 0.0001f) || !MathUtil.adyg(skewX))
            return FormatFunction("matrix", digits, string.Empty, new float[]
            {
                matrix.GetM11(),
                matrix.GetM12(),
                matrix.GetM21(),
                matrix.GetM22(),
                matrix.GetOffsetX(),
                matrix.GetOffsetY()
            });

        float radians = components[3];
        float distX = components[4];
        float distY = components[5];

        var builder = new StringBuilder();
        // Translate is added only if component 4 or 5 fails adyg, and rotate only if component 3
        // fails it, separated by a space; if all three pass, the result is empty.
        if (!MathUtil.adyg(distX) || !MathUtil.adyg(distY))
            builder.Append(FormatFunction("translate", digits, string.Empty, new float[] { distX, distY }));

        if (!MathUtil.adyg(radians))
        {
            if (builder.Length > 0)
                builder.Append(' ');
            string angleUnit = useRadians ? "rad" : string.Empty;
            builder.Append(FormatFunction("rotate", digits, angleUnit, new float[] { radians }));
        }
        return builder.ToString();
    }

    internal static string FormatRectangle(RectangleF rectangle, int digits)
    {
        // Values go in Top, Right, Bottom, Left order, each followed by px.
        return FormatFunction("rect", digits, "px", new float[] { rectangle.Top, rectangle.Right, rectangle.Bottom, rectangle.Left });
    }

    internal static string FormatLineCap(LineCap lineCap)
    {
        switch (lineCap)
        {
        case LineCap.Flat:
        case LineCap.Triangle:
        case LineCap.NoAnchor:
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
        // Cap values not listed fall back to butt.
        return "butt";
    }

    internal static string FormatLineJoin(LineJoin lineJoin)
    {
        switch (lineJoin)
        {
        case LineJoin.Bevel:
            return "bevel";
        case LineJoin.Round:
            return "round";
        // MiterClipped and any unlisted join map to miter.
        case LineJoin.Miter:
        case LineJoin.MiterClipped:
        default:
            return "miter";
        }
    }

    internal static string FormatFontWeight(FontStyle style)
    {
        return IsBold(style) ? "bold" : "normal";
    }

    internal static string FormatFontItalic(FontStyle style)
    {
        return IsItalic(style) ? "italic" : "normal";
    }

    internal static FontDescriptor CreateFontDescriptor(string name, FontStyle style)
    {
        return new FontDescriptor(name, FormatFontItalic(style), FormatFontWeight(style));
    }

    internal static FontDescriptor CreateTextStyle(TextRunProperties properties, bool useSourceName)
    {
        // There are three outcomes. With no source, the title and FontStyle flags are used. With a
        // source and useSourceName, AppendIfPresent adds source.azvc() to the title, with normal
        // style and weight. Otherwise CreateFontInfo builds it from the variation data.
        if (properties.GetSource() == null)
            return CreateFontDescriptor(properties.GetTitle(), properties.GetStyle());

        return !useSourceName ? CreateFontInfo(properties) : new FontDescriptor(FormatHelpers.AppendIfPresent(properties.GetTitle(), properties.GetSource().azvc()), "normal", "normal");
    }

    internal static FontDescriptor CreateFontInfo(TextRunProperties properties)
    {
        FontInfo2 fontVariationSettings = properties.GetSource();
        string weight = "normal";
        string style = "normal";
        string fontFeatureSettings = string.Empty;
        string fontVariationSettings2 = string.Empty;
        bool hasFontVariationSettings = false;
        bool hasStyle = false;
        // Tags from azvh().agzq() and values from azve() are paired by index, so the value list
        // must be at least as long as the tag list.
        for (int i = 0; i < fontVariationSettings.azvh().agzq().Count; i++)
        {
            string fontTag = fontVariationSettings.azvh().agzq()[i].eyua();
            // Two string-table tags set the feature-settings text and the weight, the weight
            // rounded to 0 places.
            if (fontTag == StringTable.cgza(1247147645))
            {
                fontFeatureSettings = string.Format(StringTable.cgza(1247208789), FormatHelper.FormatDoubleTwoPlaces(fontVariationSettings.azve()[i].asix()));
                continue;
            }

            if (fontTag == StringTable.cgza(1247147648))
            {
                weight = FormatHelper.FormatDoubleRounded(fontVariationSettings.azve()[i].asix(), 0);
                continue;
            }

            // The first ital or slnt tag sets style. A second style tag, an ital value strictly
            // between 0 and 1, or any unmatched tag sets hasFontVariationSettings; e.g. ital 0.5
            // gives italic plus the full variation text.
            if (fontTag == "'ital'")
            {
                if (hasStyle)
                {
                    hasFontVariationSettings = true;
                    continue;
                }

                style = fontVariationSettings.azve()[i].asix() > 0 ? "italic" : "normal";

                if (fontVariationSettings.azve()[i].asix() > 0 && fontVariationSettings.azve()[i].asix() < 1)
                    hasFontVariationSettings = true;

                hasStyle = true;
                continue;
            }

            if (fontTag == "'slnt'")
            {
                if (hasStyle)
                {
                    hasFontVariationSettings = true;
                    continue;
                }
                // slnt gives an oblique style with the value rounded to whole degrees, e.g.
                // oblique -12deg for -12.
                style = string.Format("oblique {0}deg", FormatHelper.FormatDoubleRounded(fontVariationSettings.azve()[i].asix(), 0));
                hasStyle = true;
                continue;
            }

            hasFontVariationSettings = true;
        }

        // When set, every tag, recognized ones included, is listed as tag then value, with spaces
        // between pairs.
        if (hasFontVariationSettings)
        {
            var builder = new StringBuilder();
            for (int j = 0; j < fontVariationSettings.azvh().agzq().Count; j++)
            {
                builder.AppendFormat("{0} {1}", fontVariationSettings.azvh().agzq()[j].eyua(),
                    FormatHelper.FormatDoubleTwoPlaces(fontVariationSettings.azve()[j].asix()));
                if (j != fontVariationSettings.azvh().agzq().Count - 1)
                    builder.Append(' ');
            }
            fontVariationSettings2 = builder.ToString();
        }
        return new FontDescriptor(properties.GetTitle(), style, weight, fontFeatureSettings, fontVariationSettings2);
    }

    private static string FormatFunction(string name, int digits, string unit, float[] values)
    {
        // Values are separated by commas without spaces, each printed by FormatFloatPatterned with
        // digits and followed by unit.
        var builder = new StringBuilder();
        builder.Append(name);
        builder.Append('(');
        for (int i = 0; i < values.Length; i++)
        {
            if (i > 0)
                builder.Append(',');
            builder.Append(FormatHelper.FormatFloatPatterned(values[i], digits));
            builder.Append(unit);
        }
        builder.Append(')');
        return builder.ToString();
    }

    /// <summary>
    /// Any style with the flag set counts, so Bold|Underline is bold and Italic|Strikeout is
    /// italic.
    /// </summary>
    private static bool IsBold(FontStyle style)
    {
        return (style & FontStyle.Bold) != 0;
    }

    private static bool IsItalic(FontStyle style)
    {
        // Same mask test as IsBold, using the italic flag.
        return (style & FontStyle.Italic) != 0;
    }
}
