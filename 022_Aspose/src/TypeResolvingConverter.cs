/*
 * JSON converter base that only reads. Writing throws NotSupportedException. For a non-null token
 * it asks the subclass for an instance of the target type and has the serializer fill it. It
 * accepts any type assignable to T.
 */
using System;

internal abstract class TypeResolvingConverter<T> : JsonConverterBase {
    public abstract T ResolveType(Type objectType);
    public override void hkz(JsonWriter writer, object value, JsonSerializer serializer) {
        throw new NotSupportedException(StringTable.DecodeString(2109239604));
    }
    public override object hkz(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        // A JSON null returns null without calling ResolveType, while a null from ResolveType
        // throws JsonSerializationException.
        if (reader.lwx() == Newtonsoft.Json.JsonToken.Null) {
            return null;
        }
        T target = ResolveType(objectType);
        if (target == null) {
            throw new Newtonsoft.Json.JsonSerializationException(StringTable.DecodeString(2109239679));
        }
        serializer.hak(reader, target);
        return target;
    }
    public override bool hkz(Type objectType) {
        return typeof(T).IsAssignableFrom(objectType);
    }
    public override bool CanWrite {
        get {
            return false;
        }
    }
}
