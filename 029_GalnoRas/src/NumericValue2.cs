/*
 * Holds a number as either an int or a float in one explicitly laid out struct, together with a
 * kind tag, a sign mode and the source slice. The int and the float share bytes 4 to 7. ToString
 * uses kind to decide how those bytes are read, while Equals compares them as raw int bits.
 */
#nullable disable
using System;
using System.Globalization;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal partial struct NumericValue2 : IIdentifier, IEquatable<IIdentifier>, IEquatable<NumericValue2>
{
    [FieldOffset(0)]
    private readonly NumericValue2.NumericKind kind;
    [FieldOffset(1)]
    private readonly NumericValue2.SignMode sign;
    /// <summary>
    /// intValue and floatValue overlap, so writing one overwrites the other.
    /// </summary>
    [FieldOffset(4)]
    private readonly int intValue;
    [FieldOffset(4)]
    private readonly float floatValue;
    [FieldOffset(8)]
    private readonly StringSlice source;

    private NumericValue2(int value, StringSlice source, NumericValue2.SignMode sign)
    {
        kind = NumericValue2.NumericKind.Integer;
        this.sign = sign;
        // A struct constructor must assign both overlapping fields. The zero is written first so
        // that the real value, written last, is what remains.
        floatValue = 0f;
        intValue = value;
        this.source = source;
    }

    private NumericValue2(float value, StringSlice source, NumericValue2.SignMode sign)
    {
        kind = NumericValue2.NumericKind.Float;
        this.sign = sign;
        // Same ordering as above: the int zero goes first so the float value survives.
        intValue = 0;
        floatValue = value;
        this.source = source;
    }

    public static readonly NumericValue2 Default = new NumericValue2(0, null, NumericValue2.SignMode.Unspecified);

    public override string ToString()
    {
        if (kind == NumericValue2.NumericKind.Float)
        {
            return floatValue.ToString(CultureInfo.InvariantCulture);
        }
        return intValue.ToString();
    }

    public bool Equals(IIdentifier identifier)
    {
        // The as-cast yields no value unless identifier is a boxed NumericValue2.
        NumericValue2? other = identifier as NumericValue2?;
        return other.HasValue && Equals(other.Value);
    }

    public bool Equals(NumericValue2 other)
    {
        // For floats this compares bit patterns, so 0.0 and -0.0 differ. Source is not compared,
        // so values parsed from different text can be equal.
        return kind == other.kind && sign == other.sign && intValue == other.intValue;
    }

    internal enum SignMode : byte
    {
        Unspecified = 0,
        Absent = 1,
        Plus = 2,
        Minus = 3,
    }
}
