/*
 * Maps the ColumnSpan values None and All to and from the CSS keywords none and all.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class ColumnSpanConverter: EnumConverterBase<ColumnSpan>
{
    public ColumnSpanConverter() : base()
    {
    }

    public override string ToString(ColumnSpan value)
    {
        switch (value)
        {
            case ColumnSpan.None:
                {
                    return "none";
                }
            case ColumnSpan.All:
                {
                    return "all";
                }
            // Any other enum value throws ArgumentException.
            default:
                {
                    throw new ArgumentException("Wrong argument.");
                }
        }
    }

    public override bool TryParse(string value, out ColumnSpan result)
    {
        // Lowercasing makes parsing case-insensitive, so NONE parses to None; a null value throws
        // NullReferenceException here.
        var nameLower = value.ToLower();
        switch (nameLower)
        {
            case "none":
                {
                    result = ColumnSpan.None;
                    return true;
                }
            case "all":
                {
                    result = ColumnSpan.All;
                    return true;
                }
            // Unknown text throws ArgumentException, so this method never returns false.
            default:
                throw new ArgumentException("Wrong argument.");
        }
    }
}
