/*
 * Converts BoxSizing values to and from names in the string table for three members. ToString and
 * TryParse use the same three string ids, so a value round-trips. Both throw ArgumentException on
 * an unmatched input instead of returning false.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class BoxSizingConverter : EnumConverterBase<BoxSizing>
{
    public BoxSizingConverter()
    {
    }
    public override string ToString(BoxSizing obj)
    {
        switch (obj)
        {
            case BoxSizing.ContentBox:
                return StringTable.GetString(1522927197);
            case BoxSizing.PaddingBox:
                return StringTable.GetString(1522927203);
            case BoxSizing.BorderBox:
                return StringTable.GetString(1522927216);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string property, out BoxSizing result)
    {
        // Lowercasing makes the match case-insensitive against the table names. A null property
        // throws here, before any comparison.
        string lower = property.ToLower();
        if (lower == StringTable.GetString(1522927197))
        {
            result = BoxSizing.ContentBox;
            return true;
        }
        else if (lower == StringTable.GetString(1522927203))
        {
            result = BoxSizing.PaddingBox;
            return true;
        }
        else if (lower == StringTable.GetString(1522927216))
        {
            result = BoxSizing.BorderBox;
            return true;
        }
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}
