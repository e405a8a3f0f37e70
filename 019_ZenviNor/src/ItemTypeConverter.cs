using System;

/// <summary>
/// Converts <see cref="ItjKind" /> values to and from text.
/// </summary>
internal sealed class ItemTypeConverter : EnumConverterBase<ItjKind>
{
    /// <summary>
    /// Translates to string.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>System.String.</returns>
    /// <exception cref="ArgumentException">The value is unknown.</exception>
    public override string Encode(ItjKind value)
    {
        // Encode and TryParse must use the same resource ids for each value, or text written by
        // one cannot be read back by the other.
        switch (value)
        {
            case ItjKind.First: return ResourceStrings2.GetString(-923434261);
            case ItjKind.Second: return ResourceStrings2.GetString(-923518637);
            case ItjKind.Third: return ResourceStrings2.GetString(-923518686);
            case ItjKind.Fourth: return ResourceStrings2.GetString(-923518659);
            case ItjKind.Fifth: return ResourceStrings2.GetString(-923518709);
            case ItjKind.Sixth: return ResourceStrings2.GetString(-923518235);
            case ItjKind.Seventh: return ResourceStrings2.GetString(-923518222);
        }

        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }

    /// <summary>
    /// Parses the specified text.
    /// </summary>
    /// <param name="text">The text.</param>
    /// <param name="value">The parsed value.</param>
    /// <returns><c>true</c> if the text was parsed.</returns>
    /// <exception cref="ArgumentException">The text is unknown.</exception>
    public override bool TryParse(string text, out ItjKind value)
    {
        // Matching is case-insensitive only if the stored strings are lower case, since only the
        // input is lowered. A null text throws here.
        var lowered = text.ToLower();
        if (lowered == ResourceStrings2.GetString(-923434261)) { value = ItjKind.First; return true; }
        if (lowered == ResourceStrings2.GetString(-923518637)) { value = ItjKind.Second; return true; }
        if (lowered == ResourceStrings2.GetString(-923518686)) { value = ItjKind.Third; return true; }
        if (lowered == ResourceStrings2.GetString(-923518659)) { value = ItjKind.Fourth; return true; }
        if (lowered == ResourceStrings2.GetString(-923518709)) { value = ItjKind.Fifth; return true; }
        if (lowered == ResourceStrings2.GetString(-923518235)) { value = ItjKind.Sixth; return true; }
        if (lowered == ResourceStrings2.GetString(-923518222)) { value = ItjKind.Seventh; return true; }

        // An unknown text throws rather than returning false, so callers cannot rely on the false
        // result.
        throw new ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
