/*
 * Supplies JSON converters for two generic value-type families, IStream<T> and Filter<T>.
 * CanConvert screens the type, then CreateConverter uses reflection to build a converter closed
 * over the same element type.
 */
using System;

[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class JsonConverterFactory : JsonConverterFactoryBase
{
    public override bool CanConvert(Type type) {
        // Only closed generic structs pass, so GetGenericTypeDefinition below cannot throw on a
        // non-generic type.
        if (!type.IsGenericType || !type.IsValueType)
            return false;
        Type definition = type.GetGenericTypeDefinition();
        return definition == typeof(IStream< >) || definition == typeof(Filter< >);
    }

    public override JsonConverter CreateConverter(Type type, SerializationContext context) {
        // Relies on CanConvert having passed: any definition other than IStream<> falls to
        // ListSerializer<>, so Filter<int> yields ListSerializer<int>.
        Type converterType = type.GetGenericTypeDefinition() == typeof(IStream< >) ? typeof(dqp< >) : typeof(ListSerializer< >);
        Type argument = type.GetGenericArguments()[0];
        return (JsonConverter)Activator.CreateInstance(converterType.MakeGenericType(argument));
    }
}
