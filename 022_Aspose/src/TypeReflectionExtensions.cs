/*
 * Wraps reflection properties of Type, MemberInfo and Delegate in static methods and adds name and
 * interface searches. TryFindTypeByName walks the base-type chain by full name and can also search
 * the interface list by short name. HasTypeNamed discards the found type, and ImplementsInterface
 * walks the base chain and, recursively, each interface's own interfaces.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


#nullable enable
[ScopeMarker]
internal static class TypeReflectionExtensions
{
    [ScopeMarker]
    public static MethodInfo GetDelegateMethod(Delegate value)
    {
        return value.Method;
    }

    [ScopeMarker]
    public static MemberTypes GetMemberType(MemberInfo member)
    {
        return member.MemberType;
    }

    [ScopeMarker]
    public static bool HasGenericParameters(Type type)
    {
        return type.ContainsGenericParameters;
    }

    [ScopeMarker]
    public static bool IsInterfaceType(Type type)
    {
        return type.IsInterface;
    }

    [ScopeMarker]
    public static bool IsGenericType(Type type)
    {
        return type.IsGenericType;
    }

    [ScopeMarker]
    public static bool IsGenericTypeDefinition(Type type)
    {
        return type.IsGenericTypeDefinition;
    }

    [ScopeMarker]
    public static Type? BaseTypeOf(Type type)
    {
        return type.BaseType;
    }

    [ScopeMarker]
    public static Assembly AssemblyOf(Type type)
    {
        return type.Assembly;
    }

    [ScopeMarker]
    public static bool IsEnumType(Type type)
    {
        return type.IsEnum;
    }

    [ScopeMarker]
    public static bool IsClassType(Type type)
    {
        return type.IsClass;
    }

    [ScopeMarker]
    public static bool IsSealedType(Type type)
    {
        return type.IsSealed;
    }

    [ScopeMarker]
    public static bool IsAbstractType(Type type)
    {
        return type.IsAbstract;
    }

    [ScopeMarker]
    public static bool IsVisibleType(Type type)
    {
        return type.IsVisible;
    }

    [ScopeMarker]
    public static bool IsValueTypeOf(Type type)
    {
        return type.IsValueType;
    }

    [ScopeMarker]
    public static bool IsPrimitiveType(Type type)
    {
        return type.IsPrimitive;
    }

    /// <summary>
    /// Compares each type in the chain, starting with type itself, to name by ordinal FullName.
    /// Interfaces are matched by Name without namespace, and a match there reports type itself in
    /// found, not the interface.
    /// </summary>
    [ScopeMarker]
    public static bool TryFindTypeByName(Type type, string name, bool includeInterfaces, [NotNullWhen(true)] out Type? found)
    {
        for (Type? current = type; current != null; current = BaseTypeOf(current))
        {
            if (string.Equals(current.FullName, name, StringComparison.Ordinal))
            {
                found = (Type?)current;
                return true;
            }
        }

        if (includeInterfaces)
        {
            // GetInterfaces already includes interfaces inherited from base types, so only the
            // starting type's list is searched.
            Type[] interfaces = type.GetInterfaces();
            for (int i = 0; i < interfaces.Length; i++)
            {
                if (string.Equals(interfaces[i].Name, name, StringComparison.Ordinal))
                {
                    found = (Type?)type;
                    return true;
                }
            }
        }

        found = null;
        return false;
    }

    [ScopeMarker]
    public static bool HasTypeNamed(Type type, string name, bool includeInterfaces)
    {
        return TryFindTypeByName(type, name, includeInterfaces, out var _);
    }

    /// <summary>
    /// True when interfaceType is among the interfaces of type, of any base type, or of those
    /// interfaces. Type itself is never compared, so passing the same interface type as both
    /// arguments returns false.
    /// </summary>
    [ScopeMarker]
    public static bool ImplementsInterface(Type type, Type interfaceType)
    {
        for (Type? current = type; current != null; current = BaseTypeOf(current))
        {
            Type[] interfaces = current.GetInterfaces();
            foreach (Type candidate in interfaces)
            {
                if (candidate == interfaceType || candidate != null && ImplementsInterface(candidate, interfaceType))
                    return true;
            }
        }
        return false;
    }
}
