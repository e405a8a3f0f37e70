/*
 * Static wrappers over System.Reflection properties, plus two searches up a type's base chain: one
 * by type name, with an optional look at interfaces, and one for a specific interface type, which
 * also follows interfaces that interfaces inherit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

[ByteValue((byte)1)]
[DataTag((byte)0)]
[MarkerAttribute4]
internal static class ReflectionHelpers2
{
    /// <summary>
    /// Each one-line helper returns a Reflection property as is, so a null argument throws
    /// NullReferenceException.
    /// </summary>
    [MarkerAttribute4]
    public static MethodInfo GetDelegateMethod(Delegate value)
    {
        return value.Method;
    }

    [MarkerAttribute4]
    public static MemberTypes GetMemberKind(MemberInfo member)
    {
        return member.MemberType;
    }

    [MarkerAttribute4]
    public static bool HasOpenGenericParameters(Type type)
    {
        return type.ContainsGenericParameters;
    }

    [MarkerAttribute4]
    public static bool IsInterfaceType(Type type)
    {
        return type.IsInterface;
    }

    [MarkerAttribute4]
    public static bool IsConstructedGeneric(Type type)
    {
        return type.IsGenericType;
    }

    [MarkerAttribute4]
    public static bool IsOpenGenericDefinition(Type type)
    {
        return type.IsGenericTypeDefinition;
    }

    [MarkerAttribute4]
    public static Type GetBaseType(Type type)
    {
        return type.BaseType;
    }

    [MarkerAttribute4]
    public static Assembly GetAssembly(Type type)
    {
        return type.Assembly;
    }

    [MarkerAttribute4]
    public static bool IsEnumType(Type type)
    {
        return type.IsEnum;
    }

    [MarkerAttribute4]
    public static bool IsClassType(Type type)
    {
        return type.IsClass;
    }

    [MarkerAttribute4]
    public static bool IsSealedType(Type type)
    {
        return type.IsSealed;
    }

    [MarkerAttribute4]
    public static bool IsAbstractType(Type type)
    {
        return type.IsAbstract;
    }

    [MarkerAttribute4]
    public static bool IsPublicVisible(Type type)
    {
        return type.IsVisible;
    }

    /// <summary>
    /// Enums count as value types, so this is true for them as well as for structs.
    /// </summary>
    [MarkerAttribute4]
    public static bool IsStructType(Type type)
    {
        return type.IsValueType;
    }

    [MarkerAttribute4]
    public static bool IsPrimitiveType(Type type)
    {
        return type.IsPrimitive;
    }

    [MarkerAttribute4]
    public static bool FindTypeInHierarchy(Type type, string name, bool searchInterfaces, [DataTag((byte)2)] [NotNullWhen(true)] out Type found)
    {
        // Compares full names ordinally up the base chain; any class matches System.Object at the
        // top, while an interface has no base type, so only it is checked.
        for (var obj = type; obj != null; obj = GetBaseType(obj))
        {
            if (string.Equals(obj.FullName, name, StringComparison.Ordinal))
            {
                found = obj;
                return true;
            }
        }

        // Interfaces of the starting type, inherited ones included, are matched by simple Name
        // rather than FullName.
        if (searchInterfaces)
        {
            foreach (var candidate in type.GetInterfaces())
            {
                if (string.Equals(candidate.Name, name, StringComparison.Ordinal))
                {
                    found = type;
                    return true;
                }
            }
        }

        found = null;
        return false;
    }

    [MarkerAttribute4]
    public static bool FindTypeInHierarchy(Type type, string name, bool searchInterfaces)
    {
        // Same search, discarding the out value.
        Type found;
        return FindTypeInHierarchy(type, name, searchInterfaces, out found);
    }

    [MarkerAttribute4]
    public static bool ImplementsInterface(Type type, Type interfaceType)
    {
        // Walks each class in the base chain and each interface it implements, recursing so an
        // interface whose own interfaces include the target also counts.
        for (var obj = type; obj != null; obj = GetBaseType(obj))
        {
            using var enumerator = ((IEnumerable<Type>)obj.GetInterfaces()).GetEnumerator();
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                // Matching is by reference, so an open generic such as IEnumerable<> never matches
                // the constructed IEnumerable<int> a type implements.
                if (object.ReferenceEquals(current, interfaceType) || current != null && ImplementsInterface(current, interfaceType))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
