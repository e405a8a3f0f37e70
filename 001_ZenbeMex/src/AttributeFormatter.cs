/*
 * Turns fonts, numbers, percentages, matrices and float arrays into attribute text. When convert
 * is set, a single value first passes through UnitConverter4.dorp; it is then formatted by
 * FormatHelper.FormatFloatPatterned with 9 digits (FormatSingle) or 2 digits (FormatSingleShort).
 * Matrices are formatted by StyleFormatter.FormatTransform.
 */
using System.Text;

internal static class AttributeFormatter
{
    /// <summary>
    /// Writes three attributes unconditionally and a fourth through WriteAttributeIfChanged with
    /// string.Empty as its third argument. The last font value goes to the pair builder rather than
    /// the writer, and only the first value is passed through QuoteIfNeeded.
    /// </summary>
    internal static void WriteProperties(XmlDocumentWriter writer, FontDescriptor font, KeyValueBuilder pairs)
    {
        writer.WriteAttribute(StringTable.cgza(1247103138), AttributeFormatter.QuoteIfNeeded(font.bvjh()));
        writer.WriteAttribute(StringTable.cgza(1247207591), font.bvjj());
        writer.WriteAttribute(StringTable.cgza(1247207573), font.bvji());
        writer.WriteAttributeIfChanged(StringTable.cgza(1247207556), font.bvjk(), string.Empty);
        pairs.AddPairIfDifferent(StringTable.cgza(1247207529), font.bvjl(), string.Empty);
    }

    internal static string FormatSingle(float value, bool convert)
    {
        return AttributeFormatter.FormatSingleDigits(value, convert, 9);
    }

    internal static string FormatSingleShort(float value)
    {
        return AttributeFormatter.FormatSingleDigits(value, true, 2);
    }

    internal static string FormatSingleDigits(float value, bool convert, int digits)
    {
        if (convert)
        {
            // The value is widened to double for dorp and narrowed back to float, so the formatted
            // result keeps only float precision.
            value = (float)UnitConverter4.dorp((double)value);
        }
        return FormatHelper.FormatFloatPatterned(value, digits);
    }

    internal static string FormatPercent(KeyUtil value, bool convert)
    {
        // When dhha() is true, the convert flag is ignored: the value is multiplied by 100,
        // formatted without conversion and followed by a StringTable suffix. For example, 0.25 is
        // formatted as 25 plus that suffix.
        if (value.dhha())
        {
            return AttributeFormatter.FormatSingle(value.dhgz() * 100f, false) + StringTable.cgza(1247031633);
        }
        return AttributeFormatter.FormatSingle(value.dhgz(), convert);
    }

    internal static string FormatInt(int value)
    {
        return FormatHelper.FormatIntCurrent(value);
    }

    internal static AffineMatrix RoundBounds(AffineMatrix matrix)
    {
        return new AffineMatrix((float)UnitConverter4.dorp((double)matrix.GetM11()), (float)UnitConverter4.dorp((double)matrix.GetM12()), (float)UnitConverter4.dorp((double)matrix.GetM21()), (float)UnitConverter4.dorp((double)matrix.GetM22()), (float)UnitConverter4.dorp((double)matrix.GetOffsetX()), (float)UnitConverter4.dorp((double)matrix.GetOffsetY()));
    }

    /// <summary>
    /// Only the two offsets go through dorp here and the four linear entries pass unchanged,
    /// whereas RoundBounds applies dorp to all six.
    /// </summary>
    internal static string FormatRoundedBounds(AffineMatrix matrix)
    {
        return AttributeFormatter.FormatMatrix(new AffineMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), (float)UnitConverter4.dorp((double)matrix.GetOffsetX()), (float)UnitConverter4.dorp((double)matrix.GetOffsetY())));
    }

    internal static string FormatBounds(AffineMatrix matrix)
    {
        return AttributeFormatter.FormatMatrix(new AffineMatrix(matrix.GetM11(), matrix.GetM12(), matrix.GetM21(), matrix.GetM22(), matrix.GetOffsetX(), matrix.GetOffsetY()));
    }

    private static string FormatMatrix(AffineMatrix matrix)
    {
        return StyleFormatter.FormatTransform(matrix, 9, false);
    }

    internal static string FormatArray(float[] values, float factor)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Each value is multiplied by factor before conversion, and values are joined by single
        // spaces with none at either end. For example, {1, 2} with factor 2 yields FormatSingle(2,
        // true), a space, then FormatSingle(4, true); an empty array yields an empty string.
        for (int index = 0; index < values.Length; ++index)
        {
            if (index != 0)
                stringBuilder.Append(' ');
            stringBuilder.Append(AttributeFormatter.FormatSingle(values[index] * factor, true));
        }
        return stringBuilder.ToString();
    }

    internal static string QuoteIfNeeded(string value)
    {
        // A value accepted by IdentifierRules.dcrd is returned as is; any other value is passed
        // through dcrb and placed between two copies of the same StringTable string.
        if (IdentifierRules.dcrd(value))
        {
            return value;
        }
        return StringTable.cgza(1247082951) + IdentifierRules.dcrb(value) + StringTable.cgza(1247082951);
    }
}
