/// <summary>
/// Holds four name strings with plain getters and setters. The constructor gives the primary and
/// fallback names fixed default strings, while the secondary and tertiary names stay null until
/// set. No setter checks its value, so null can be stored in any of them.
/// </summary>
internal sealed class FontNames
{
    private string primaryName;
    private string secondaryName;
    private string tertiaryName;
    private string fallbackName;

    internal FontNames()
    {
        primaryName = "0.00";
        fallbackName = "outside";
    }

    internal string GetPrimaryName()
    {
        return primaryName;
    }

    internal void SetPrimaryName(string value)
    {
        primaryName = value;
    }

    internal string GetSecondaryName()
    {
        return secondaryName;
    }

    internal void SetSecondaryName(string value)
    {
        secondaryName = value;
    }

    internal string GetTertiaryName()
    {
        return tertiaryName;
    }

    internal void SetTertiaryName(string value)
    {
        tertiaryName = value;
    }

    internal string GetFallbackName()
    {
        return fallbackName;
    }

    internal void SetFallbackName(string value)
    {
        fallbackName = value;
    }
}
