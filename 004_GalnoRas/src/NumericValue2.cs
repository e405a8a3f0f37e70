/*
 * Stores a number as either an int or a float in the same four bytes at offset 4; kind at byte 0
 * tells which reading is valid. A sign byte sits at byte 1 and a unit view at offset 8. ToString
 * prints only the number, never the sign or the unit.
 */
using System.Diagnostics;
using System.Globalization;
using System.Runtime.InteropServices;

#nullable disable
[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal partial struct NumericValue2
{
  [FieldOffset(0)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly NumericValue2.NumericKind kind;
  [FieldOffset(1)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly NumericValue2.SignKind sign;
  [FieldOffset(4)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly int integerValue;
  [FieldOffset(4)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly float floatValue;
  [FieldOffset(8)]
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly SubstringView unit;

  private NumericValue2(int value, SubstringView unit, NumericValue2.SignKind sign)
  {
    this.kind = NumericValue2.NumericKind.Integer;
    this.sign = sign;
    // The fields overlap, so the unused one is zeroed first and the real value written last;
    // writing in the other order would wipe the value.
    this.floatValue = 0f;
    this.integerValue = value;
    this.unit = unit;
  }

  private NumericValue2(float value, SubstringView unit, NumericValue2.SignKind sign)
  {
    this.kind = NumericValue2.NumericKind.Float;
    this.sign = sign;
    this.integerValue = 0;
    this.floatValue = value;
    this.unit = unit;
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  public static readonly NumericValue2 Zero = new NumericValue2(0, null, NumericValue2.SignKind.Unspecified);

  public override string ToString()
  {
    if (this.kind == NumericValue2.NumericKind.Float)
      return this.floatValue.ToString(CultureInfo.InvariantCulture);
    return this.integerValue.ToString();
  }

  internal enum SignKind : byte
  {
    Unspecified,
    Absent,
    Plus,
    Minus,
  }
}
