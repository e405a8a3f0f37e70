/*
 * Decides which types the JSON converter factory refuses. For every other type, it uses reflection
 * to create the generic converter woh<T> closed over that type.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;

[UnanalyzableCodeWarning("JSON serialization and deserialization might require types that cannot be statically analyzed and might need runtime code generation. Use System.Text.Json source generation for native AOT applications.")]
internal sealed class JsonConverterResolver : ConverterFactory2 {
    public JsonConverterResolver() {
    }

    /// <summary>
    /// Rejects reflection members, SerializationInfo, IntPtr, UIntPtr and any delegate type.
    /// </summary>
    public override bool IsUnsupportedType(Type type) => typeof(MemberInfo).IsAssignableFrom(type) || type == typeof(SerializationInfo) || type == typeof(IntPtr) || type == typeof(UIntPtr) || typeof(Delegate).IsAssignableFrom(type);

    /// <summary>
    /// The context is not consulted; every type gets a woh&lt;T&gt; with a null name.
    /// </summary>
    public override ElementHandle CreateConverter(Type type, ConvertContext context) => JsonConverterResolver.CreateGenericConverter(type, null);

    /// <summary>
    /// Needs a public instance constructor on woh&lt;T&gt; that takes one argument able to accept a
    /// string or null. Without one, Activator throws.
    /// </summary>
    internal static ElementHandle CreateGenericConverter(Type type, string name) => (ElementHandle)Activator.CreateInstance(typeof(woh<>).MakeGenericType(new Type[1]
    {
        type
    }), BindingFlags.Instance | BindingFlags.Public, (Binder)null, new object[1] {
        name
    }, (CultureInfo)null);
}
