/// <summary>
/// Text conversion for <see cref="OnOffSetting"/>.
/// </summary>
internal sealed class TwoStateEnumConverter : EnumConverterBase<OnOffSetting>
{
    /// <summary>
    /// Off and On each map to their own resource string; any other value, such as an undefined cast
    /// integer, throws ArgumentException.
    /// </summary>
    public override string Encode(OnOffSetting surface)
    {
        switch (surface)
        {
            case OnOffSetting.Off:
                return ResourceStrings2.GetString(-923519081);
            case OnOffSetting.On:
                return ResourceStrings2.GetString(-923519076);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string value, out OnOffSetting surface)
    {
        // Input is lower-cased with the current culture and compared with the strings Encode
        // returns; null input throws here.
        string lowerValue = value.ToLower();
        if (lowerValue == ResourceStrings2.GetString(-923519081))
        {
            surface = OnOffSetting.Off;
            return true;
        }

        if (lowerValue == ResourceStrings2.GetString(-923519076))
        {
            surface = OnOffSetting.On;
            return true;
        }

        // A value matching neither string throws, so a false result is never returned.
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
