/// <summary>
/// Converts System.Version values to and from JSON strings. Writing null goes through appy, and a
/// Version goes through appx with its ToString text; any other value type raises a serialization
/// exception. Reading returns null for a null token and rejects every other non-string token. It
/// parses the string with the Version constructor, wrapping any failure as the inner exception.
/// CanConvert accepts only the exact Version type.
/// </summary>
internal sealed class VersionConverter : JsonConverterBase
{
    public VersionConverter()
    {
    }

    public override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase settings)
    {
        if (value == null)
            writer.appy();
        else if (value is System.Version)
            writer.appx(value.ToString());
        else
            throw new Newtonsoft.Json.JsonSerializationException(StringTable.GetString(1523548748));
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, FormatterSettingsBase settings)
    {
        if (reader.ajvr() == Newtonsoft.Json.JsonToken.Null)
            return (object) null;
        if (reader.ajvr() != Newtonsoft.Json.JsonToken.String)
            throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548912), (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, (object) reader.ajvr(), reader.pzb()));
        try
        {
            return (object) new System.Version((string) reader.pzb());
        }
        catch (System.Exception ex)
        {
            throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringHelper.Format(StringTable.GetString(1523548712), (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, reader.pzb()), ex);
        }
    }

    public override bool CanConvert(System.Type objectType) => objectType == typeof (System.Version);
}
