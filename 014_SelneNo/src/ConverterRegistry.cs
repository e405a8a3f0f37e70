using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Type surrogate.
/// </summary>
internal static class ConverterRegistry
{
    /// <summary>
    /// Store types info.
    /// </summary>
    private static readonly ConcurrentMap<Type, IBinarySerializer> TypeSurrogates;

    /// <summary>
    /// Property handlers whose properties are still being filled in.
    /// </summary>
    private static readonly Dictionary<Type, PropertySerializer> PendingSerializers = new Dictionary<Type, PropertySerializer>();

    /// <summary>
    /// Initializes static members of the <see cref="ConverterRegistry"/> class.
    /// </summary>
    static ConverterRegistry()
    {
        // The map must exist before RegisterPredefinedTypes, because the registrations store into
        // it.
        TypeSurrogates = new ConcurrentMap<Type, IBinarySerializer>();
        RegisterPredefinedTypes();
    }

    /// <summary>
    /// Handler delegate.
    /// </summary>
    /// <param name="obj">Object to serialize.</param>
    /// <param name="writer">Writer.</param>
    public delegate void WriteDelegate(object obj, BinaryWriter writer);

    /// <summary>
    /// Handler delegate.
    /// </summary>
    /// <param name="reader">Reader.</param>
    /// <returns>Restored object.</returns>
    public delegate object ReadDelegate(BinaryReader reader);

    /// <summary>
    /// Register new type surrogate.
    /// </summary>
    /// <typeparam name="T">Type to serialize.</typeparam>
    /// <param name="handler">Type handler.</param>
    public static void Register<T>(IBinarySerializer handler)
    {
        var type = typeof(T);
        // TryAdd keeps the first handler for a type. Later registrations for the same type are
        // ignored.
        TypeSurrogates.TryAdd(type, handler);
    }

    /// <summary>
    /// Register new type surrogate.
    /// </summary>
    /// <typeparam name="T">Type to serialize.</typeparam>
    /// <param name="serializeHandler">Serialize handler.</param>
    /// <param name="deserializeHandler">Deserialize handler.</param>
    public static void RegisterDelegates<T>(WriteDelegate serializeHandler, ReadDelegate deserializeHandler)
    {
        Register<T>(new DelegateSerializer(serializeHandler, deserializeHandler));
    }

    /// <summary>
    /// Get type surrogate.
    /// </summary>
    /// <param name="type">Type to use.</param>
    /// <returns>Type surrogate.</returns>
    public static IBinarySerializer Resolve(Type type)
    {
        // An enum resolves to the handler of its underlying type; for example, an int-backed enum
        // uses the int handler.
        if (type.IsEnum) // handle enmus as ints
        {
            return Resolve(Enum.GetUnderlyingType(type));
        }

        // IElementContainer types are serialized as their base type.
        if (TypeDefaults.ImplementsInterface(type, typeof(IElementContainer))) // handle element containers
        {
            return Resolve(type.BaseType);
        }

        if (TypeSurrogates.TryGetValue(type, out var handler))
        {
            return handler;
        }

        // Array and list handlers are built on first request and cached for later lookups.
        if (type.IsArray) // handle arrays
        {
            handler = CreateArraySerializer(type);
            TypeSurrogates.TryAdd(type, handler);
            return handler;
        }

        // Interfaces that are not generic lists have no handler and throw.
        if (type.IsInterface) // handle list and dictionaries
        {
            if (ObjectSerializer.IsGenericListType(type))
            {
                handler = CreateListSerializer(type);
                TypeSurrogates.TryAdd(type, handler);
                return handler;
            }

            throw new Exception(StringDecoder.DecodeString(312513287));
        }

        // handle properties
        lock (PendingSerializers)
        {
            if (TypeSurrogates.TryGetValue(type, out handler))
            {
                return handler;
            }

            if (PendingSerializers.TryGetValue(type, out var pending))
            {
                return pending;
            }

            var typeHandler = new PropertySerializer(type);
            // The handler is visible only to the building thread while its properties are filled
            // in, and is cached once they are.
            PendingSerializers.Add(type, typeHandler);

            // Two passes fix the order of properties. Writable properties without a serializable
            // type come first. Properties with a serializable type follow, whether or not they are
            // writable.
            foreach (var pi in ProxyTypeFactory.GetProperties(type))
            {
                if (pi.CanWrite && !ProxyTypeFactory.HasSerializableType(pi))
                {
                    typeHandler.AddProperty(pi);
                }
            }

            foreach (var pi in ProxyTypeFactory.GetProperties(type))
            {
                if (ProxyTypeFactory.HasSerializableType(pi))
                {
                    typeHandler.AddProperty(pi);
                }
            }

            TypeSurrogates.TryAdd(type, typeHandler);
            PendingSerializers.Remove(type);
            return typeHandler;
        }
    }

    /// <summary>
    /// Register predefined types.
    /// </summary>
    private static void RegisterPredefinedTypes()
    {
        BinarySerializers.RegisterSerializers();
        SerializerRegistration.RegisterSerializers();
        GraphicsSerializerRegistry.RegisterSerializers();
    }

    /// <summary>
    /// Create array handler.
    /// </summary>
    /// <param name="type">Array type.</param>
    /// <returns>Type handler.</returns>
    private static IBinarySerializer CreateArraySerializer(Type type)
    {
        return new ArrayValueSerializer(type);
    }

    /// <summary>
    /// Create interface handler.
    /// </summary>
    /// <param name="type">Interface type.</param>
    /// <returns>Type handler.</returns>
    private static IBinarySerializer CreateListSerializer(Type type)
    {
        // Only the first generic argument is used; for example, IList<int> maps to
        // BinaryStreamList<int>. Both static methods are looked up once and invoked by reflection
        // on each call.
        var type1 = type.GetGenericArguments()[0];
        var typeListH = typeof(BinaryStreamList<>).MakeGenericType(type1);
        var typeListHandlerInstance = typeListH.GetMethod(StringDecoder.DecodeString(312513236), BindingFlags.Static | BindingFlags.Public);
        var typeListSerializeHandlerInstance = typeListH.GetMethod(StringDecoder.DecodeString(312513220), BindingFlags.Static | BindingFlags.Public);
        return new DelegateSerializer(
            (obj, writer) =>
            {
                var serInst = typeListSerializeHandlerInstance;
                serInst.Invoke(null, new object[] { obj, writer });
            },
            reader =>
            {
                var serInst = typeListHandlerInstance;
                return serInst.Invoke(null, new object[] { reader });
            });
    }
}
