/*
 * Returns an enum type's declared constants by reflection. A type argument that is not an enum
 * throws ArgumentException, with the type name set between two resource strings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class EnumHelper
{
    public static T[] GetEnumValues<T>()
    {
        Type t = typeof(T);
        if (!t.IsEnum)
            throw new ArgumentException(ResourceStrings2.GetString(-923695002) + t.Name + ResourceStrings2.GetString(-923694999));

        List<T> values = new List<T>();
        foreach (var fi in t.GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            // Enum members are public static literal fields; the instance field holding the value
            // is excluded by the Static flag.
            if (fi.IsLiteral)
                values.Add((T)fi.GetValue(null));
        }

        return values.ToArray();
    }
}
