/*
 * Resolves converters for the generic value types ArrayRange<T> and ArraySpan<T>. IsSupportedType
 * accepts only those two. CreateTypeInfo uses reflection to build ListConverter3<T> or
 * ArraySpanConverter<T> with the same element type.
 */
using System;

[LookupName("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class GenericValueTypeResolver : TypeResolverBase
{
    public GenericValueTypeResolver()
    {
    }


    public override bool IsSupportedType(Type type)
    {
        // Non-generic and reference types are rejected here, before GetGenericTypeDefinition,
        // which throws for non-generic types.
        if (!type.IsGenericType || !type.IsValueType)
        {
            return false;
        }

        Type definition = type.GetGenericTypeDefinition();
        return definition == typeof(ArrayRange<>) || definition == typeof(ArraySpan<>);
    }

    public override ValueConverter2 CreateTypeInfo(Type type, SerializationContext context)
    {
        // Any definition other than ArrayRange<> maps to ArraySpanConverter<>, so callers check
        // IsSupportedType first.
        Type converterType = type.GetGenericTypeDefinition() == typeof(ArrayRange<>) ? typeof(ListConverter3<>) : typeof(ArraySpanConverter<>);
        Type elementType = type.GetGenericArguments()[0];
        return (ValueConverter2)Activator.CreateInstance(converterType.MakeGenericType(elementType));
    }
}
