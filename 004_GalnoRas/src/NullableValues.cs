/// <summary>
/// Holds four optional values: an int, a double, an offset int and a byte, each null until set. The
/// int, double and byte setters all share the name SetByteValue and differ only in parameter type,
/// so the argument's static type picks the field that is written.
/// </summary>
internal sealed class NullableValues
{
    private System.Nullable<int> integerValue;

    private System.Nullable<double> realValue;

    private System.Nullable<int> offsetValue;

    private System.Nullable<byte> byteValue;

    public System.Nullable<int> GetIntegerValue()
    {
      return this.integerValue;
    }

    public void SetByteValue(System.Nullable<int> value)
    {
      this.integerValue = value;
    }

    public System.Nullable<double> GetRealValue()
    {
      return this.realValue;
    }

    public void SetByteValue(System.Nullable<double> value)
    {
      this.realValue = value;
    }

    public System.Nullable<int> GetOffsetValue()
    {
      return this.offsetValue;
    }

    public void SetOffsetValue(System.Nullable<int> value)
    {
      this.offsetValue = value;
    }

    public System.Nullable<byte> GetByteValue()
    {
      return this.byteValue;
    }

    public void SetByteValue(System.Nullable<byte> value)
    {
      this.byteValue = value;
    }
}
