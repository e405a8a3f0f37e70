using System;
using Aspose.OMR.Generation;
using Newtonsoft.Json;

/// <summary>
/// Writes a font style as its comma-separated flag names ("Bold, Italic") and reads it back; an
/// unreadable name gives the zero value, which DefaultSetter.FontStyleOrDefault treats as unset.
/// </summary>
internal sealed class FontStyleConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType.Equals(typeof(FontStyle));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return default(FontStyle);
        }
        Enum.TryParse<FontStyle>(reader.Value.ToString(), true, out var fontStyle);
        return fontStyle;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToString());
    }
}
