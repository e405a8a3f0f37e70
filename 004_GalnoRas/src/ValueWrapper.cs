/*
 * Base class for wrappers that carry a value together with a kind and an optional target type.
 * Wrap adjusts the requested type with cij.adwu, then picks a concrete wrapper from the code that
 * cij.adww returns for it. In most cases the value is then stored with SetValue.
 */
using System;

#nullable disable
internal abstract class ValueWrapper
{
  private readonly int kind;
  private Type targetType;

  protected ValueWrapper(int kind) => this.kind = kind;

  public int GetKind() => this.kind;

  public Type GetTargetType() => this.targetType;

  public void SetTargetType(Type type) => this.targetType = type;

  public static ValueWrapper Wrap(object value, Type type)
  {
    // A value that is already a wrapper is returned unchanged, and the type is ignored.
    if (value is ValueWrapper wrapper)
      return wrapper;
    // With no type given, a null value gives an empty ValueHolder7. Any other value is wrapped
    // again using its runtime type.
    if ((object) type == null)
      return value == null ? (ValueWrapper) new ValueHolder7() : Wrap(value, value.GetType());
    type = cij.adwu(type);
    ValueWrapper result;
    switch (cij.adww(type))
    {
      case 0:
        result = new HandleValue();
        break;
      case 1:
        result = new IntegerValue();
        break;
      case 3:
        result = new UIntValue();
        break;
      case 5:
        ValueHolder7 holder = new ValueHolder7();
        holder.SetTargetType(type);
        result = holder;
        break;
      case 6:
        result = new CharValue();
        break;
      case 7:
        result = new ValueHolder7();
        // The runtime type is recorded unless it is cij.adwm.
        if (value != null && (object) value.GetType() != (object) cij.adwm)
          result.SetTargetType(value.GetType());
        break;
      case 8:
        result = new NumberValue();
        break;
      case 9:
        result = new pvn();
        break;
      case 10:
        result = new TextValue2();
        break;
      case 12:
        result = new ByteVariant();
        break;
      case 13:
        result = new LongValue();
        break;
      case 14:
        result = new UnsignedLongValue();
        break;
      case 15:
        result = new BoolValueOption();
        break;
      case 16:
        result = new UInt16Value();
        break;
      case 17:
        result = new SignedByteValue();
        break;
      case 19:
        // A null value gives the enum's zero value. Any other value is converted with
        // Enum.ToObject. The wrapper is returned directly.
        Enum enumValue = value == null ? (Enum) Activator.CreateInstance(type) : (Enum) Enum.ToObject(type, value);
        return new EnumWrapper(enumValue);
      case 20:
        result = new NativeUnsignedValue();
        break;
      case 22:
        result = new FloatValue();
        break;
      case 25:
        if (value == null)
        {
          // A null value becomes a default instance, except when the type is cij.adwq. A value of
          // a different type is converted if possible; if conversion fails, the original value is
          // kept.
          if ((object) type != (object) cij.adwq)
            value = Activator.CreateInstance(type);
        }
        else if ((object) value.GetType() != (object) type)
        {
          try
          {
            value = Convert.ChangeType(value, type);
          }
          catch
          {
          }
        }
        return new BoxedValueItem(value);
      case 26:
        result = new DoubleSource();
        break;
      default:
        result = new ValueHolder7();
        break;
    }
    // A null value leaves the new wrapper in its default state.
    if (value != null)
      result.SetValue(value);
    return result;
  }

  public abstract object GetValue();

  public abstract void SetValue(object obj);

  public abstract ValueWrapper Merge(ValueWrapper other);

  public abstract ValueWrapper Clone();
}
