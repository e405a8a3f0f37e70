/*
 * Converts FontVariantLigatures members to and from their CSS keyword text. ToString and TryParse
 * use the same ten keywords, so text from ToString parses back to the member it came from. Both
 * reject anything outside those ten by throwing ArgumentException, with the same message from the
 * string table.
 */
using Aspose.Css.Model.Type;

internal sealed class LigaturesConverter : EnumConverterBase<FontVariantLigatures>
{
    public LigaturesConverter() : base()
    {
    }

    /// <summary>
    /// Each listed member maps to one lowercase, hyphenated keyword; for example,
    /// NoHistoricalLigatures gives "no-historical-ligatures".
    /// </summary>
    public override string ToString(FontVariantLigatures valueToConvert)
    {
        switch (valueToConvert)
        {

            case FontVariantLigatures.Normal:
                {
                    return "normal";
                }
            case FontVariantLigatures.None:
                {
                    return "none";
                }
            case FontVariantLigatures.CommonLigatures:
                {
                    return "common-ligatures";
                }
            case FontVariantLigatures.NoCommonLigatures:
                {
                    return "no-common-ligatures";
                }
            case FontVariantLigatures.DiscretionaryLigatures:
                {
                    return "discretionary-ligatures";
                }
            case FontVariantLigatures.NoDiscretionaryLigatures:
                {
                    return "no-discretionary-ligatures";
                }
            case FontVariantLigatures.HistoricalLigatures:
                {
                    return "historical-ligatures";
                }
            case FontVariantLigatures.NoHistoricalLigatures:
                {
                    return "no-historical-ligatures";
                }
            case FontVariantLigatures.Contextual:
                {
                    return "contextual";
                }
            case FontVariantLigatures.NoContextual:
                {
                    return "no-contextual";
                }
            // Reached by any value with no case above, such as an integer cast to the enum that
            // matches no member.
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }

    /// <summary>
    /// Never returns false: a known keyword sets valueResult and returns true, and any other text
    /// throws, so a caller cannot use the return value to detect bad input.
    /// </summary>
    public override bool TryParse(string stringValueToConvert, out FontVariantLigatures valueResult)
    {
        // ToLower uses the current culture and makes matching case-insensitive, so "No-Contextual"
        // becomes "no-contextual" and yields NoContextual. A null string throws
        // NullReferenceException here, before any case is tried. Surrounding whitespace is not
        // trimmed, so " none" falls through to the default branch.
        switch (stringValueToConvert.ToLower())
        {

            case "normal":
                {
                    valueResult = FontVariantLigatures.Normal;
                    return true;
                }
            case "none":
                {
                    valueResult = FontVariantLigatures.None;
                    return true;
                }
            case "common-ligatures":
                {
                    valueResult = FontVariantLigatures.CommonLigatures;
                    return true;
                }
            case "no-common-ligatures":
                {
                    valueResult = FontVariantLigatures.NoCommonLigatures;
                    return true;
                }
            case "discretionary-ligatures":
                {
                    valueResult = FontVariantLigatures.DiscretionaryLigatures;
                    return true;
                }
            case "no-discretionary-ligatures":
                {
                    valueResult = FontVariantLigatures.NoDiscretionaryLigatures;
                    return true;
                }
            case "historical-ligatures":
                {
                    valueResult = FontVariantLigatures.HistoricalLigatures;
                    return true;
                }
            case "no-historical-ligatures":
                {
                    valueResult = FontVariantLigatures.NoHistoricalLigatures;
                    return true;
                }
            case "contextual":
                {
                    valueResult = FontVariantLigatures.Contextual;
                    return true;
                }
            case "no-contextual":
                {
                    valueResult = FontVariantLigatures.NoContextual;
                    return true;
                }
            default:
                {
                    throw new System.ArgumentException(StringTable.GetString(1522930929));
                }
        }
    }
}
