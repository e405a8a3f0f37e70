using System.Globalization;

internal sealed class LocaleCache
{
    /// <summary>
    /// Storage for the value of the <see cref="P:System.Globalization.CultureInfo.CurrentCulture" /> property.
    /// </summary>
    internal CultureInfo Culture;

    /// <summary>
    /// Storage for the value of the <see cref="P:System.Globalization.CultureInfo.CurrentUICulture" /> property.
    /// </summary>
    internal CultureInfo UiCulture;

    /// <summary>
    /// Storage for the value of the <see cref="P:System.Globalization.NumberFormatInfo.CurrentInfo" /> property.
    /// </summary>
    internal NumberFormatInfo NumberFormat;

    internal DateTimeFormatInfo DateTimeFormat;

    internal RegionInfo Region;

    internal StringInfo TextElements;

    public LocaleCache()
    {
        // These are captured once at construction; later culture changes on the thread are not
        // reflected here.
        Culture = CultureInfo.CurrentCulture;
        UiCulture = CultureInfo.CurrentUICulture;
        NumberFormat = NumberFormatInfo.CurrentInfo;
        // This is a fresh invariant-style format object, not the current culture's date format.
        DateTimeFormat = new DateTimeFormatInfo();
        // RegionInfo throws ArgumentException if the resource string is not a recognised region
        // name.
        Region = new RegionInfo(ResourceStrings2.GetString(-923661725));
        TextElements = new StringInfo();
    }
}
