using System;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// Reads a whole number that the JSON may hold as an integer, a fraction or a string (a fraction
/// is rounded), and writes it as an integer.
/// </summary>
internal sealed class IntegerConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType.Equals(typeof(int));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return 0;
        }
        return (int)Math.Round(Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture));
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        writer.WriteValue((int)value);
    }
}
