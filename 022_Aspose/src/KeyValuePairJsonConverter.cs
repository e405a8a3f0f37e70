/*
 * Converts KeyValuePair values, nullable ones included, to and from JSON objects with a key
 * property and a value property. A cache builds one MemberAccessor per closed pair type, from the
 * type's two generic arguments and its (key, value) constructor. WriteJson reads both members
 * through that accessor and serializes each with its member type. ReadJson resolves contracts for
 * both member types, collects the properties in any order and builds the pair through the
 * constructor. Written names pass through the contract resolver when it is a JsonStringResolver,
 * and read names are matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class KeyValuePairJsonConverter : JsonConverterBase
{
    private static readonly string KeyPropertyName = StringTable.DecodeString(2109241180);
    private static readonly string ValuePropertyName = StringTable.DecodeString(2109655362);

    /// <summary>
    /// Maps each closed pair type to its accessor; CreateAccessor runs only for a type not yet
    /// cached.
    /// </summary>
    private static readonly ContractCache<Type, MemberAccessor> a = new ContractCache<Type, MemberAccessor>(new KeySelector<Type, MemberAccessor>(CreateAccessor));

    public KeyValuePairJsonConverter()
        : base()
    {
    }

    private static MemberAccessor CreateAccessor(Type left)
    {
        Type[] genericArguments = left.GetGenericArguments();
        Type keyType = genericArguments[0];
        Type valueType = genericArguments[1];

        // The constructor found here, taking key then value, is the one ReadJson later invokes
        // through Wrapper.
        return MemberAccessor.Create(left, (MethodBase)left.GetConstructor(new Type[] { keyType, valueType }),
            new String[] { KeyPropertyName, ValuePropertyName });
    }

    #region Methods Overrides
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }

        MemberAccessor classMetadataProvider = a.GetValue(value.GetType());
        JsonStringResolver resolver = serializer.ContractResolver as JsonStringResolver;

        writer.WriteStartObject();

        writer.WritePropertyName(resolver != null ? resolver.GetResolvedPropertyName(KeyPropertyName) : KeyPropertyName);
        serializer.Serialize(writer, classMetadataProvider.GetValue(value, KeyPropertyName), classMetadataProvider.GetMemberType(KeyPropertyName));
        writer.WritePropertyName(resolver != null ? resolver.GetResolvedPropertyName(ValuePropertyName) : ValuePropertyName);
        serializer.Serialize(writer, classMetadataProvider.GetValue(value, ValuePropertyName), classMetadataProvider.GetMemberType(ValuePropertyName));

        writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == Newtonsoft.Json.JsonToken.Null)
        {
            // A JSON null is accepted only when the target is Nullable; a plain KeyValuePair
            // throws.
            if (!NullableHelper.IsNullable(objectType))
                throw Newtonsoft.Json.JsonSerializationException.Create(reader, StringTable.DecodeString(2109241162));

            return null;
        }

        Object key = null;
        Object value = null;
        // Advances past the current token so the loop starts on the first property name; an empty
        // object ends the loop at once and yields a pair built from two nulls.
        reader.Read();

        // Nullable<KeyValuePair<,>> is unwrapped so the cache is keyed by the pair type itself.
        Type type = NullableHelper.IsNullable(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;

        MemberAccessor classMetadataProvider = a.GetValue(type);
        TypeMetadata keyContract = serializer.ContractResolver.Resolve(classMetadataProvider.GetMemberType(KeyPropertyName));
        TypeMetadata valueContract = serializer.ContractResolver.Resolve(classMetadataProvider.GetMemberType(ValuePropertyName));

        while (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
        {
            String propertyName = reader.Value.ToString();

            if (String.Equals(propertyName, KeyPropertyName, StringComparison.OrdinalIgnoreCase))
            {
                reader.GetJsonReader(keyContract, false);
                key = serializer.Deserialize(reader, keyContract.GetOriginalType());
            }
            else if (String.Equals(propertyName, ValuePropertyName, StringComparison.OrdinalIgnoreCase))
            {
                reader.GetJsonReader(valueContract, false);
                value = serializer.Deserialize(reader, valueContract.GetOriginalType());
            }
            else
            {
                reader.Skip();
            }

            // Moves to the next property name or to the end of the object, which stops the loop.
            reader.Read();
        }

        return classMetadataProvider.Wrapper.Invoke(new object[] { key, value });
    }

    public override bool CanConvert(Type objectType)
    {
        Type type = NullableHelper.IsNullable(objectType) ? Nullable.GetUnderlyingType(objectType) : objectType;

        return TypeReflectionExtensions.IsValueTypeOf(type) && TypeReflectionExtensions.IsGenericType(type) && type.GetGenericTypeDefinition() == typeof(KeyValuePair<,>);
    }
    #endregion
}
