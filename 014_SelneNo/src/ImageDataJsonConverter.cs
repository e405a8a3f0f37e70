/// <summary>
/// Serializes ImageData through the value returned by bqiq, as an object id for a JsonTreeWriter
/// and as a plain value for any other writer, and reads it back from a JSON bytes token.
/// </summary>
internal sealed class ImageDataJsonConverter : JsonConverterBase
{
    public ImageDataJsonConverter()
    {
        /* Empty stub */
    }

    public override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase settings)
    {
        ImageData data = (ImageData)value;

        JsonTreeWriter treeWriter = (object)writer as JsonTreeWriter;
        if (treeWriter != null)
        {
            treeWriter.WriteObjectId(data.bqiq());
            return;
        }

        writer.WriteValue(data.bqiq());
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, FormatterSettingsBase settings)
    {
        // Any token other than Bytes fails with a JsonSerializationException naming the token
        // found.
        if (reader.ajvr() != Newtonsoft.Json.JsonToken.Bytes)
        {
            throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format(StringTable.GetString(1523550056), System.Globalization.CultureInfo.InvariantCulture, reader.ajvr()));
        }

        return new ImageData((byte[])reader.pzb());
    }

    public override bool CanConvert(System.Type objectType)
    {
        // Exact type match only; subclasses of ImageData are not claimed.
        return objectType == typeof(ImageData);
    }
}
