/*
 * Collects an enum's values by reflecting over its public static literal fields, in the order
 * GetFields reports them. Members that share a value appear once per name, and a type that is not
 * an enum throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class EnumHelper
{
    #region Public Methods and Operators

    public static T[] GetEnumValues<T>()
    {
        var enumType = typeof(T);

        if (!enumType.IsEnum)
        {
            throw new ArgumentException(StringTable.DecodeString(2109629119) + enumType.Name + " is not an enum type");
        }

        var enumValues = new List<T>();

        var fields = enumType.GetFields(BindingFlags.Static | BindingFlags.Public);

        foreach (var field in fields)
        {
            if (field.IsLiteral)
            {
                enumValues.Add((T)field.GetValue(null));
            }
        }

        return enumValues.ToArray();
    }
    #endregion
}
