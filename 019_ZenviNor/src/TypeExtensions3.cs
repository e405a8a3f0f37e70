/*
 * Wraps TypeInfo lookups and adds an interface test over the whole inheritance chain.
 */
using System;
using System.Reflection;

internal static class TypeExtensions3
{
	public static bool IsGeneric(this Type obj)
	{
		return obj.GetTypeInfo().IsGenericType;
	}

	public static Type GetBaseType(this Type obj)
	{
		return obj.GetTypeInfo().BaseType;
	}

	public static bool IsEnumType(this Type obj)
	{
		return obj.GetTypeInfo().IsEnum;
	}

	/// <summary>
	/// Checks obj and each base type, recursing into every interface found; a null obj gives false.
	/// </summary>
	public static bool ImplementsInterface(this Type obj, Type interfaceType)
	{
		Type type = obj;
		while (type != null)
		{
			foreach (Type type2 in type.GetInterfaces())
			{
				if (type2 == interfaceType || ImplementsInterface(type2, interfaceType))
				{
					return true;
				}
			}
			type = type.GetBaseType();
		}
		return false;
	}
}
