/*
 * Read-only JSON converter base: a subclass supplies Create, and reading returns null for a JSON
 * null token. Otherwise it builds an instance for the requested type, rejects a null result and
 * passes the instance with the reader to settings.clue. Writing always throws
 * NotSupportedException.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;

[ByteValue(1)]
[DataTag(0)]
abstract class CreatorConverter<[DataTag(2)] T> : JsonConverterBase
{
    public abstract T Create(Type objectType);

    protected CreatorConverter()
    {
    }

    public override void acmu(JsonWriter writer, [DataTag(2)] object value, FormatterSettingsBase settings)
    {
        throw new NotSupportedException(StringTable.GetString(1523550026));
    }

    [return: DataTag(2)]
    public override object acmv(JsonReader reader, Type objectType, [DataTag(2)] object existingValue, FormatterSettingsBase settings)
    {
        if (reader.ajvr() == JsonToken.Null)
        {
            return null;
        }
        T created = Create(objectType);
        if (created == null)
        {
            throw new JsonSerializationException(StringTable.GetString(1523550195));
        }
        settings.clue(reader, (object)created);
        return created;
    }

    public override bool acmw(Type objectType)
    {
        // Accepts T itself and any type assignable to T.
        return typeof(T).IsAssignableFrom(objectType);
    }

    [SpecialName]
    public override bool afaa()
    {
        return false;
    }
}
