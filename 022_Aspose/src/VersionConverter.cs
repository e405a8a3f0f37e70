/*
 * Converts System.Version to and from JSON. The writer emits a null token for null, the version's
 * ToString text for a Version, and throws for any other value. The reader switches on
 * reader.lwx(): a Null token gives null, a String is parsed by the Version constructor, and any
 * other token throws JsonSerializationException. hkz(Type) accepts only System.Version.
 */
using System;

internal sealed class VersionConverter : JsonConverterBase {
    public VersionConverter() {
    }

    public override void hkz(JsonWriter writer, object value, JsonSerializer serializer) {
        if (value == null) {
            writer.iui();
            return;
        }

        if (value is System.Version version) {
            writer.iuk(version.ToString());
            return;
        }

        throw new Newtonsoft.Json.JsonSerializationException(StringTable.DecodeString(2109240377));
    }

    public override object hkz(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer) {
        switch (reader.lwx()) {
            case Newtonsoft.Json.JsonToken.Null:
                return null;
            case Newtonsoft.Json.JsonToken.String: {
                try {
                    return new System.Version((string)reader.lwx());
                } catch (System.Exception inner) {
                    throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240413), System.Globalization.CultureInfo.InvariantCulture, reader.lwx()), inner);
                }
            }
            default:
                throw Newtonsoft.Json.JsonSerializationException.aoro(reader, KeyComparisons.pyr(StringTable.DecodeString(2109240421), System.Globalization.CultureInfo.InvariantCulture, reader.lwx(), reader.lwx()));
        }
    }

    public override bool hkz(System.Type objectType) {
        return objectType == typeof(System.Version);
    }
}
