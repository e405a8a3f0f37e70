/*
 * Picks a Variant subclass for a value and an optional declared type, then stores the value in it.
 * Values that are already Variants pass through unchanged. Otherwise the given type, or the
 * runtime type, selects a wrapper by exact type or subclass, checked in a fixed order. Enums and
 * other value types are built with their value and returned at once, while the remaining wrappers
 * receive non-null values through SetValue2.
 */
using System;

internal static class ValueNodeFactory
{
  private static bool IsTypeOrSubclass<T>(System.Type a)
  {
    System.Type type = typeof (T);
    // Matches the exact type or a derived class. IsSubclassOf does not consider interfaces.
    if (!(a == type))
      return a.IsSubclassOf(type);
    return true;
  }

  public static Variant WrapValue(object d, System.Type t)
  {
    Variant node = d as Variant;
    if (node != null)
      return node;
    if (t == (System.Type) null)
    {
      // With no type and a null value there is nothing to inspect, so an empty ObjectValue is
      // returned.
      if (d != null)
        t = d.GetType();
      else
        return (Variant) new ObjectValue();
    }
    // TypeHelper.GetElementTypeOrSelf may replace t, and every check below tests the result.
    t = TypeHelper.GetElementTypeOrSelf(t);
    if ((object) t == (object) TypeReflection.ObjectType)
    {
      node = (Variant) new ObjectValue();
      // A plain object type keeps ObjectValue but records the runtime type when that type is more
      // specific.
      if (d != null && (object) d.GetType() != (object) TypeReflection.ObjectType)
        node.DeclaredType(d.GetType());
    }
    else if (ValueNodeFactory.IsTypeOrSubclass<System.Array>(t))
      node = (Variant) new ArrayValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<string>(t))
      node = (Variant) new TextValueNode();
    else if (ValueNodeFactory.IsTypeOrSubclass<nint>(t))
      node = (Variant) new IntPtrVariant();
    else if (ValueNodeFactory.IsTypeOrSubclass<nuint>(t))
      node = (Variant) new NativeUIntValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<ulong>(t))
      node = (Variant) new UInt64Value();
    else if (ValueNodeFactory.IsTypeOrSubclass<uint>(t))
      node = (Variant) new UIntValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<ushort>(t))
      node = (Variant) new UShortValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<long>(t))
      node = (Variant) new LongValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<int>(t))
      node = (Variant) new IntegerVariant();
    else if (ValueNodeFactory.IsTypeOrSubclass<short>(t))
      node = (Variant) new ShortValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<byte>(t))
      node = (Variant) new ByteVariant();
    else if (ValueNodeFactory.IsTypeOrSubclass<sbyte>(t))
      node = (Variant) new SByteWrapper();
    else if (ValueNodeFactory.IsTypeOrSubclass<double>(t))
      node = (Variant) new DoubleValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<float>(t))
      node = (Variant) new FloatValue();
    else if (ValueNodeFactory.IsTypeOrSubclass<bool>(t))
    {
      node = (Variant) new BooleanVariant();
    }
    else if (ValueNodeFactory.IsTypeOrSubclass<char>(t))
    {
      node = (Variant) new CharValue();
    }
    else if (TypeReflection.IsNullableType(t))
    {
      // Nullable types become an ObjectValue whose declared type is the nullable type.
      ObjectValue objectValue = new ObjectValue();
      objectValue.DeclaredType(t);
      node = (Variant) objectValue;
    }
    else
    {
      if (ValueNodeFactory.IsTypeOrSubclass<System.Enum>(t))
      {
        // A null value gives the enum's default instance, or null for System.Enum itself. A
        // non-null value goes through Enum.ToObject, unless t is System.Enum and the value is
        // already an Enum. Example: d = 1 with t = DayOfWeek yields DayOfWeek.Monday.
        node = (Variant) new EnumValueHolder(d != null ? ((object) t != (object) TypeReflection.EnumBaseType || !(d is System.Enum) ? (System.Enum) System.Enum.ToObject(t, d) : (System.Enum) d) : ((object) t != (object) TypeReflection.EnumBaseType ? (System.Enum) System.Activator.CreateInstance(t) : (System.Enum) null));
        return node;
      }
      if (ValueNodeFactory.IsTypeOrSubclass<System.ValueType>(t))
      {
        if (d == null)
        {
          // A null value gives the type's default instance, or null when t is System.ValueType
          // itself.
          node = (Variant) new ValueWrapper((object) t != (object) TypeReflection.ValueBaseType ? System.Activator.CreateInstance(t) : (object) null);
          return node;
        }
        if (d.GetType() != t)
        {
          try
          {
            // A mismatched value is converted with Convert.ChangeType when possible. Failures are
            // ignored and the original value is wrapped. Example: int 5 with t = long becomes 5L.
            d = System.Convert.ChangeType(d, t);
          }
          catch
          {
          }
        }

        node = (Variant) new ValueWrapper(d);
        return node;
      }
      node = (Variant) new ObjectValue();
    }
    // A null value leaves the wrapper at its default state.
    if (d != null)
      node.SetValue2(d);
    return node;
  }
}
