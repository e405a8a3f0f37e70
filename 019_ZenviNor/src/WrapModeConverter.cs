using System;

/// <summary>
/// Maps WrapMode3 values to and from their names; parsing ignores case.
/// </summary>
internal sealed class WrapModeConverter : EnumConverterBase<WrapMode3>
{
    /// <summary>
    /// Converts the specified value to its string representation
    /// </summary>
    /// <param name="value">The value to represent as a string</param>
    /// <returns>The string representation of the specified value</returns>
    /// <exception cref="System.ArgumentException">Unknown ValidityCheckType</exception>
    public override string Encode(WrapMode3 value)
    {
        switch (value)
        {
            // Any unnamed enum value throws rather than producing a string.
            default:
                throw new ArgumentException("Unknown ValidityCheckType");
            case WrapMode3.Off:
                return "Off";

            case WrapMode3.Critical:
                return "Critical";

            case WrapMode3.Major:
                return "Major";

            case WrapMode3.Minor:
                return "Minor";

            case WrapMode3.Info:
                return "Info";
        }
    }

    /// <summary>
    /// Converts the string representation value of a number to an equivalent enumerated object.
    /// </summary>
    /// <param name="strValue">String value</param>
    /// <param name="outputValue">The value.</param>
    /// <returns>
    /// 	<c>true</c> if str value is valid; otherwise, <c>false</c>.
    /// </returns>
    public override bool TryParse(string strValue, out WrapMode3 outputValue)
    {
        // Unknown text returns false; a null string throws on ToLowerInvariant.
        switch (strValue.ToLowerInvariant())
        {
            case "off":
                outputValue = WrapMode3.Off;
                return true;

            case "critical":
                outputValue = WrapMode3.Critical;
                return true;

            case "major":
                outputValue = WrapMode3.Major;
                return true;

            case "minor":
                outputValue = WrapMode3.Minor;
                return true;

            case "info":
                outputValue = WrapMode3.Info;
                return true;

            default:
                outputValue = default(WrapMode3);
                return false;
        }
    }
}
