/// <summary>
/// Text conversion for <see cref="DisplayMode2"/>.
/// </summary>
internal sealed class ModeConverter9 : EnumConverterBase<DisplayMode2>
{
    /// <summary>
    /// Maps each of the five display modes to its resource string; any other value, such as an
    /// undefined integer cast to the enum, throws ArgumentException.
    /// </summary>
    public override string Encode(DisplayMode2 surface)
    {
        switch (surface)
        {
            case DisplayMode2.Normal:
                return ResourceStrings2.GetString(-923524167);
            case DisplayMode2.None:
                return ResourceStrings2.GetString(-923524212);
            case DisplayMode2.Shaded:
                return ResourceStrings2.GetString(-923357536);
            case DisplayMode2.Wireframe:
                return ResourceStrings2.GetString(-923434615);
            case DisplayMode2.Rendered:
                return ResourceStrings2.GetString(-923519544);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

    public override bool TryParse(string value, out DisplayMode2 surface)
    {
        // Input is lower-cased with the current culture and compared with the same strings Encode
        // returns; a null value throws NullReferenceException here.
        string lowerValue = value.ToLower();
        if (lowerValue == ResourceStrings2.GetString(-923524167))
        {
            surface = DisplayMode2.Normal;
            return true;
        }

        if (lowerValue == ResourceStrings2.GetString(-923524212))
        {
            surface = DisplayMode2.None;
            return true;
        }

        if (lowerValue == ResourceStrings2.GetString(-923357536))
        {
            surface = DisplayMode2.Shaded;
            return true;
        }

        if (lowerValue == ResourceStrings2.GetString(-923434615))
        {
            surface = DisplayMode2.Wireframe;
            return true;
        }

        if (lowerValue == ResourceStrings2.GetString(-923519544))
        {
            surface = DisplayMode2.Rendered;
            return true;
        }

        // An unrecognised value throws instead of returning false, so every path either returns
        // true or throws.
        throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
    }
}
