/*
 * Newtonsoft.Json converter that maps WritingSystem values to and from lowercase names. ReadJson
 * accepts only a JSON string, lowercases it, and builds Western or one of five other scripts. The
 * "reversed" form of a script name passes true to that script's constructor, and the plain form
 * passes false. WriteJson picks the name from the runtime type, choosing the reversed form when
 * GetNativeDigits returns true.
 */
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.WritingSystems;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;

internal sealed class WritingSystemConverter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType.Equals(typeof(WritingSystem));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        JToken token = JToken.Load(reader);
        // Numbers, objects, arrays, nulls and any other non-string tokens are rejected with
        // InvalidConfigurationException.
        if (token.Type != JTokenType.String)
        {
            throw new InvalidConfigurationException($"Unexpected Json value type {token.Type}");
        }
        // The name is matched case-insensitively, so "Arabic" and "ARABIC" both give
        // Arabic(false), and "ReversedHebrew" gives Hebrew(true).
        string s = reader.Value.ToString().ToLowerInvariant();
        switch(s)
        {
            case "western":
            {
                return new Western();
            }
            case "arabic":
            {
                return new Arabic(false);
            }
            case "reversedarabic":
            {
                return new Arabic(true);
            }
            case "persian":
            {
                return new Persian(false);
            }
            case "reversedpersian":
            {
                return new Persian(true);
            }
            case "hebrew":
            {
                return new Hebrew(false);
            }
            case "reversedhebrew":
            {
                return new Hebrew(true);
            }
            case "urdu":
            {
                return new Urdu(false);
            }
            case "reversedurdu":
            {
                return new Urdu(true);
            }
            case "bengali":
            {
                return new Bengali(false);
            }
            case "reversedbengali":
            {
                return new Bengali(true);
            }
            // An unmatched name throws, and the message quotes the lowercased name.
            default:
            {
                throw new InvalidConfigurationException("Unknow writing system name: " + s);
            }
        }
    }

    /// <summary>
    /// For each script, the reversed check comes before the plain check, because the plain type
    /// test alone would also match a value whose GetNativeDigits is true.
    /// </summary>
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Western has no reversed form, so its GetNativeDigits is not consulted.
        if (value is Western)
        {
            writer.WriteValue("western");
        }
        else if (value is Arabic arabic && arabic.GetNativeDigits())
        {
            writer.WriteValue("reversedarabic");
        }
        else if (value is Arabic)
        {
            writer.WriteValue("arabic");
        }
        else if (value is Persian persian && persian.GetNativeDigits())
        {
            writer.WriteValue("reversedpersian");
        }
        else if (value is Persian)
        {
            writer.WriteValue("persian");
        }
        else if (value is Hebrew hebrew && hebrew.GetNativeDigits())
        {
            writer.WriteValue("reversedhebrew");
        }
        else if (value is Hebrew)
        {
            writer.WriteValue("hebrew");
        }
        else if (value is Urdu urdu && urdu.GetNativeDigits())
        {
            writer.WriteValue("reversedurdu");
        }
        else if (value is Urdu)
        {
            writer.WriteValue("urdu");
        }
        else if (value is Bengali bengali && bengali.GetNativeDigits())
        {
            writer.WriteValue("reversedbengali");
        }
        else if (value is Bengali)
        {
            writer.WriteValue("bengali");
        }
        else
        {
            // Any type other than the six listed throws, and the message names the runtime type.
            throw new InvalidConfigurationException($"Unknown writing system type: {value.GetType()}");
        }
    }
}
