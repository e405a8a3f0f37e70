using System;

/// <summary>
/// Converts display mode values to and from strings.
/// </summary>
internal sealed class ToggleStringConverter : ValueConverter<DisplayMode>
{
    /// <summary>
    /// Convert value to string.
    /// </summary>
    /// <param name="val">Value to convert.</param>
    /// <returns>Returns string representation.</returns>
    public override string Encode(DisplayMode val)
    {
        // Only Off and Horizontal have strings. Any other DisplayMode throws.
        switch (val)
        {
            case DisplayMode.Off:
                return StringDecoder.DecodeString(312699313);
            case DisplayMode.Horizontal:
                return StringDecoder.DecodeString(312699297);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    /// <summary>
    /// Try parse string.
    /// </summary>
    /// <param name="strVal">String to parse.</param>
    /// <param name="val">Value.</param>
    /// <returns>True if parsed.</returns>
    public override bool TryParse(string strVal, out DisplayMode val)
    {
        // Input is lower-cased with the current culture before comparing, so matching ignores
        // case.
        var lower = strVal.ToLower();
        if (lower == StringDecoder.DecodeString(312699313))
        {
            val = DisplayMode.Off;
            return true;
        }

        if (lower == StringDecoder.DecodeString(312699297))
        {
            val = DisplayMode.Horizontal;
            return true;
        }

        // An unmatched string throws ArgumentException; this method never returns false.
        throw new ArgumentException(StringDecoder.DecodeString(312690325));
    }
}
