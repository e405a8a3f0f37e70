/*
 * Converts between TextSpaceCollapse and its keyword text for three values, using matching table
 * strings in both directions.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class TextSpaceCollapseConverter : EnumConverterBase<TextSpaceCollapse>
{
    public override string ToString(TextSpaceCollapse value)
    {
        switch (value)
        {
            case TextSpaceCollapse.Collapse:
                return StringTable.GetString(1522927411);
            case TextSpaceCollapse.Preserve:
                return StringTable.GetString(1522938455);
            case TextSpaceCollapse.PreserveBreaks:
                return StringTable.GetString(1522938436);
            default:
                // Any value other than the three listed throws ArgumentException.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string text, out TextSpaceCollapse value)
    {
        // Input is lowercased with the current culture, so keyword matching ignores the case of
        // the input; null text throws here.
        string lowered = text.ToLower();
        if (lowered == StringTable.GetString(1522927411))
        {
            value = TextSpaceCollapse.Collapse;
            return true;
        }

        if (lowered == StringTable.GetString(1522938455))
        {
            value = TextSpaceCollapse.Preserve;
            return true;
        }

        if (lowered == StringTable.GetString(1522938436))
        {
            value = TextSpaceCollapse.PreserveBreaks;
            return true;
        }

        // Unmatched text throws with the same message as ToString's failure, instead of returning
        // false.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
