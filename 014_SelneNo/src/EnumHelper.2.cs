/*
 * Lists the values of the enum type T through reflection and rejects non-enum types with
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class EnumHelper
{
    public static T[] GetEnumValues<T>()
    {
        Type enmType = typeof(T);
        if (!enmType.IsEnum)
        {
            throw new ArgumentException(StringTable.GetString(1522908931) + enmType.Name + StringTable.GetString(1522909174));
        }

        var items = new List<T>();
        foreach (var field in enmType.GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            // Only literal fields are enum members. The order follows GetFields, and reflection
            // does not guarantee that order.
            if (field.IsLiteral)
            {
                items.Add((T)field.GetValue(null));
            }
        }

        return items.ToArray();
    }
}
