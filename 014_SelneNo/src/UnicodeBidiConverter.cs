using System;
using Aspose.Css.Model.Type;

/// <summary>
/// Unicode bidi attribute converter.
/// </summary>
internal sealed class UnicodeBidiConverter : EnumConverterBase<UnicodeBidi>
{
    /// <summary>
    /// Convert to string
    /// </summary>
    /// <param name="attr">Attribute</param>
    /// <returns>The string value.</returns>
    public override string ToString(UnicodeBidi attr)
    {
        switch (attr)
        {
            case UnicodeBidi.Normal:
                return "normal";
            case UnicodeBidi.Embed:
                return "embed";
            case UnicodeBidi.BidiOverride:
                return "bidi-override";
            default:
                // Any value that is not one of the three listed is rejected.
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// Try convert from string.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="attr">The attribute.</param>
    /// <returns><c>true</c> when the value was recognised.</returns>
    public override bool TryParse(string value, out UnicodeBidi attr)
    {
        // Matching ignores case but uses the current culture's lowercase rules. A null value
        // throws.
        switch (value.ToLower())
        {
            case "normal":
                attr = UnicodeBidi.Normal;
                return true;
            case "embed":
                attr = UnicodeBidi.Embed;
                return true;
            case "bidi-override":
                attr = UnicodeBidi.BidiOverride;
                return true;
            default:
                // Text it does not recognise returns false.
                attr = default(UnicodeBidi);
                return false;
        }
    }
}
