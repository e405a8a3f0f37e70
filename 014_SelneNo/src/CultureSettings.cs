/*
 * Captures the current culture, UI culture and number format, plus a new date-time format, region
 * and string info, as opt-in JSON properties of one settings object.
 */
using System.Globalization;
using Newtonsoft.Json;

[JsonObjectAttribute(MemberSerialization.OptIn)]
internal sealed class CultureSettings
{
    [JsonPropertyAttribute]
    internal CultureInfo cultureInfo;

    [JsonPropertyAttribute]
    internal CultureInfo cultureInfoUI;

    [JsonPropertyAttribute]
    internal NumberFormatInfo numberFormatInfo;

    [JsonPropertyAttribute]
    internal DateTimeFormatInfo dateTimeFormatInfo;

    [JsonPropertyAttribute]
    internal RegionInfo regionInfo;

    [JsonPropertyAttribute]
    internal StringInfo stringInfo;

    public CultureSettings()
    {
        cultureInfo = CultureInfo.CurrentCulture;
        cultureInfoUI = CultureInfo.CurrentUICulture;
        numberFormatInfo = NumberFormatInfo.CurrentInfo;
        // A freshly constructed DateTimeFormatInfo is culture-invariant, not the current culture's
        // date format.
        dateTimeFormatInfo = new DateTimeFormatInfo();
        regionInfo = new RegionInfo(StringDecoder.DecodeString(312669269));
        stringInfo = new StringInfo();
    }
}
