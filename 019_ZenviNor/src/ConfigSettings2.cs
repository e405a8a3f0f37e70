/// <summary>
/// Exposes four font settings (a fallback font list, a primary font, a secondary font and a font
/// family) as get/set pairs over the inherited Properties store. Each pair shares one
/// resource-string key, so the value a setter stores is the value its getter casts back to the
/// declared type.
/// </summary>
internal sealed class ConfigSettings2 : NodeBase4
{
    public string[] GetFallbackFonts()
    {
        return (string[])Properties[ResourceStrings2.GetString(-923405598)];
    }

    public void SetFallbackFonts(string[] value)
    {
        Properties[ResourceStrings2.GetString(-923405598)] = value;
    }

    public string GetPrimaryFont()
    {
        return (string)Properties[ResourceStrings2.GetString(-923405625)];
    }

    public void SetPrimaryFont(string value)
    {
        Properties[ResourceStrings2.GetString(-923405625)] = value;
    }

    public string GetSecondaryFont()
    {
        return (string)Properties[ResourceStrings2.GetString(-923405616)];
    }

    public void SetSecondaryFont(string value)
    {
        Properties[ResourceStrings2.GetString(-923405616)] = value;
    }

    public string GetFontFamily()
    {
        return (string)Properties[ResourceStrings2.GetString(-923405653)];
    }

    public void SetFontFamily(string value)
    {
        Properties[ResourceStrings2.GetString(-923405653)] = value;
    }
}
