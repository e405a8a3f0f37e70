/*
 * Static reflection helpers over Type, MemberInfo and arrays. The static constructor fills three
 * lookup tables for a fixed set of 17 primitive-like structs: each type to its nullable form, each
 * nullable form back to the type, and each type to its boxed default. Most other methods are thin
 * wrappers over System.Reflection. BuildArguments turns a method or constructor signature into
 * ArgumentAttribute entries through ParamSpecFactory, and rejects signatures that the by-ref,
 * pointer or ref-like checks flag. The ref-like check relies on a Type property found by name once
 * at start-up, and it answers false wherever that property is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

internal sealed partial class ReflectionTypeHelper
{
	/// <summary>
	/// Keyed by the plain struct type, so int maps to int?.
	/// </summary>
	private static readonly Dictionary<Type, Type> nullableTypes;
	/// <summary>
	/// Keyed by the nullable form, so int? maps back to int.
	/// </summary>
	private static readonly Dictionary<Type, Type> underlyingTypes;
	/// <summary>
	/// Holds the boxed default(T) for each registered struct, such as 0 for int.
	/// </summary>
	private static readonly Dictionary<Type, object> defaultValues;
	/// <summary>
	/// Getter of a Type property looked up by name; it is null when the running framework has no
	/// such property.
	/// </summary>
	private static readonly MethodInfo refLikeGetter;

	private ReflectionTypeHelper()
	{
	}

	static ReflectionTypeHelper()
	{
		// The tables must exist before the Register calls below write into them.
		nullableTypes = new Dictionary<Type, Type>();
		underlyingTypes = new Dictionary<Type, Type>();
		defaultValues = new Dictionary<Type, object>();
		refLikeGetter = FindRefLikeGetter();
		Register<bool>();
		Register<char>();
		Register<byte>();
		Register<short>();
		Register<int>();
		Register<long>();
		Register<sbyte>();
		Register<ushort>();
		Register<uint>();
		Register<ulong>();
		Register<float>();
		Register<double>();
		Register<decimal>();
		Register<DateTime>();
		Register<DateTimeOffset>();
		Register<TimeSpan>();
		Register<Guid>();
	}

	/// <summary>
	/// Adds T to all three tables. Registering the same T twice overwrites it with equal values and
	/// does not throw, because indexer assignment is used.
	/// </summary>
	private static void Register<T>() where T : struct
	{
		nullableTypes[typeof(T)] = typeof(T?);
		underlyingTypes[typeof(T?)] = typeof(T);
		defaultValues[typeof(T)] = default(T);
	}

	internal static string GetSafeFullName(Type type)
	{
		string fullName = type.FullName;
		// Only names for which StringHelper.dwlf reports true are rewritten. '+' is the reflection
		// separator for nested types and Type.Delimiter is '.', so Outer+Inner becomes
		// Outer.Inner.
		if (!StringHelper.dwlf(fullName))
		{
			return fullName;
		}
		return fullName.Replace('+', Type.Delimiter);
	}

	internal static bool IsSealedType(Type type)
	{
		return type.IsSealed;
	}

	internal static bool IsEnumType(Type type)
	{
		return type.IsEnum;
	}

	internal static bool IsStructType(Type type)
	{
		return type.IsValueType;
	}

	/// <summary>
	/// Only the registered non-nullable structs match; int? gives false because the table is keyed
	/// by int.
	/// </summary>
	internal static bool HasNullablePair(Type type)
	{
		return nullableTypes.ContainsKey(type);
	}

	internal static bool IsEnumerableType(Type type)
	{
		// Only the non-generic IEnumerable itself or a constructed IEnumerable<T> counts.
		// List<int> gives false because the check compares the type's own generic definition and
		// ignores its interfaces.
		if (!(type == typeof(IEnumerable)))
		{
			return IsGenericOf(type, typeof(IEnumerable<>));
		}
		return true;
	}

	internal static bool IsNullableValueType(Type type)
	{
		if (!type.IsValueType)
		{
			return false;
		}
		return IsGenericOf(type, typeof(Nullable<>));
	}

	/// <summary>
	/// The IsGenericType check comes first because GetGenericTypeDefinition throws on non-generic
	/// types.
	/// </summary>
	private static bool IsGenericOf(Type type, Type genericDefinition)
	{
		if (!type.IsGenericType)
		{
			return false;
		}
		return type.GetGenericTypeDefinition() == genericDefinition;
	}

	/// <summary>
	/// Precondition: the type has at least one generic argument, otherwise the index throws.
	/// </summary>
	private static Type GetFirstGenericArgument(Type type)
	{
		return type.GetGenericArguments()[0];
	}

	/// <summary>
	/// Only the two types are compared. For example, string into object gives Assignable, and
	/// object into string gives None.
	/// </summary>
	internal static Assignability CheckAssignable(Type sourceType, object source, Type targetType, object target)
	{
		if (!targetType.IsAssignableFrom(sourceType))
		{
			return Assignability.None;
		}
		return Assignability.Assignable;
	}

	internal static Type GetItemType(Type type)
	{
		return etqd(type);
	}

	internal static object ToEnumValue(Type type, object value)
	{
		return Enum.ToObject(type, value);
	}

	/// <summary>
	/// Creates a one-dimensional, zero-based array filled with default elements.
	/// </summary>
	internal static object CreateArray(Type elementType, int length)
	{
		return Array.CreateInstance(elementType, length);
	}

	internal static int GetArrayRank(Type type)
	{
		return type.GetArrayRank();
	}

	/// <summary>
	/// Uses a single index, so only one-dimensional arrays work; a non-array value fails the cast.
	/// </summary>
	internal static object GetArrayItem(object array, int index)
	{
		return ((Array)array).GetValue(index);
	}

	internal static void SetArrayItem(object array, int index, object value)
	{
		((Array)array).SetValue(value, index);
	}

	internal static Type MakeArrayTypeOf(Type type)
	{
		return type.MakeArrayType();
	}

	internal static object Identity(object value)
	{
		return value;
	}

	internal static ArgumentSpec CreateEnumerable(Type type, object source, object state)
	{
		// A constructed IEnumerable<T> is used as it is; otherwise an interface is looked up by a
		// name from the string table. Null is returned when neither gives a type.
		Type enumerableType = IsGenericOf(type, typeof(IEnumerable<>)) ? type : type.GetInterface(StringTable.cgza(1247191922));
		if (enumerableType != null)
		{
			return BinderHelper.ains(GetFirstGenericArgument(enumerableType), state);
		}
		return null;
	}

	internal static ArgumentSpec CreateTypedEnumerable(Type itemType, object source, object state)
	{
		return BinderHelper.ains(typeof(IEnumerable<>).MakeGenericType(new Type[] { itemType }), state);
	}

	internal static object GetMemberDefault(MemberInfo member)
	{
		return null;
	}

	internal static bool HasOpenGenericParameters(Type type)
	{
		return type.ContainsGenericParameters;
	}

	internal static bool ConstructorIsOpenGeneric(ConstructorInfo constructor)
	{
		return constructor.ContainsGenericParameters;
	}

	internal static bool MethodIsOpenGeneric(MethodInfo method)
	{
		return method.ContainsGenericParameters;
	}

	internal static bool IsSpecialNameMethod(MethodInfo method)
	{
		return method.IsSpecialName;
	}

	internal static ArgumentAttribute[] GetMethodParameters(MethodInfo method)
	{
		return BuildArguments((MethodBase)method);
	}

	internal static ArgumentAttribute[] GetConstructorParameters(ConstructorInfo constructor)
	{
		return BuildArguments((MethodBase)constructor);
	}

	/// <summary>
	/// Empty signatures get the shared ArgumentAttribute.badc and unsupported ones get null, so
	/// callers must tell these two results apart.
	/// </summary>
	private static ArgumentAttribute[] BuildArguments(MethodBase method)
	{
		ParameterInfo[] parameters = method.GetParameters();
		if (parameters.Length == 0)
		{
			return ArgumentAttribute.badc;
		}
		// Any by-ref, out, pointer or ref-like parameter rejects the whole signature before
		// anything is built.
		for (int index = 0; index < parameters.Length; index++)
		{
			if (parameters[index].ParameterType.IsByRef || (parameters[index].Attributes & ParameterAttributes.Out) != 0 || IsPointerOrRefLike(parameters[index].ParameterType))
			{
				return null;
			}
		}
		ArgumentAttribute[] arguments = new ArgumentAttribute[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			// Only the last parameter can be a params array: it must be an array type and carry
			// ParamArrayAttribute, as in params object[] args.
			bool isParamArray = i == parameters.Length - 1 && parameters[i].ParameterType.IsArray && parameters[i].GetCustomAttributes(typeof(ParamArrayAttribute), false).Length != 0;
			bool isOptional = parameters[i].IsOptional;
			// RawDefaultValue is read only for optional parameters; all other parameters pass
			// null.
			object defaultValue = isOptional ? parameters[i].RawDefaultValue : null;
			arguments[i] = ParamSpecFactory.ebuq(parameters[i].ParameterType, null, isParamArray, isOptional, defaultValue);
		}
		return arguments;
	}

	internal static bool IsStaticMember(MemberInfo member)
	{
		// Constructors and methods read IsStatic directly. A property counts as static when its
		// public getter is static, or its public setter when it has no public getter.
		if ((member.MemberType & (MemberTypes.Constructor | MemberTypes.Method)) != 0)
		{
			return ((MethodBase)member).IsStatic;
		}
		if ((member.MemberType & MemberTypes.Property) != 0)
		{
			PropertyInfo property = (PropertyInfo)member;
			return (property.GetGetMethod() ?? property.GetSetMethod()).IsStatic;
		}
		if ((member.MemberType & MemberTypes.Field) != 0)
		{
			return ((FieldInfo)member).IsStatic;
		}
		// Any other member kind, such as an event or a nested type, throws.
		throw new ArgumentOutOfRangeException(StringTable.cgza(1247191910));
	}

	internal static bool CanReadMember(MemberInfo member)
	{
		if ((member.MemberType & MemberTypes.Property) != 0)
		{
			return ((PropertyInfo)member).GetGetMethod() != null;
		}
		// Fields are always readable; methods and all other kinds give false.
		return (member.MemberType & MemberTypes.Field) != 0;
	}

	internal static bool CanWriteMember(MemberInfo member)
	{
		if ((member.MemberType & MemberTypes.Property) != 0)
		{
			return ((PropertyInfo)member).GetSetMethod() != null;
		}
		// A field is writable only when it is not readonly; a property is writable only when it
		// has a public setter.
		return (member.MemberType & MemberTypes.Field) != 0 && !((FieldInfo)member).IsInitOnly;
	}

	internal static bool IsPointerOrRefLike(Type type)
	{
		return type.IsPointer || IsRefLike(type);
	}

	private static bool IsRefLike(Type type)
	{
		if (refLikeGetter == null)
		{
			return false;
		}
		// Non-value types, primitives and enums return false without invoking the getter.
		if (!type.IsValueType || type.IsPrimitive || type.IsEnum)
		{
			return false;
		}
		return (bool)refLikeGetter.Invoke(type, null);
	}

	/// <summary>
	/// Called once from the static constructor; it returns null when the property or its public
	/// getter is missing.
	/// </summary>
	private static MethodInfo FindRefLikeGetter()
	{
		PropertyInfo property = typeof(Type).GetProperty(StringTable.cgza(1247191891));
		if (property == null)
		{
			return null;
		}
		return property.GetGetMethod();
	}
}
