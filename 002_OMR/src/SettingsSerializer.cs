/*
 * Converts GlobalPageSettings to and from JSON with Json.NET. Both directions use the same
 * converter set: enums as strings, plus custom converters for writing systems, overflow actions,
 * base offsets and reference points.
 */
using System.Collections.Generic;
using Aspose.OMR.Generation;
using Newtonsoft.Json;

internal sealed class SettingsSerializer
{
    internal static string Serialize(GlobalPageSettings model)
    {
        return JsonConvert.SerializeObject(model, SetupJsonSerializer());
    }

    internal static GlobalPageSettings Deserialize(string json)
    {
        return JsonConvert.DeserializeObject<GlobalPageSettings>(json, SetupJsonSerializer());
    }

    /// <summary>
    /// Builds fresh settings on every call, so serialization and deserialization always use
    /// identical converters.
    /// </summary>
    static JsonSerializerSettings SetupJsonSerializer()
    {
        return new JsonSerializerSettings
        {
            Converters = new List<JsonConverter>
            {
                new Newtonsoft.Json.Converters.StringEnumConverter(),
                new WritingSystemConverter(),
                new OverflowActionJsonConverter(),
                new BaseOffsetConverter(),
                new ReferencePointsConverter()
            }
        };
    }
}
