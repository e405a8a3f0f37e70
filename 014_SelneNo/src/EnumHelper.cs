/*
 * Lists an enum type's declared constants by reading its public static literal fields through
 * reflection.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

static class EnumHelper
{
    public static T[] GetEnumValues<T>()
    {
        Type type = typeof(T);

        // A non-enum T throws an ArgumentException whose message contains the type's name. Aliases
        // that share a value each add their own entry.
        if (!type.IsEnum)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312533869) + type.Name + StringDecoder.DecodeString(312533886));
        }

        List<T> values = new List<T>();
        foreach (var fi in type.GetFields(BindingFlags.Static | BindingFlags.Public))
        {
            if (fi.IsLiteral)
            {
                values.Add((T)fi.GetValue(null));
            }
        }

        return values.ToArray();
    }
}
