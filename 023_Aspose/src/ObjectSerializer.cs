/*
 * Writes an object as a leading flag, then a flag saying whether a type name follows, then that
 * optional assembly-qualified name, then the payload of the serializer chosen for the type;
 * ReadObject consumes the same fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static class ObjectSerializer
{
	public static void WriteObject(object value, Type declaredType, BinaryWriter writer)
	{
		bool flag = DefaultValues.d(value, declaredType);
		writer.Write(flag);
		if (flag)
		{
			// A true first flag ends the record here, and ReadObject mirrors this.
			return;
		}

		Type type = value.GetType();
		bool flag2 = type != declaredType;
		if (flag2 && IsGenericListType(declaredType))
		{
			// For IList<T> declarations the declared type is used instead, so no type name is
			// written.
			type = declaredType;
			flag2 = false;
		}

		if (flag2 && DefaultValues.d(type, typeof(IStateful)))
		{
			type = type.BaseType;
			flag2 = type != declaredType;
		}

		writer.Write(flag2);
		if (flag2)
		{
			writer.Write(type.AssemblyQualifiedName);
		}

		SerializerLookup.d(type).Serialize(value, writer);
	}

	public static object ReadObject(Type declaredType, BinaryReader reader, MemoryBudget budget)
	{
		if (reader.ReadBoolean())
		{
			return DefaultValues.d(declaredType);
		}

		Type type;
		if (reader.ReadBoolean())
		{
			string typeName = reader.ReadString();
			type = Type.GetType(typeName);
			// A name that fails to resolve, or whose type can't be assigned to declaredType, is
			// rejected before any payload is read.
			if (type == null || !declaredType.IsAssignableFrom(type))
			{
				throw new InvalidDataException("Type '" + typeName + "' is not compatible with " + declaredType.FullName + ".");
			}
		}
		else
		{
			type = declaredType;
		}

		ISerializer serializer = SerializerLookup.d(type);
		if (serializer is IContextAware)
		{
			((IContextAware)(object)serializer).d(budget);
		}

		return serializer.Deserialize(reader);
	}

	public static object ReadObject(Type declaredType, BinaryReader reader)
	{
		return ReadObject(declaredType, reader, (MemoryBudget)null);
	}

	public static bool IsGenericListType(Type type)
	{
		return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>);
	}
}
