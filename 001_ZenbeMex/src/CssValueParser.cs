/*
 * Reads style and geometry attributes of an ElementNode5 and turns them into numbers, transform
 * matrices, opacities, color values and page bounds. Length text is matched by LengthRegex, with
 * the number in group 1 and the unit in group 9, and the unit chooses a conversion, a warning or
 * the fallback. The FontResolver3 may be null, in which case warnings are skipped and relative
 * values are not resolved. Relative values go to ConvertRelative, which sends six named properties
 * to the resolver's relative height or width.
 */
using System;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;

internal static class CssValueParser
{
    /// <summary>
    /// ParseTransform matches this over the whole attribute and reads group 1 as the function name
    /// and group 2 as its argument list.
    /// </summary>
    private static readonly Regex TransformRegex = new Regex(StringTable2.Lookup(-2076663867), RegexOptions.Compiled);
    /// <summary>
    /// Shared by ParseLengthWithUnit and ParseLength, which read only groups 1 and 9.
    /// </summary>
    private static readonly Regex LengthRegex = new Regex(StringTable2.Lookup(-2076664315), RegexOptions.Compiled);

    internal static TransformMatrix ReadTransformDefault(FontResolver3 resolver, ElementNode5 element, TransformMatrix defaultValue)
    {
        return ReadTransform(resolver, element, StringTable2.Lookup(-2076847148), defaultValue);
    }

    /// <summary>
    /// Missing or invalid text gives defaultValue, but any other text is parsed, so text with no
    /// recognised function yields ParseTransform's starting matrix rather than defaultValue.
    /// </summary>
    internal static TransformMatrix ReadTransform(FontResolver3 resolver, ElementNode5 element, string name, TransformMatrix defaultValue)
    {
        string value = element.GetAttribute(name);
        if (!StringHelper.IsValid(value))
            return defaultValue;

        return ParseTransform(value, resolver);
    }

    /// <summary>
    /// An absent property gives defaultValue, and without a resolver only the absolute reading is
    /// tried. Otherwise any kind but ElementKind.cjak is read absolutely through fbdz, where a
    /// value for which MathUtil.efpt holds counts as missing; cjak values are read through fbee and
    /// passed to ConvertRelative.
    /// </summary>
    internal static double ReadDoubleProperty(FontResolver3 resolver, ElementNode5 element, string name, double defaultValue)
    {
        PropertyItem2 property = element.GetAttributes()[name];
        if (property == null)
            return defaultValue;
        if (resolver == null)
            return ReadAbsoluteDouble(element, name, defaultValue);

        double value;
        if (property.dosx().abbo().cjkm() != ElementKind.cjak)
        {
            value = element.GetAttributes().fbdz(name);
            if (!MathUtil.efpt(value))
                return value;
            return defaultValue;
        }
        double relative = element.GetAttributes().fbee(name);
        return ConvertRelative(resolver, name, defaultValue, relative);
    }

    internal static string ReadStringProperty(ElementNode5 element, string name, string defaultValue)
    {
        string value = element.GetAttribute(name);
        if (!StringHelper.IsValid(value))
            return defaultValue;
        return value;
    }

    /// <summary>
    /// The text is parsed twice. ParseLengthWithUnit only tells whether the unit is the percent
    /// one, and its fraction is scaled back by 100, so 0.5 becomes 50 for ConvertRelative. Text
    /// that fails LengthRegex takes the ParseLength path and yields 0, not defaultValue.
    /// </summary>
    internal static float ReadFloatProperty(FontResolver3 resolver, ElementNode5 element, string name, float defaultValue)
    {
        string value = element.GetAttribute(name);
        if (!StringHelper.IsValid(value))
            return defaultValue;

        bool isPercent;
        float percent = ParseLengthWithUnit(value, resolver, defaultValue, out isPercent) * 100;
        if (!isPercent || resolver == null)
            return ParseLength(value, resolver, element);

        return (float)ConvertRelative(resolver, name, defaultValue, percent);
    }

    /// <summary>
    /// There is no percent handling here, and text that is present but unparsable gives 0 from
    /// ParseLength rather than defaultValue.
    /// </summary>
    internal static float ReadFloatDefault(FontResolver3 resolver, ElementNode5 element, string name, float defaultValue)
    {
        string value = element.GetAttribute(name);
        if (!StringHelper.IsValid(value))
            return defaultValue;

        return ParseLength(value, resolver, element);
    }

