/// <summary>
/// Url()
/// </summary>
internal sealed class CssUrlReader : StyleValueBase
{
    private readonly bool isMix;

    private readonly bool isRepeat;

    private readonly string url;

    private readonly UrlAttributeType? repeatType;

    /// <summary>
    /// Walks the value list once. Two marker values set isMix or isRepeat, and a typed record with
    /// code 1 and sub-code 21 or 22 supplies the url.
    /// </summary>
    private CssUrlReader(ValueCodeBase value) : base(value)
    {
        var enumerator = ((ValueList)value).GetEnumerator();

        while (enumerator.MoveNext())
        {
            value = enumerator.Current;
            if (drn.drs.auad == value)
            {
                this.isMix = true;
            }
            else if (drn.drs.auae == value)
            {
                this.isRepeat = true;
            }
            else if (value.GetCode() == 1)
            {
                // If several url records appear, the last one wins, because each overwrites url.
                if (((TypedRecord)value).GetCode2() == 21
                   || ((TypedRecord)value).GetCode2() == 22)
                {
                    this.url = ((TypedRecord)value).GetStringValue();
                    // The item after the url is consumed here, so the outer loop never sees it. If
                    // that item matches neither marker, repeatType stays null.
                    if (enumerator.MoveNext())
                    {
                        value = enumerator.Current;
                        if (drn.drs.audk == value)
                        {
                            this.repeatType = UrlAttributeType.Mix;
                        }
                        else if (drn.drs.auba == value)
                        {
                            this.repeatType = UrlAttributeType.Repeat;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Create is the only way to build an instance from outside. It expects a ValueList; any other
    /// ValueCodeBase fails the cast in the constructor with InvalidCastException.
    /// </summary>
    internal static CssUrlReader Create(ValueCodeBase value)
    {
        return new CssUrlReader(value);
    }

    public UrlAttributeType? GetRepeatType()
    {
        return this.repeatType;
    }

    public string GetUrlValue()
    {
        return this.url;
    }

    public bool IsMix()
    {
        return this.isMix;
    }

    public bool IsRepeat()
    {
        return isRepeat;
    }

    public enum UrlAttributeType
    {
        Mix,

        Repeat,
    }
}
