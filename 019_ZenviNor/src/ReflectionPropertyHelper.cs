/*
 * Lists the writable instance properties of a type and its base types and caches them per type.
 * Static helpers set or read a property given by name or PropertyInfo, and strip a suffix from a
 * type's name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal sealed class ReflectionPropertyHelper
{
    /// <summary>
    /// The key is the assembly-qualified name, or the plain Name when that is null, and entries are
    /// never removed.
    /// </summary>
    readonly Dictionary<string, PropertyInfo[]> propertyCache = new Dictionary<string, PropertyInfo[]>();
    public ReflectionPropertyHelper()
    {
    }
    public PropertyInfo[] GetWritableProperties(Type type)
    {
        string fullName = type.AssemblyQualifiedName ?? type.Name;
        if (propertyCache.ContainsKey(fullName))
        {
            // A cache hit returns the stored array itself, so a caller that changes it changes
            // later results, while a miss returns a separate copy.
            return propertyCache[fullName];
        }

        List<PropertyInfo> list = new List<PropertyInfo>();
        if (type.BaseType != null)
        {
            // Base-type properties come first, so the order runs from the root type down, and the
            // recursion also caches each base type.
            list.AddRange(GetWritableProperties(type.BaseType));
        }

        List<PropertyInfo> propertyInfoList = new List<PropertyInfo>();
        // DeclaredOnly limits each level to its own declarations, so a property overridden in a
        // subclass appears at each level that declares it.
        foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (propertyInfo.CanWrite)
            {
                propertyInfoList.Add(propertyInfo);
            }
        }
        PropertyInfo[] properties = propertyInfoList.ToArray();
        Array.Sort(properties, new PropertyMetadataComparer());
        list.AddRange(properties);
        propertyCache.Add(fullName, list.ToArray());
        return list.ToArray();
    }
    public static void SetPropertyValue(object target, string propertyName, object value)
    {
        PropertyInfo property = target.GetType().GetProperty(propertyName);
        SetPropertyValue(target, property, value);
    }
    public static void SetPropertyValue(object target, PropertyInfo property, object value)
    {
        SetPropertyValue(target, property, value, null);
    }
    public static void SetPropertyValue(object target, PropertyInfo property, object value, object[] index)
    {
        // PropertyInfo.SetValue throws ArgumentException when there is no setter or the value
        // cannot be converted, and that case is ignored here. Other exceptions, such as
        // TargetInvocationException from the setter, still propagate.
        try
        {
            property.SetValue(target, value, index);
        }
        catch (ArgumentException)
        {
        }
    }
    public static object GetPropertyValue(object target, string propertyName)
    {
        PropertyInfo property = target.GetType().GetProperty(propertyName);
        return GetPropertyValue(target, property);
    }
    public static object GetPropertyValue(object target, PropertyInfo property)
    {
        // An unknown name leaves property null, so the result is null and no exception is thrown.
        if (property != null)
        {
            return property.GetValue(target, null);
        }
        return null;
    }
    public static string GetTypeNameWithoutSuffix(object target, string suffix, bool upperCase)
    {
        string text = target.GetType().Name;
        if (upperCase)
        {
            text = text.ToUpper();
        }

        // The search runs after any upper-casing, and everything from the last match onward is
        // removed. For example "IfcWall2X3" with suffix "2X3" gives "IfcWall", while a match at
        // position 0 or no match keeps the whole name.
        int num = text.LastIndexOf(suffix);
        if (num > 0)
        {
            text = text.Substring(0, num);
        }

        return text;
    }
}
