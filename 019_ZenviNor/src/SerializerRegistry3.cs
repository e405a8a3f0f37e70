/*
 * Maps CLR types to binary serializers and fills a shared cache on first use. The static
 * constructor runs three registries' RegisterSerializers calls. GetConverter then resolves a type
 * by rules tried in order and caches what it builds: arrays get an ArrayFormatter, generic list
 * interfaces get a reflection-based list serializer, and other types get a PropertySerializer
 * built from their properties under a lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal static class SerializerRegistry3
{
	private static readonly SyncDictionary<Type, IBinarySerializer> serializers;

	// Property serializers whose properties are still being added.
	private static readonly Dictionary<Type, PropertySerializer> pendingSerializers = new Dictionary<Type, PropertySerializer>();

	static SerializerRegistry3()
	{
		serializers = new SyncDictionary<Type, IBinarySerializer>();
		RegisterAll();
	}

	public static void Register<T>(IBinarySerializer serializer)
	{
		Type type = typeof(T);
		serializers.TryAdd(type, serializer);
	}

	public static void RegisterHandlers<T>(ValueWriter writer, ValueReader reader)
	{
		Register<T>(new CallbackSerializer(writer, reader));
	}

	/// <summary>
	/// Enums resolve to their underlying type, and IElementCollection types resolve to their base
	/// type. For an enum backed by int, the int serializer is returned.
	/// </summary>
	public static IBinarySerializer GetConverter(Type type)
	{
		if (type.IsEnum)
		{
			return GetConverter(Enum.GetUnderlyingType(type));
		}
		if (InstanceCache.HasInterface(type, typeof(IElementCollection)))
		{
			return GetConverter(type.BaseType);
		}
		IBinarySerializer serializer;
		if (serializers.TryGetValue(type, out serializer))
		{
			return serializer;
		}
		if (type.IsArray)
		{
			serializer = CreateArraySerializer(type);
			serializers.TryAdd(type, serializer);
			return serializer;
		}
		if (type.IsInterface)
		{
			if (TypedValueSerializer.IsGenericListType(type))
			{
				serializer = CreateListSerializer(type);
				serializers.TryAdd(type, serializer);
				return serializer;
			}
			// Any other interface has no serializer and raises an exception.
			throw new Exception(ResourceStrings2.GetString(-923689031));
		}
		lock (pendingSerializers)
		{
			// The cache is checked again under the lock, because another thread may have cached
			// the type after the first lookup.
			if (serializers.TryGetValue(type, out serializer))
			{
				return serializer;
			}
			PropertySerializer pending;
			if (pendingSerializers.TryGetValue(type, out pending))
			{
				return pending;
			}
			// The serializer is visible only to the building thread while its properties are
			// added, so a type that refers to itself finds it instead of recursing without end.
			// It is cached once they are all added.
			var propertySerializer = new PropertySerializer(type);
			pendingSerializers.Add(type, propertySerializer);
			// Writable properties that the emitter does not mark serializable are added first,
			// then serializable ones, so properties join the serializer in that order.
			foreach (PropertyInfo property in PropertyProxyEmitter.GetProperties(type))
			{
				if (property.CanWrite && !PropertyProxyEmitter.IsSerializableProperty(property))
				{
					propertySerializer.AddProperty(property);
				}
			}
			foreach (PropertyInfo property in PropertyProxyEmitter.GetProperties(type))
			{
				if (PropertyProxyEmitter.IsSerializableProperty(property))
				{
					propertySerializer.AddProperty(property);
				}
			}
			serializers.TryAdd(type, propertySerializer);
			pendingSerializers.Remove(type);
			return propertySerializer;
		}
	}

	private static void RegisterAll()
	{
		SerializerRegistry4.RegisterSerializers();
		SerializerRegistry.RegisterSerializers();
		SerializerRegistry5.RegisterSerializers();
	}

	private static IBinarySerializer CreateArraySerializer(Type type)
	{
		return new ArrayFormatter(type);
	}

	/// <summary>
	/// Closes BinaryStreamList&lt;&gt; over the interface's first generic argument, so
	/// IList&lt;int&gt; uses BinaryStreamList&lt;int&gt;. Its two public static methods, found by
	/// name, are then called through reflection.
	/// </summary>
	private static IBinarySerializer CreateListSerializer(Type type)
	{
		ReflectionPair pair = new ReflectionPair();
		Type listType = typeof(BinaryStreamList<>).MakeGenericType(new Type[] {type.GetGenericArguments()[0]});
		pair.writeMethod = listType.GetMethod(ResourceStrings2.GetString(-923689096), BindingFlags.Public | BindingFlags.Static);
		pair.readMethod = listType.GetMethod(ResourceStrings2.GetString(-923689144), BindingFlags.Static | BindingFlags.Public);
		return new CallbackSerializer(new ValueWriter(pair.Write), new ValueReader(pair.Read));
	}

	private sealed class ReflectionPair
	{
		public MethodInfo writeMethod;
		public MethodInfo readMethod;

		internal void Write(object value, BinaryWriter writer)
		{
			writeMethod.Invoke(null, new object[] {value, writer});
		}

		internal object Read(BinaryReader reader)
		{
			return readMethod.Invoke(null, new object[] {reader});
		}
	}

	public delegate void ValueWriter(object value, BinaryWriter writer);

	public delegate object ValueReader(BinaryReader reader);
}
