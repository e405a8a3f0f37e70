/*
 * Reflection helpers on Type. GetTypesFrom fills a list through CollectAssignableTypes using the
 * given assemblies. GetBaseTypes walks the BaseType chain. IsAssignableTo is a strict
 * assignability test, and IsIndexer checks a property for index parameters.
 */
#pragma warning disable
using System.Collections.Generic;
using System;
#pragma warning restore

internal static partial class TypeExtensions
{
    public static IEnumerable<Type> GetTypesFrom(this Type type, System.Reflection.Assembly[] assemblies)
    {
        List<Type> list = new List<Type>();
        CollectAssignableTypes(type, ref list, assemblies);
        return list;
    }

    public static IEnumerable<Type> GetBaseTypes(this Type type)
    {
        List<Type> list = new List<Type>();
        // Value types return an empty list, so ancestors such as ValueType are never reported.
        if (type.IsValueType)
        {
            return list;
        }
        Type baseType = type.BaseType;
        // The walk stops before object, so a class deriving directly from object yields an empty
        // list.
        while (baseType != null && baseType != typeof(object))
        {
            list.Add(baseType);
            baseType = baseType.BaseType;
        }
        return list;
    }

    public static bool IsAssignableTo(this Type type, Type target)
    {
        // A type is never reported as assignable to itself.
        return type != target && target.IsAssignableFrom(type);
    }

    public static bool IsIndexer(this System.Reflection.PropertyInfo property)
    {
        return EnumerableIterators.Any<System.Reflection.ParameterInfo>(property.GetIndexParameters());
    }
}
