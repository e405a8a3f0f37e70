/*
 * Generic base that routes the object-typed converter calls to typed abstract overloads for T0,
 * checking types before it casts.
 */
using System;

internal abstract class TypedJsonConverter<T0> : JsonConverterBase
{
    public abstract void WriteJson(JsonWriter writer, T0 value, FormatterSettingsBase serializer);

    public abstract T0 ReadJson(JsonReader reader, System.Type objectType, T0 existingValue, bool hasExistingValue, FormatterSettingsBase serializer);

    protected TypedJsonConverter() : base()
    {
    }

    public sealed override void WriteJson(JsonWriter writer, object value, FormatterSettingsBase serializer)
    {
        // A non-null value must be a T0. Null passes only when TypeHelper.djjf accepts typeof(T0).
        // Otherwise a serialization exception naming T0 is thrown.
        if (!(value != null ? value is T0 : TypeHelper.djjf(typeof(T0))))
        {
            throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format(StringTable.GetString(1523563459), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(T0)));
        }

        this.WriteJson(writer, (T0)value, serializer);
    }

    public sealed override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, FormatterSettingsBase serializer)
    {
        // A non-null existing value of another type is rejected. Null becomes default(T0) with
        // hasExistingValue false, so for a value type such as int the callee receives 0 but can
        // still tell that no value was present.
        bool isNull = existingValue == null;
        if (!isNull && !(existingValue is T0))
        {
            throw new Newtonsoft.Json.JsonSerializationException(StringHelper.Format(StringTable.GetString(1523563400), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(T0)));
        }

        TypedJsonConverter<T0> converter = this;
        JsonReader jsonReader = reader;
        System.Type type = objectType;
        T0 typedValue;
        if (!isNull)
        {
            typedValue = (T0)existingValue;
        }
        else
        {
            T0 defaultValue;
            defaultValue = default(T0);
            typedValue = defaultValue;
        }

        return converter.ReadJson(jsonReader, type, typedValue, !isNull, serializer);
    }

    public sealed override bool CanConvert(System.Type objectType)
    {
        // Also accepts subclasses of T0 and types that implement it.
        return typeof(T0).IsAssignableFrom(objectType);
    }
}
