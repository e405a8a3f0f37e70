/*
 * Turns typed values into bytes and back through a Binding that a TypeHandlerResolver picks for
 * the static type T. Serialize and Deserialize check their arguments first, so those exceptions
 * reach the caller as they are. Binding lookup and the actual write or read run inside a try
 * block, and any failure there comes back as a plain Exception with the original as its inner
 * exception. When no resolver is passed, GetBinding builds one from the shared default. That
 * resolver is then handed on to the binding.
 */
using System;
using System.IO;

internal static class BinarySerializer2
{
    /// <summary>
    /// A single shared instance, returned by GetDefaultOptions and used as the base for every
    /// resolver CreateResolver builds.
    /// </summary>
    private static readonly TypeHandlerResolver defaultResolver = new TypeHandlerResolver();

    internal static TypeHandlerResolver GetDefaultOptions()
    {
        return defaultResolver;
    }

    internal static void Serialize<T>(Stream stream, T value, TypeHandlerResolver resolver)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561590));
        }

        if ((object)value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561569));
        }

        if (!stream.CanWrite)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923561628));
        }

        Type type = typeof(T);
        try
        {
            // resolver is passed by ref, so a null argument becomes the resolver GetBinding
            // created, and that same resolver goes to the binding's write call.
            Binding binding = GetBinding(type, ref resolver);
            using BinaryWriter writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true);
            binding.__n4593e165cc47a2156b3572d5(writer, value, resolver);
        }
        catch (Exception innerException)
        {
            throw new Exception(ResourceStrings2.GetString(-923561628), innerException);
        }
    }

    internal static T Deserialize<T>(Stream stream, TypeHandlerResolver resolver)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561661));
        }

        if (!stream.CanRead)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923561656));
        }

        Type type = typeof(T);
        try
        {
            Binding binding = GetBinding(type, ref resolver);
            using BinaryReader reader = new BinaryReader(stream, System.Text.Encoding.UTF8, leaveOpen: true);
            // The cast to T happens inside the try, so a result of the wrong type is also wrapped
            // in the outer Exception.
            return (T)binding.__n766e5e3d94fc7ff671ee94ff(reader, type, resolver);
        }
        catch (Exception innerException)
        {
            throw new Exception(ResourceStrings2.GetString(-923561674), innerException);
        }
    }

    internal static byte[] SerializeToBytes<T>(T value, TypeHandlerResolver resolver)
    {
        if ((object)value == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561707));
        }

        using MemoryStream memoryStream = new MemoryStream();
        Serialize(memoryStream, value, resolver);
        // Builds the stream in memory and returns exactly the bytes written, with no separate
        // length prefix added here.
        return memoryStream.ToArray();
    }

    private static Binding GetBinding(Type type, ref TypeHandlerResolver resolver)
    {
        if (type == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923561233));
        }

        // A resolver made here is not cached; each call with a null resolver builds a new one from
        // the default options.
        resolver ??= CreateResolver(type);

        Binding binding = resolver.Resolve(type);
        if (binding == null)
        {
            // Thrown inside the callers' try blocks, so it reaches the caller as the inner
            // exception, with the type's full name appended to the message.
            throw new InvalidOperationException(ResourceStrings2.GetString(-923561228) + type.FullName);
        }

        return binding;
    }

    private static TypeHandlerResolver CreateResolver(Type type)
    {
        return WljExtensions.WrapWithFlag(GetDefaultOptions(), true).Exclude(type).Build();
    }
}
