/*
 * Returns every value declared on an enum type by reading its public static literal fields through
 * reflection; a type argument that is not an enum throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

internal static class EnumHelper
{
  public static T[] GetEnumValues<T>()
  {
    Type type = typeof (T);
    if (!type.IsEnum)
      throw new ArgumentException(ResourceCache.Lookup(596717049) + type.Name + ResourceCache.Lookup(596717034));
    List<T> values = new List<T>();
    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public))
    {
      if (field.IsLiteral)
        values.Add((T) field.GetValue((object) null));
    }
    return values.ToArray();
  }
}
