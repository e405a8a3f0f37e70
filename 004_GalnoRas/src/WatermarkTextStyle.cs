using GalnoRas.Watermark.Watermarks;

/// <summary>
/// Holds optional text style settings for a watermark, where null means a setting is not given.
/// MergeFrom fills only the unset settings from another style, so values already set win. Repeated
/// merges therefore apply their sources in priority order, from the first call to the last.
/// </summary>
internal sealed class WatermarkTextStyle
{
    /// <summary>
    /// Unset only when null; an empty string counts as a chosen family and is not replaced by
    /// MergeFrom.
    /// </summary>
    private string fontFamily;

    private float? fontSize;

    private bool? isBold;

    private bool? isItalic;

    private bool? isUnderline;

    private bool? isStrikeout;

    private bool? isWordWrap;

    private Color? fontColor;

    private Color? backgroundColor;

    public string GetFontFamily()
    {
        return fontFamily;
    }

    public void SetFontFamily(string value)
    {
        fontFamily = value;
    }

    public float? GetFontSize()
    {
        return fontSize;
    }

    public void SetFontSize(float? value)
    {
        fontSize = value;
    }

    public bool? GetIsBold()
    {
        return isBold;
    }

    public void SetIsBold(bool? value)
    {
        isBold = value;
    }

    public bool? GetIsItalic()
    {
        return isItalic;
    }

    public void SetIsItalic(bool? value)
    {
        isItalic = value;
    }

    public bool? GetIsUnderline()
    {
        return isUnderline;
    }

    public void SetIsUnderline(bool? value)
    {
        isUnderline = value;
    }

    public bool? GetIsStrikeout()
    {
        return isStrikeout;
    }

    public void SetIsStrikeout(bool? value)
    {
        isStrikeout = value;
    }

    public bool? GetIsWordWrap()
    {
        return isWordWrap;
    }

    public void SetIsWordWrap(bool? value)
    {
        isWordWrap = value;
    }

    public Color? GetFontColor()
    {
        return fontColor;
    }

    public void SetFontColor(Color? value)
    {
        fontColor = value;
    }

    public Color? GetBackgroundColor()
    {
        return backgroundColor;
    }

    public void SetBackgroundColor(Color? value)
    {
        backgroundColor = value;
    }

    /// <summary>
    /// For example, a style with font size 12 and no bold, merged with one having size 20 and bold
    /// true, ends with size 12 and bold true. props is read only for settings that are still unset,
    /// so a null props throws only when something is unset. A null copied from props leaves that
    /// setting open for a later merge.
    /// </summary>
    public void MergeFrom(WatermarkTextStyle props)
    {
        if (GetFontFamily() == null)
        {
            SetFontFamily(props.GetFontFamily());
        }
        if (!GetFontSize().HasValue)
        {
            SetFontSize(props.GetFontSize());
        }
        if (!GetIsBold().HasValue)
        {
            SetIsBold(props.GetIsBold());
        }
        if (!GetIsItalic().HasValue)
        {
            SetIsItalic(props.GetIsItalic());
        }
        if (!GetIsUnderline().HasValue)
        {
            SetIsUnderline(props.GetIsUnderline());
        }
        if (!GetIsStrikeout().HasValue)
        {
            SetIsStrikeout(props.GetIsStrikeout());
        }
        if (!GetIsWordWrap().HasValue)
        {
            SetIsWordWrap(props.GetIsWordWrap());
        }
        if (!GetFontColor().HasValue)
        {
            SetFontColor(props.GetFontColor());
        }
        if (!GetBackgroundColor().HasValue)
        {
            SetBackgroundColor(props.GetBackgroundColor());
        }
    }
}
