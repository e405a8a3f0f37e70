/*
 * Caches frequently used reflection Type objects and this assembly, and tests whether a type is
 * Nullable<T>.
 */
using System;
using System.Reflection;

internal static class TypeReflection
{
	public static readonly Type ObjectType = typeof(object);

	public static readonly Type NullableDefinition = typeof(Nullable<>);

	public static readonly Type EnumBaseType = typeof(Enum);

	public static readonly Type ValueBaseType = typeof(ValueType);

	public static readonly Assembly DeclaringAssembly = typeof(TypeReflection).Assembly;

	/// <summary>
	/// Only generic types can match, so typeof(int?) gives true while int and List&lt;int&gt; give
	/// false.
	/// </summary>
	public static bool IsNullableType(Type type)
	{
		if (type.IsGenericType)
		{
			return type.GetGenericTypeDefinition() == NullableDefinition;
		}
		return false;
	}
}
