/// <summary>
/// Holds shared font defaults, set once by the static constructor: a family name taken from the
/// resource strings, a size of 11.5 and the regular style.
/// </summary>
internal struct FontDefaults
{
    public static readonly string DefaultFamily;

    public static readonly FontStyle3 DefaultStyle;

    public static readonly float DefaultSize;

    static FontDefaults()
    {
        DefaultFamily = ResourceStrings2.GetString(-923521255);
        DefaultSize = 11.5f;
        DefaultStyle = FontStyle3.Regular;
    }
}
