using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Base JSON converter that creates the target object from the JSON object and then populates it.
/// </summary>
internal abstract class TypedJsonConverter<T> : JsonConverter
{
    /// <summary>
    /// Creates the instance to populate.
    /// </summary>
    protected abstract T CreateObject(Type objectType, JObject jObject);

    /// <inheritdoc/>
    public override bool CanConvert(Type objectType) => typeof(T).IsAssignableFrom(objectType);

    /// <inheritdoc/>
    public override bool CanWrite => false;

    /// <inheritdoc/>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        // The whole object is buffered first so that CreateObject can inspect its properties
        // before the instance exists.
        JObject jObject = JObject.Load(reader);
        T target = CreateObject(objectType, jObject);
        // A new reader over the buffered object is needed because the original reader has already
        // moved past it.
        serializer.Populate(jObject.CreateReader(), target);
        return target;
    }
}
