/*
 * Converts PageSize values to and from their CSS keywords, using the same eight keywords in both
 * directions. Parsing is case-insensitive, so every keyword that ToString produces parses back to
 * the value it came from. Unknown input in either direction throws ArgumentException instead of
 * returning a failure value.
 */
using System;

using Aspose.Css.Model.Type;

internal sealed class PageSizeConverter : EnumConverterBase<PageSize>
{
    /// <summary>Converts to string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <returns>The String representation of this CSS value.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override string ToString(PageSize valueToConvert)
    {
        // The A and B sizes are written in upper case and the others in lower case; any value
        // outside these eight throws.
        switch (valueToConvert)
        {
            case PageSize.A5:
                return "A5";
            case PageSize.A4:
                return "A4";
            case PageSize.A3:
                return "A3";
            case PageSize.B5:
                return "B5";
            case PageSize.B4:
                return "B4";
            case PageSize.Letter:
                return "letter";
            case PageSize.Legal:
                return "legal";
            case PageSize.Ledger:
                return "ledger";
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }

    /// <summary>Converts from string.</summary>
    /// <param name="valueToConvert">The value to convert.</param>
    /// <param name="newValue">The new PageSize.</param>
    /// <returns>True if parsed.</returns>
    /// <exception cref="System.ArgumentException">Null or other invalid value</exception>
    public override bool TryParse(string valueToConvert, out PageSize newValue)
    {
        // Lowering the text first lets "A4" and "a4" both match, and a null string throws from
        // ToLower before the switch. Because unknown text throws rather than returning false,
        // callers never receive a false result.
        switch (valueToConvert.ToLower())
        {
            case "a5":
                newValue = PageSize.A5;
                return true;
            case "a4":
                newValue = PageSize.A4;
                return true;
            case "a3":
                newValue = PageSize.A3;
                return true;
            case "b5":
                newValue = PageSize.B5;
                return true;
            case "b4":
                newValue = PageSize.B4;
                return true;
            case "letter":
                newValue = PageSize.Letter;
                return true;
            case "legal":
                newValue = PageSize.Legal;
                return true;
            case "ledger":
                newValue = PageSize.Ledger;
                return true;
        }
        throw new System.ArgumentException(@"Null or other invalid value");
    }
}
