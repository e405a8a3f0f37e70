/*
 * Converts DataValue to and from JSON. Writing hands a non-null value to the value itself and
 * writes null for null. Reading dispatches on the current token to a primitive, object or array
 * converter. Each converter and the instance are created lazily on first request and then reused.
 * CreateValue builds values from a PrimitiveReader by the same kind of token dispatch.
 */
using System;

internal sealed class JsonValueConverter : ElementReader2<DataValue>
{
    private static JsonValueConverter instance;
    private static ObjectJsonConverter arrayConverter;
    private static ObjectJsonConverter2 objectConverter;
    private static PrimitiveJsonConverter primitiveConverter;

    public JsonValueConverter() { }

    public static JsonValueConverter GetInstance() => instance ?? (instance = new JsonValueConverter());

    public static ObjectJsonConverter GetArrayConverter() => arrayConverter ?? (arrayConverter = new ObjectJsonConverter());

    public static ObjectJsonConverter2 GetObjectConverter() => objectConverter ?? (objectConverter = new ObjectJsonConverter2());

    public static PrimitiveJsonConverter GetPrimitiveConverter() => primitiveConverter ?? (primitiveConverter = new PrimitiveJsonConverter());

    public override void WriteJson(ValueWriter writer, DataValue value, SerializationContext context)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }

        value.SetValue(writer, context);
    }

    /// <summary>
    /// Booleans, strings and numbers share the primitive converter. Null tokens give a null
    /// reference, and any other token throws LayoutException2.
    /// </summary>
    public override DataValue ReadJson(ref Reader2 reader, Type type, SerializationContext context)
    {
        switch (reader.GetTokenType())
        {
            case ValueKind2.True:
            case ValueKind2.False:
            case ValueKind2.String:
            case ValueKind2.Number:
                return GetPrimitiveConverter().ReadJson(ref reader, type, context);

            case ValueKind2.StartObject:
                return GetObjectConverter().ReadJson(ref reader, type, context);

            case ValueKind2.StartArray:
                return GetArrayConverter().ReadJson(ref reader, type, context);

            case ValueKind2.Null:
                return null;

            default:
                throw new LayoutException2();
        }
    }

    /// <summary>
    /// Objects become DataMap, arrays become DataArray, and null becomes a null reference. Every
    /// other token is wrapped in NullableValueWrapper, and the flag is passed unchanged to each.
    /// </summary>
    public static DataValue CreateValue(PrimitiveReader reader, DebugFlag? flag)
    {
        switch (reader.GetTokenType())
        {
            case JsonTokenType.Object:
                return new DataMap(reader, flag);

            case JsonTokenType.Array:
                return new DataArray(reader, flag);

            case JsonTokenType.Null:
                return null;

            default:
                return new NullableValueWrapper(reader, flag);
        }
    }

    internal override ConfigNode GetSchemaInfo(SchemaContext context) => ConfigNode.CreateDefault();
}
