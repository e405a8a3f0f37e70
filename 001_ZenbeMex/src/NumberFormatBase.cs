/*
 * Base for number formatters that keeps a fixed format code and number style. It adds static
 * helpers for subclasses: a shape check on decoration sets, literal-text extraction, and mapping a
 * code string to a number style.
 */
using System;

internal abstract class NumberFormatBase : FormatterBase
{
    private readonly string formatCode;
    private readonly ZenbeMex.NumberStyle numberStyle;

    protected NumberFormatBase(string code, ZenbeMex.NumberStyle style)
    {
        formatCode = code;
        numberStyle = style;
    }

    internal string GetFormatCode()
    {
        return formatCode;
    }

    internal ZenbeMex.NumberStyle GetNumberStyle()
    {
        return numberStyle;
    }

    /// <summary>
    /// True only for an odd-length set whose odd positions all have kind 7. Count 5 checks
    /// positions 1 and 3, count 4 fails at once, and count 1 passes with no checks.
    /// </summary>
    protected static bool HasSeparatorPattern(DecorationSet set)
    {
        if (set.GetCount() % 2 != 1)
        {
            return false;
        }

        for (int c = 1; c < set.GetCount(); c += 2)
        {
            if (set[c].GetKind() != (ValueKind4)7)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns null for any value whose kind is not 0, and otherwise reads its text through the
    /// encodable-object cast.
    /// </summary>
    protected static string GetLiteralText(Value2 value)
    {
        if (value.GetKind() != 0)
        {
            return null;
        }

        return ((EncodableObject)(object)value).GetText();
    }

    protected static ZenbeMex.NumberStyle ParseNumberStyle(string code)
    {
        // Matching ignores case through invariant lowercasing, and several strings map to the same
        // style; a null code throws before matching.
        switch (code.ToLowerInvariant())
        {
            case var @case when @case == StringTable.GetString(1247136160):
            case var case1 when @case1 == StringTable.GetString(1247738838):
                return ZenbeMex.NumberStyle.Arabic;

            case var case2 when case2 == StringTable.GetString(1247609997):
                return ZenbeMex.NumberStyle.LeadingZero;

            case var case3 when case3 == StringTable.GetString(1247609872):
            case var case4 when case4 == StringTable.GetString(1247609962):
            case var case5 when case5 == StringTable.GetString(1247609890):
                return ZenbeMex.NumberStyle.LowercaseLetter;

            case var case6 when case6 == StringTable.GetString(1247609862):
            case var case7 when case7 == StringTable.GetString(1247609944):
            case var case8 when case8 == StringTable.GetString(1247735484):
                return ZenbeMex.NumberStyle.UppercaseLetter;

            case var case9 when case9 == StringTable.GetString(1247609934):
                return ZenbeMex.NumberStyle.LowercaseRoman;

            case var case10 when case10 == StringTable.GetString(1247609916):
                return ZenbeMex.NumberStyle.UppercaseRoman;

            // Unrecognised codes fall back to Arabic, the same style the first two cases return.
            default:
                return ZenbeMex.NumberStyle.Arabic;
        }
    }
}
