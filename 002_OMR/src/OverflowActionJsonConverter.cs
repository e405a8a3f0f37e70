using System;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.OverflowActions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Writes an OverflowAction as a lowercase name string; null writes the same as NoClip.
/// </summary>
internal sealed class OverflowActionJsonConverter : JsonConverter
{
    public OverflowActionJsonConverter() { }

    #region Methods

    public override bool CanConvert(Type type) => type.Equals(typeof(OverflowAction));

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        var item = JToken.Load(reader);
        // Only JSON strings are accepted; any other token type is a configuration error.
        if (item.Type != JTokenType.String) throw new InvalidConfigurationException($"{StringResolver.Lookup(-1098457809)}{item.Type}");
        // Reading is case-insensitive because the value is lowercased before it is matched.
        var s = reader.Value.ToString().ToLowerInvariant();
        // An empty or whitespace value falls back to NoClip.
        if (string.IsNullOrWhiteSpace(s))
            return new NoClip();
        return ParseOverflowAction(s);
    }

    internal static OverflowAction ParseOverflowAction(string value)
    {
        if (value == StringResolver.Lookup(-1098458013))
            return new NoClip();

        if (value == StringResolver.Lookup(-1098457994))
            return new Wrap();

        if (value == StringResolver.Lookup(-1098457989))
            return new Clip();

        // Unknown names throw and never fall back to a default.
        throw new InvalidConfigurationException("Unable to deserialize the Overflow action type '" + value + "'.");
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        switch (value)
        {
            case null:
            case NoClip _:
                writer.WriteValue(StringResolver.Lookup(-1098458013));
                return;

            case Wrap _:
                writer.WriteValue(StringResolver.Lookup(-1098457994));
                return;

            case Clip _:
                writer.WriteValue(StringResolver.Lookup(-1098457989));
                return;

            default:
                throw new InvalidConfigurationException($"Unable to serialize the Overflow action type: {value.GetType()}");
        }
    }

    #endregion
}
