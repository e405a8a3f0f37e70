/*
 * Serializes values through BinaryValueCodec and decides which types count as primitive for that
 * path; Instance is the shared instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PrimitiveSerializer : Binding
{
  internal static readonly Binding Instance = new PrimitiveSerializer();

  private static readonly HashSet<Type> primitiveTypes = new HashSet<Type>
  {
    typeof(bool),
    typeof(byte),
    typeof(sbyte),
    typeof(short),
    typeof(ushort),
    typeof(int),
    typeof(uint),
    typeof(long),
    typeof(ulong),
    typeof(float),
    typeof(double),
    typeof(char),
    typeof(string),
    typeof(decimal),
    typeof(Guid),
    typeof(DateTime),
    typeof(DateTimeOffset),
    typeof(TimeSpan)
  };

  public object Read(BinaryReader reader, Type type, TypeHandlerResolver resolver)
  {
    return BinaryValueCodec.ReadValue(reader, type, resolver);
  }

  public void Write(BinaryWriter writer, object value, TypeHandlerResolver resolver)
  {
    // The runtime type of the value is passed, or null when the value is null.
    BinaryValueCodec.WriteValue(writer, value != null ? value.GetType() : null, value, resolver);
  }

  internal static bool IsPrimitiveType(Type type)
  {
    if (type == null)
    {
      return false;
    }
    // Nullable wrappers are unwrapped first, so int? is judged as int; enums and any array type
    // also count, while object does not.
    Type actual = Nullable.GetUnderlyingType(type) ?? type;
    if (actual.IsEnum)
    {
      return true;
    }
    return primitiveTypes.Contains(actual) || actual.IsArray;
  }
}
