/*
 * Returns an enum's named constants by reflection, throwing ArgumentException with a
 * resource-built message naming the type when T is not an enum.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class EnumValues
{
    public static T[] GetEnumValues<T>()
    {
        Type type = typeof(T);
        if (!type.IsEnum)
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405628199) + type.Name + ResourceStrings.GetString(-1405628182));
        }
        List<T> values = new List<T>();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            // Every literal field is added, so names sharing one value yield duplicate entries.
            if (field.IsLiteral)
            {
                values.Add((T)field.GetValue(null));
            }
        }
        return values.ToArray();
    }
}
