/// <summary>
/// Variant for an sbyte, type id 4. SetValue2 casts each listed numeric type explicitly, so in an
/// unchecked context out-of-range integers wrap (int 200 becomes -56) and floats truncate toward
/// zero. Anything else goes through Convert.ToSByte, which throws OverflowException when the value
/// is out of range. Assign copies the source's declared type and then switches on its TypeId.
/// Booleans, enum holders and object values use Convert.ToSByte, the other numeric ids use
/// truncating casts, and unknown ids throw ArgumentOutOfRangeException. Clone copies the value and
/// the declared type.
/// </summary>
internal sealed class SByteWrapper : Variant
{
  private sbyte sbyteValue;

  public SByteWrapper()
  {
  }

  public sbyte Value()
  {
    return this.sbyteValue;
  }

  public void Value(sbyte value)
  {
    this.sbyteValue = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override object BoxedValue()
  {
    return (object) this.Value();
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override void SetValue2(object value)
  {
    if (value is byte)
      this.Value((sbyte) (byte) value);
    else if (value is short)
      this.Value((sbyte) (short) value);
    else if (value is int)
      this.Value((sbyte) (int) value);
    else if (value is long)
      this.Value((sbyte) (long) value);
    else if (value is ushort)
      this.Value((sbyte) (ushort) value);
    else if (value is uint)
      this.Value((sbyte) (uint) value);
    else if (value is ulong)
      this.Value((sbyte) (ulong) value);
    else if (value is float)
      this.Value((sbyte) (float) value);
    else  if (value is double)
      this.Value((sbyte) (double) value);
    else
      this.Value(System.Convert.ToSByte(value));
  }

  public override Variant Clone()
  {
    SByteWrapper cd = new SByteWrapper();
    cd.Value(this.sbyteValue);
    cd.DeclaredType(this.DeclaredType());
    return (Variant) cd;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override int TypeId()
  {
    return 4;
  }

  public override Variant Assign(Variant value)
  {
    this.DeclaredType(value.DeclaredType());
    switch (value.TypeId())
    {
      case 19:
        this.Value(System.Convert.ToSByte(((BooleanVariant) value).Value()));
        break;
      case 22:
        this.Value(System.Convert.ToSByte((object) ((EnumValueHolder) value).Value3()));
        break;
      case 4:
        this.Value(((SByteWrapper) value).Value());
        break;
      case 7:
        this.Value((sbyte) ((LongValue) value).Value());
        break;
      case 8:
        this.Value((sbyte) ((IntegerVariant) value).Value());
        break;
      case 10:
        this.Value((sbyte) ((ByteVariant) value).ByteValue());
        break;
      case 11:
        this.Value((sbyte) ((UInt64Value) value).Value());
        break;
      case 12:
        this.Value((sbyte) ((DoubleValue) value).Value());
        break;
      case 13:
        this.Value((sbyte) ((ShortValue) value).Value());
        break;
      case 15:
        this.Value((sbyte) (int) ((IntPtrVariant) value).Value());
        break;
      case 20:
        this.Value((sbyte) ((UShortValue) value).Value());
        break;
      case 21:
        this.Value((sbyte) ((FloatValue) value).GetValue());
        break;
      case 2:
        this.Value((sbyte) ((UIntValue) value).GetValue());
        break;
      case 5:
        this.Value(System.Convert.ToSByte(((ObjectValue) value).Value()));
        break;
      default:
        throw new System.ArgumentOutOfRangeException();
    }
    return (Variant) this;
  }
}
