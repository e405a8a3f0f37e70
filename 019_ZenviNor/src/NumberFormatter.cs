/*
 * Builds markup text into a caller-supplied StringBuilder through chained calls, each returning
 * the formatter. Numbers go through FormatNumber, whose precision follows the quality setting and
 * which yields null for NaN or infinite values; the writers skip any item for which one of its
 * numbers came back null. BeginGroup and BeginLayer push element names on a stack, and EndElement
 * pops the latest to write its end tag, so opens and closes must nest and pair up.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Security;
using ZenviNor.ImageOptions;

internal sealed class NumberFormatter
{
    StringBuilder builder;
    RasterizationQualityValue quality;
    Stack<string> openElements;

    public NumberFormatter(StringBuilder builder, RasterizationQualityValue quality)
    {
        this.builder = builder;
        this.quality = quality;
        openElements = new Stack<string>();
    }

    /// <summary>
    /// Shared by every instance; WriteFormat, WriteNumber and FormatNumber all format with it, so
    /// number text does not depend on the current thread's culture.
    /// </summary>
    static private CultureInfo culture = new CultureInfo(ResourceStrings2.GetString(-923326589));

    private Boolean EndsWithWhiteSpace()
    {
        if (builder.Length == 0) return false;
        return Char.IsWhiteSpace(builder[builder.Length - 1]);
    }

    public String GetText()
    {
        return builder.ToString();
    }

    public NumberFormatter Write(String text)
    {
        builder.Append(text);
        return this;
    }

    public NumberFormatter WriteFormat(string format, object[] args)
    {
        builder.AppendFormat(culture, format, args);
        return this;
    }

    public NumberFormatter WriteNumber(float value)
    {
        builder.Append(value.ToString(culture));
        return this;
    }

    public NumberFormatter WriteEscaped(String text)
    {
        var escaped = XmlEscape(text);
        Write(escaped);
        return this;
    }

    public NumberFormatter WriteNewLine()
    {
        return Write(ResourceStrings2.GetString(-923330412));
    }

    public NumberFormatter WriteSpaces(int count)
    {
        for (int index = 0; index < count; ++index)
            Write(ResourceStrings2.GetString(-923330448));
        return this;
    }

    public NumberFormatter CloseStartTag()
    {
        return Write(ResourceStrings2.GetString(-923334665));
    }

    /// <summary>
    /// With onlyIfNeeded true, the CloseStartTag string is written only when the builder's last
    /// character is not whitespace; an empty builder counts as not ending in whitespace, so it
    /// still gets the string.
    /// </summary>
    public NumberFormatter EndStartTag(Boolean onlyIfNeeded)
    {
        if (onlyIfNeeded)
        {
            if (EndsWithWhiteSpace()) return this;
        }
        CloseStartTag();
        return this;
    }

    public NumberFormatter WriteAttribute(string name, float value)
    {
        // The number is formatted before the separator is written, so a NaN or infinite value
        // still leaves the separator but writes no attribute.
        var formatted = FormatNumber(value, quality);

        EndStartTag(true);

        if (formatted != null)
            WriteFormat(ResourceStrings2.GetString(-923404956), new object[] { name, formatted });
        return this;
    }

    public NumberFormatter WriteAttribute(string name, String value)
    {
        EndStartTag(true);

        WriteFormat(ResourceStrings2.GetString(-923404956), new object[] { name, value });
        return this;
    }

    public NumberFormatter WriteTransform(Transform2 transform)
    {
        EndStartTag(true);
        String m11 = FormatNumber(transform.ayou(), quality);
        String m12 = FormatNumber(transform.ayov(), quality);
        String m21 = FormatNumber(transform.ayow(), quality);
        String m22 = FormatNumber(transform.ayox(), quality);
        String dx = FormatNumber(transform.ayoy(), quality);
        String dy = FormatNumber(transform.ayoz(), quality);

        // All six values must be finite; one NaN or infinity drops the whole transform, though the
        // separator above is already written.
        if (m11 != null && m12 != null && m21 != null && m22 != null && dx != null && dy != null)
            WriteFormat(ResourceStrings2.GetString(-922973248), new object[] { m11, m12, m21, m22, dx, dy });
        return this;
    }

    public NumberFormatter WriteVector(ArgbColor3 color)
    {
        // The three channels go through TextConversion.FormatIntSeptenary rather than
        // FormatNumber, so quality has no effect here.
        WriteFormat(ResourceStrings2.GetString(-922764147), new object[] { TextConversion.FormatIntSeptenary(color.Red2()), TextConversion.FormatIntSeptenary(color.Green2()), TextConversion.FormatIntSeptenary(color.Blue2()) });
        return this;
    }

    /// <summary>
    /// Leaves the stack unchanged, so a name pushed by BeginElement stays open until EndElement
    /// pops it.
    /// </summary>
    public NumberFormatter EndEmptyElement()
    {
        return Write(ResourceStrings2.GetString(-923330420));
    }

    public NumberFormatter EndElement()
    {
        WriteEndTag();
        return this;
    }

    private void BeginElement(string name)
    {
        openElements.Push(name);
        WriteFormat(ResourceStrings2.GetString(-923404392), new object[] { name });
    }

    private void WriteEndTag()
    {
        // Stack.Pop throws InvalidOperationException when nothing is open, so each EndElement
        // needs an earlier BeginGroup or BeginLayer.
        string name = openElements.Pop();
        WriteFormat(ResourceStrings2.GetString(-923408371), new object[] { name });
    }

    public NumberFormatter BeginGroup()
    {
        BeginElement(ResourceStrings2.GetString(-923336163));
        return this;
    }

    public NumberFormatter BeginLayer()
    {
        BeginElement(ResourceStrings2.GetString(-923523783));
        return this;
    }

    public SelectorBuilder CreateDocument()
    {
        return new SelectorBuilder(this).Reset();
    }

    public NumberFormatter WritePoint(Vector3D2 point)
    {
        var x = FormatNumber(point.GetX(), quality);
        var y = FormatNumber(point.GetY(), quality);

        if (x != null && y != null)
            WriteFormat(ResourceStrings2.GetString(-922973250), new object[] { x, y });
        return this;
    }

    public NumberFormatter WriteOffset(Vector3D2 offset)
    {
        var x = FormatNumber(offset.GetX(), quality);
        var y = FormatNumber(offset.GetY(), quality);

        if (x != null && y != null)
            WriteFormat(ResourceStrings2.GetString(-922973297), new object[] { x, y });
        return this;
    }

    public NumberFormatter WriteCurve(Vector3D2 start, Vector3D2 control1, Vector3D2 control2, Vector3D2 end, Boolean continuing)
    {
        // With continuing false the start point is written first; if a later coordinate is not
        // finite, that start point stays in the output while the curve part is skipped.
        if (!continuing)
            WritePoint(start);

        var control1X = FormatNumber(control1.GetX(), quality);
        var control1Y = FormatNumber(control1.GetY(), quality);
        var control2X = FormatNumber(control2.GetX(), quality);
        var control2Y = FormatNumber(control2.GetY(), quality);
        var endX = FormatNumber(end.GetX(), quality);
        var endY = FormatNumber(end.GetY(), quality);

        if (control1X != null && control1Y != null && control2X != null && control2Y != null && endX != null && endY != null)
            WriteFormat(ResourceStrings2.GetString(-922973296), new object[] { control1X, control1Y, control2X, control2Y, endX, endY });
        return this;
    }

    public override string ToString()
    {
        return GetText();
    }

    static public String XmlEscape(String text)
    {
        // SecurityElement.Escape replaces <, >, &, double quote and apostrophe with their entity
        // forms.
        return SecurityElement.Escape(text);
    }

    public static String FormatNumber(Double value, RasterizationQualityValue quality)
    {
        // NaN and infinities give null so callers can skip the value. Medium truncates to seven
        // significant digits through RoundToSignificantDigits before formatting, High formats the
        // double directly, and any other quality uses a pattern whose last three characters are
        // '#' digit placeholders.
        if (Double.IsNaN(value) || Double.IsInfinity(value))
            return null;

        if (quality == RasterizationQualityValue.Medium)
            return RoundToSignificantDigits(value, 7).ToString(ResourceStrings2.GetString(-922973328), culture);
        if (quality == RasterizationQualityValue.High)
            return value.ToString(ResourceStrings2.GetString(-923327055), culture);

        return value.ToString(ResourceStrings2.GetString(-923320021) + new String('#', 3), culture);
    }

    /// <summary>
    /// Cuts to the given number of significant digits by truncation toward zero, not rounding. With
    /// 7 digits, 123.456789 has coefficient 123456789 and scale 6, so length is 8 and magnitude 2.
    /// Two digits are cut, giving 1234567, and the new scale is 6 - 2 = 4, so the result is
    /// 123.4567.
    /// </summary>
    private static Decimal RoundToSignificantDigits(double value, int digits)
    {
        if (value == 0d) return Decimal.Zero;
        Decimal d;

        // Doubles beyond the decimal range are clamped to Decimal.MaxValue or its negation, which
        // the all-ones 96-bit constructor builds.
        if (value > 79228162514264337593543950336.0)
            d = new Decimal(-1, -1, -1, false, 0);
        else if (value < -79228162514264337593543950336.0)
            d = -new Decimal(-1, -1, -1, false, 0);
        else
            d = (Decimal)value;

        int[] bits = decimal.GetBits(d);
        // bits[3] holds the scale in bits 16 to 23 and the sign in bit 31; the coefficient is
        // rebuilt unsigned with scale 0 so its digit count can be read from its text.
        byte exponent = (byte)((bits[3] >> 16) & 0x7F);
        bool isNegative = (bits[3] & 0x80000000) != 0;

        Decimal c =
            new Decimal(bits[0], bits[1], bits[2], false, 0);
        // length is the digit count minus one, and magnitude is then the power of ten of the
        // leading digit.
        Byte length = (Byte)(c.ToString(CultureInfo.InvariantCulture).Length - 1);

        int magnitude = length - exponent;
        Decimal result;
        if (length >= digits)
        {
            int[] truncatedBits = decimal.GetBits(Math.Truncate(new Decimal(bits[0], bits[1], bits[2], isNegative, (byte)(length + 1 - digits))));
            Decimal mantissa = new Decimal(truncatedBits[0], truncatedBits[1], truncatedBits[2], false, 0);
            int scale = (Byte)(mantissa.ToString(CultureInfo.InvariantCulture).Length - 1) - magnitude;
            // A negative scale means the cut dropped digits left of the decimal point. For
            // 123456789 with 7 digits, length and magnitude are 8, truncation gives 1234567 with
            // length 6, and scale is 6 - 8 = -2. Two multiplications by 10 then give 123456700 at
            // scale 0.
            if (scale < 0)
            {
                for (int step = 0; step < -scale; step++)
                {
                    // Multiplying stops once mantissa is above the largest value that can still be
                    // multiplied by 10 within decimal's range.
                    if (mantissa > new Decimal(-2, -1, -1, false, 1) || mantissa < new Decimal(-2, -1, -1, true, 1))
                        break;
                    mantissa *= 10;
                }
                scale = 0;
            }
            int[] mantissaBits = decimal.GetBits(mantissa);
            result = new Decimal(mantissaBits[0], mantissaBits[1], mantissaBits[2], isNegative, (byte)scale);
        }
        else
        {
            // With fewer significant digits than requested, the converted decimal is returned
            // unchanged; 1.5 with 7 digits stays 1.5.
            result = d;
        }

        return result;
    }
}
