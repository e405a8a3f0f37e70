using System;
using System.Reflection;
using System.Runtime.Serialization;

[RequiresRuntimeCode("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class ConverterResolver : JsonConverterFactoryBase
{
    public ConverterResolver()
    {
    }

    /// <summary>
    /// An unsupported object is one that should never be serialized/deserialized.
    /// </summary>
    public override bool IsUnsupportedType(Type type)
    {
        // Reflection members, serialization info, native-sized integers and delegates are never
        // serialized here.
        return typeof(MemberInfo).IsAssignableFrom(type) ||
            type == typeof(SerializationInfo) ||
            type == typeof(nint) ||
            type == typeof(nuint) ||
            typeof(Delegate).IsAssignableFrom(type);
    }

    /// <summary>
    /// Gets the JSON converter to use for the given type.
    /// </summary>
    public override JsonConverter CreateConverter(Type type, SerializationContext mwriter)
    {
        // The context is not used; the result depends on the type alone.
        return CreateGenericConverter(type, null);
    }

    /// <summary>
    /// Gets the JSON converter to use for the given type.
    /// </summary>
    internal static JsonConverter CreateGenericConverter(Type type, string headerString)
    {
        // The converter type is closed over the requested type and built through its public
        // constructor with a null header.
        return (JsonConverter)Activator.CreateInstance(typeof(UnsupportedTypeConverter<>).MakeGenericType(type), BindingFlags.Instance | BindingFlags.Public, null,
            new object[] { headerString }, null);
    }
}