    /// <summary>
    /// Returns a number only for a bare number or for the one-character unit that sets isPercent.
    /// Null text, a failed match or any other unit gives defaultValue with isPercent false, and a
    /// NaN parse counts as 0.
    /// </summary>
    internal static float ParseLengthWithUnit(string text, FontResolver3 resolver, float defaultValue, out bool isPercent)
    {
        isPercent = false;

        if (text == null)
            return defaultValue;

        Match match = LengthRegex.Match(text);
        if (!match.Success)
            return defaultValue;

        string unit;
        double number = NumberFormatter3.ParseDouble(match.Groups[1].Value);
        unit = match.Groups[9].Value;
        if (double.IsNaN(number))
            number = 0;

        if (unit != null)
        {
            switch (unit.Length)
            {
                // These two-character units only raise an unexpected-content warning; the break
                // then reaches the defaultValue return, and the parsed number is discarded.
                case 2:
                    if (unit == StringTable2.Lookup(-2076903662) ||
                        unit == StringTable2.Lookup(-2076903653) ||
                        unit == StringTable2.Lookup(-2076956484) ||
                        unit == StringTable2.Lookup(-2076939424) ||
                        unit == StringTable2.Lookup(-2076874063) ||
                        unit == StringTable2.Lookup(-2077014843) ||
                        unit == StringTable2.Lookup(-2076406570))
                    {
                        if (resolver != null) resolver.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable2.Lookup(-2076664210));
                    }
                    break;
                case 1:
                    if (unit == StringTable2.Lookup(-2076896335))
                    {
                        isPercent = true;
                        // Turns the percentage into a fraction, so 25 becomes 0.25.
                        number = number / 100;
                        return (float)number;
                    }
                    break;
                case 0:
                    isPercent = false;
                    return (float)number;
            }
        }
        return defaultValue;
    }

    /// <summary>
    /// Reads four properties through ReadDoubleProperty with 0 as the default, then derives two
    /// more from them. The last two setters read values set just above, so they must stay after the
    /// first four. For example, a left indent of 10 and a right indent of 4 give a space-after of
    /// 10.
    /// </summary>
    internal static void ApplyMargins(FontResolver3 resolver, ElementNode5 element)
    {
        element.SetLeftIndent(ReadDoubleProperty(resolver, element, StringTable2.Lookup(-2076904362), 0));
        element.SetRightIndent(ReadDoubleProperty(resolver, element, StringTable2.Lookup(-2076429459), 0));
        element.SetFirstLineIndent(ReadDoubleProperty(resolver, element, StringTable2.Lookup(-2076904322), 0));
        element.SetSpaceBefore(ReadDoubleProperty(resolver, element, StringTable2.Lookup(-2076429442), 0));
        element.SetSpaceAfter(Math.Max(element.GetRightIndent(), element.GetLeftIndent()));
        element.SetLineSpacing(Math.Max(element.GetSpaceBefore(), element.GetFirstLineIndent()));
    }

    internal static void ApplyBounds(ElementNode5 element)
    {
        // If the attribute is missing, or ListParser.clhs yields fewer than four numbers, the
        // element's format is left unchanged; numbers past the fourth are ignored.
        string text = element.GetAttributeOrDefault(StringTable2.Lookup(-2076717210), null);
        if (text == null)
            return;

        float[] values = ListParser.clhs(text, true);
        if (values == null || values.Length < 4)
            return;

        element.SetFormat(new PageSize(values[0], values[1], values[2], values[3]));
    }

    /// <summary>
    /// Combines a general property with the named one. Each is passed through MathUtil.efpg with
    /// bounds 0 and 1 and counts as absent when MathUtil.efpt holds. With both present the smaller
    /// wins, so 0.8 and 0.5 give 0.5; with one present that one is used; with neither the result is
    /// NaN.
    /// </summary>
    internal static float ReadOpacity(ElementNode5 element, string name)
    {
        double general = element.GetAttributes().fbed(StringTable2.Lookup(-2076431958));
        bool hasGeneral = !MathUtil.efpt(general);
        if (hasGeneral)
            general = MathUtil.efpg(general, 0, 1);

        double specific = element.GetAttributes().fbed(name);
        bool hasSpecific = !MathUtil.efpt(specific);
        if (hasSpecific)
            specific = MathUtil.efpg(specific, 0, 1);

        if (hasGeneral & hasSpecific)
            return Math.Min((float)specific, (float)general);
        if (hasSpecific)
            return (float)specific;
        if (hasGeneral)
            return (float)general;
        return Single.NaN;
    }

    /// <summary>
    /// Returns null when the property is absent. A value not flagged ValueKind3.cjjm is returned
    /// directly. A flagged value is replaced by a fallback property's value, or by ColorValue2.dhwv
    /// when that property is also absent.
    /// </summary>
    internal static ColorValue2 ResolveStyleValue(ElementNode5 element, string name)
    {
        PropertyItem2 property = element.GetAttributes()[name];
        if (property == null)
            return null;

        if (!property.dosx().abbg(ValueKind3.cjjm))
            return property.dosx().abbk();

        PropertyItem2 fallback = element.GetAttributes()[StringTable2.Lookup(-2076904382)];
        if (fallback == null)
            return ColorValue2.dhwv;

        return fallback.dosx().abbk();
    }

    /// <summary>
    /// Returns true when the direction attribute matches either of two values, ignoring case.
    /// Otherwise only the direct owner element's attribute decides, and an element with no owner
    /// gives false.
    /// </summary>
    internal static bool IsBidiLayout(ElementNode5 element)
    {
        string direction = element.GetAttributes().fbeb(StringTable2.Lookup(-2076936272));
        if (string.Equals(direction, StringTable2.Lookup(-2076936282), StringComparison.OrdinalIgnoreCase) ||
            string.Equals(direction, StringTable2.Lookup(-2076433498), StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        else
        {
            ElementNode5 owner = element.GetOwnerElement();
            if (owner == null)
                return false;
            // The string.Empty default means Equals is never called on null when the owner lacks
            // the attribute.
            return owner.GetAttributeOrDefault(StringTable2.Lookup(-2076887777), string.Empty).Equals(StringTable2.Lookup(-2076722185), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Callers reach this only with a non-null resolver. A value for which MathUtil.efpt holds
    /// gives defaultValue. Three names map to GetRelativeHeight and three to GetRelativeWidth; any
    /// other name gives defaultValue.
    /// </summary>
    private static double ConvertRelative(FontResolver3 resolver, string name, double defaultValue, double relative)
    {
        if (MathUtil.efpt(relative))
            return defaultValue;

        if (name == StringTable2.Lookup(-2076904362) || name == StringTable2.Lookup(-2076429459) || name == StringTable2.Lookup(-2076896511))
            return resolver.GetRelativeHeight(relative);
        else if (name == StringTable2.Lookup(-2076904322) || name == StringTable2.Lookup(-2076429442) || name == StringTable2.Lookup(-2076887426))
            return resolver.GetRelativeWidth(relative);

        return defaultValue;
    }

    private static double ReadAbsoluteDouble(ElementNode5 element, string name, double defaultValue)
    {
        double value = element.GetAttributes().fbdz(name);
        if (MathUtil.efpt(value))
            return defaultValue;

        return value;
    }

    /// <summary>
    /// Starts from a new TransformMatrix and combines each function's matrix, in the order the
    /// functions appear, with MatrixOrder.Prepend. Unreadable argument lists and wrong argument
    /// counts are skipped silently; only unknown function names raise a warning.
    /// </summary>
    private static TransformMatrix ParseTransform(string text, FontResolver3 resolver)
    {
        TransformMatrix matrix = new TransformMatrix();

        foreach (Match match in TransformRegex.Matches(text))
        {
            string function = match.Groups[1].Value;
            float[] args = ListParser.clhs(match.Groups[2].Value, false);
            if (args == null)
                continue;

            if (function == StringTable2.Lookup(-2076720600))
            {
                if (args.Length != 6)
                    continue;

                // Only the last two of the six arguments go through UnitConverter.dprd; the first
                // four are used unchanged.
                matrix.elfp(new TransformMatrix(args[0], args[1], args[2], args[3], (float)UnitConverter.dprd(args[4]), (float)UnitConverter.dprd(args[5])), MatrixOrder.Prepend);
            }
            else if (function == StringTable2.Lookup(-2076720549))
            {
                if (args.Length < 1)
                    continue;

                // A missing second offset is 0, so args [10] give offsets PixelToPoint(10) and
                // PixelToPoint(0).
                float offsetX = (float)ZenbeMex.ConvertUtil.PixelToPoint(args[0]);
                float offsetY = (float)ZenbeMex.ConvertUtil.PixelToPoint((args.Length > 1 ? args[1] : 0));

                matrix.elfp(offsetX, offsetY, MatrixOrder.Prepend);
            }
            else if (function == StringTable2.Lookup(-2076587233))
            {
                if (args.Length < 1)
                    continue;

                // A single argument is used for both axes, so [2] gives (2, 2).
                matrix.elfq((float)args[0], (float)(args.Length > 1 ? args[1] : args[0]), MatrixOrder.Prepend);
            }
            else if (function == StringTable2.Lookup(-2076720565))
            {
                // One argument is applied on its own. Three arguments apply the same operation
                // about a center: move to the center, apply, then move back, all prepended. Two
                // arguments, or more than three, are skipped.
                if (args.Length == 1)
                {
                    matrix.elfq((float)args[0], MatrixOrder.Prepend);
                    continue;
                }

                if (args.Length != 3)
                    continue;

                float centerX = (float)ZenbeMex.ConvertUtil.PixelToPoint(args[1]);
                float centerY = (float)ZenbeMex.ConvertUtil.PixelToPoint(args[2]);

                matrix.elfp(centerX, centerY, MatrixOrder.Prepend);
                matrix.elfq((float)args[0], MatrixOrder.Prepend);
                matrix.elfp(-centerX, -centerY, MatrixOrder.Prepend);
            }
            else if (function == StringTable2.Lookup(-2076587253))
            {
                if (args.Length != 1)
                    continue;

                // The single argument goes through MathUtil.efph, and its tangent fills the third
                // matrix entry; the next branch fills the second entry instead.
                matrix.elfp(new TransformMatrix(1, 0, (float)Math.Tan(MathUtil.efph(args[0])), 1, 0, 0), MatrixOrder.Prepend);
            }
            else if (function == StringTable2.Lookup(-2076587257))
            {
                if (args.Length != 1)
                    continue;

                matrix.elfp(new TransformMatrix(1, (float)Math.Tan(MathUtil.efph(args[0])), 0, 1, 0, 0), MatrixOrder.Prepend);
            }
            else
            {
                if (resolver != null)
                    resolver.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, string.Format(StringTable2.Lookup(-2076664146), function));
            }
        }

        return matrix;
    }

    /// <summary>
    /// Null text or a failed match gives 0, and NaN becomes 0. One unit multiplies by 10 before
    /// UnitConverter.dpqv, and one multiplies by 12, so 3 becomes 36. One multiplies by the
    /// fontSize attribute, but only when a resolver exists. Two keep the number and only warn, and
    /// one keeps it silently.
    /// </summary>
    private static float ParseLength(string text, FontResolver3 resolver, ElementNode5 element)
    {
        if (text == null)
            return 0;

        Match match = LengthRegex.Match(text);
        if (!match.Success)
            return 0;

        double value;
        string unit;
        value = NumberFormatter3.ParseDouble(match.Groups[1].Value);
        unit = match.Groups[9].Value;
        if (double.IsNaN(value))
            value = 0;

        if (unit == StringTable2.Lookup(-2076903662))
        {
            value = UnitConverter.dprh(value);
        }
        else if (unit == StringTable2.Lookup(-2076903653))
        {
            value = UnitConverter.dpqv(value * 10);
        }
        else if (unit == StringTable2.Lookup(-2076956484))
        {
            value = UnitConverter.dpqv(value);
        }
        else if (unit == StringTable2.Lookup(-2077014843))
        {
            value = value * 12;
        }
        else if (unit == StringTable2.Lookup(-2076406570))
        {
            if (resolver != null)
            {
                double fontSize = element.GetAttributes().fbdz(StringTable2.Lookup(-2076936242));
                value = value * fontSize;
            }
        }
        else if (unit == StringTable2.Lookup(-2076430145))
        {
            if (resolver != null)
                resolver.RaiseWarning(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076664087));
        }
        else if (unit == StringTable2.Lookup(-2076896335))
        {
            if (resolver != null)
                resolver.RaiseWarning(ZenbeMex.WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076667607));
        }
        else if (unit != StringTable2.Lookup(-2076874063))
        {
            // Every unit not matched above, including the empty unit, goes through
            // UnitConverter.dprd.
            value = UnitConverter.dprd(value);
        }

        return (float)value;
    }

    /// <summary>
    /// Measures a new ShapeGroup filled from the given group through ahsr, rather than the given
    /// group itself.
    /// </summary>
    internal static System.Drawing.RectangleF MeasureBounds(ShapeGroup group)
    {
        BoundsCalculator calculator = new BoundsCalculator();
        ShapeGroup copy = new ShapeGroup(null);
        copy.ahsr(group);
        return calculator.dtwu((Drawable)copy);
    }
}
