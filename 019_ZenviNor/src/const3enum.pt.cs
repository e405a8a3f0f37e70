using System;

/// <summary>
/// Converts origin specify mode values to and from strings.
/// </summary>
internal sealed class ModeStringConverter : EnumConverterBase<OriginSpecifyMode>
{
    /// <summary>
    /// Convert enum value to string
    /// </summary>
    /// <param name="mode">enum value to convert</param>
    /// <returns>string representation</returns>
    public override string Encode(OriginSpecifyMode mode)
    {
        OriginSpecifyMode value = mode;
        switch (value)
        {
            case OriginSpecifyMode.Absolute:
                return ResourceStrings2.GetString(-923524699);
            case OriginSpecifyMode.Local:
                return ResourceStrings2.GetString(-923304159);
            case OriginSpecifyMode.NonTransformed:
                return ResourceStrings2.GetString(-923347557);
            case OriginSpecifyMode.Transformed:
                return ResourceStrings2.GetString(-923353367);
            case OriginSpecifyMode.Global:
                return ResourceStrings2.GetString(-923353346);
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    /// <summary>
    /// Convert string to enum;
    /// </summary>
    /// <param name="obj">string value to convert</param>
    /// <param name="mode">enum value</param>
    /// <returns>true if successful</returns>
    public override bool TryParse(string obj, out OriginSpecifyMode mode)
    {
        // Comparison uses the current culture's lower-casing, so the stored strings must already
        // be lower case for a match.
        string tLower = obj.ToLower();
        if (tLower == ResourceStrings2.GetString(-923524699)) { mode = OriginSpecifyMode.Absolute; return true; }
        if (tLower == ResourceStrings2.GetString(-923304159)) { mode = OriginSpecifyMode.Local; return true; }
        if (tLower == ResourceStrings2.GetString(-923347557)) { mode = OriginSpecifyMode.NonTransformed; return true; }
        if (tLower == ResourceStrings2.GetString(-923353367)) { mode = OriginSpecifyMode.Transformed; return true; }
        if (tLower == ResourceStrings2.GetString(-923353346)) { mode = OriginSpecifyMode.Global; return true; }
        // An unknown string returns false with the default mode.
        mode = default(OriginSpecifyMode);
        return false;
    }
}
