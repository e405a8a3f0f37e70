/*
 * Packs a CSS alignment value into one byte. The three lowest bits select the kind. The whole
 * values 0, 1 and 2 are single keywords. Tag 3 marks a baseline form, with the baseline position
 * in the bits above it. Tag 4 marks an overflow/self pair, with the self position in bits 3 to 5
 * and the overflow position in bits 6 and 7. The factories build the byte, the getters check the
 * tag before decoding it, Describe turns it into text, and equality and hashing compare the byte
 * alone.
 */
using GalnoRas.HtmlCss.Css.DataTypes.FlexPositions;
using System;
using System.ComponentModel;

internal struct FlexAlignment : ICssValue, IEquatable<FlexAlignment>
{
    /// <summary>
    /// The packed byte; zero is the Default value, which is also what a default-initialised struct
    /// holds.
    /// </summary>
    private readonly byte value;

    private FlexAlignment(byte value)
    {
        this.value = value;
    }

    public static readonly FlexAlignment Default = new FlexAlignment(0);
    public static readonly FlexAlignment Alternate = new FlexAlignment(1);
    public static readonly FlexAlignment Extra = new FlexAlignment(2);

    public CssProperty Property
    {
        get { return CssProperty.Margin; }
    }

    public bool IsNormal
    {
        get { return value == 0; }
    }

    public bool IsBaseline()
    {
        // Masking with 7 keeps only the tag bits. For example, 84 & 7 is 4, so 84 is an
        // overflow/self value and not a baseline.
        return (value & 7) == 3;
    }

    public bool IsOverflowSelf()
    {
        return (value & 7) == 4;
    }

    public BaselinePosition GetBaseline()
    {
        if (!IsBaseline())
        {
            throw new InvalidOperationException(StringTable.Lookup(678562932));
        }

        // Shifting by 3 drops the tag, and everything above it is read as the baseline position.
        return (BaselinePosition)(value >> 3);
    }

    public OverflowPosition GetOverflow()
    {
        if (!IsOverflowSelf())
        {
            throw new InvalidOperationException(StringTable.Lookup(678560651));
        }

        // Shifting by 6 leaves the top two bits; for 84 this gives 1.
        return (OverflowPosition)(value >> 6);
    }

    public SelfPosition GetSelf()
    {
        if (!IsOverflowSelf())
        {
            throw new InvalidOperationException(StringTable.Lookup(678560714));
        }

        // Mask 56 keeps bits 3 to 5 before the shift. For 84, 84 & 56 is 16, and 16 >> 3 is 2.
        return (SelfPosition)((value & 56) >> 3);
    }

    public string Describe()
    {
        // The exact values 0, 1 and 2 are matched first. Their tag bits are neither 3 nor 4, so
        // without this switch they would reach the final throw.
        switch (value)
        {
            case 0:
                return StringTable.Lookup(678474472);
            case 1:
                return StringTable.Lookup(678560565);
            case 2:
                return StringTable.Lookup(678560519);
        }

        if (IsBaseline())
        {
            switch ((BaselinePosition)(value >> 3))
            {
                case BaselinePosition.Baseline:
                    return StringTable.Lookup(678560619);
                case BaselinePosition.FirstBaseline:
                    return StringTable.Lookup(678560612);
                case BaselinePosition.LastBaseline:
                    return StringTable.Lookup(678560591);
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560595), (value >> 3).ToString()));
            }
        }

        if (IsOverflowSelf())
        {
            byte overflowValue = (byte)(value >> 6);
            byte selfValue = (byte)((value & 56) >> 3);
            string text;

            // The overflow text comes first and the self text is appended to it; None contributes
            // an empty prefix.
            switch ((OverflowPosition)overflowValue)
            {
                case OverflowPosition.None:
                    text = string.Empty;
                    break;
                case OverflowPosition.Safe:
                    text = StringTable.Lookup(678560459);
                    break;
                case OverflowPosition.Unsafe:
                    text = StringTable.Lookup(678560455);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560465), overflowValue.ToString()));
            }

            switch ((SelfPosition)selfValue)
            {
                case SelfPosition.Center:
                    text += StringTable.Lookup(678487947);
                    break;
                case SelfPosition.Start:
                    text += StringTable.Lookup(678560329);
                    break;
                case SelfPosition.End:
                    text += StringTable.Lookup(678560325);
                    break;
                case SelfPosition.SelfStart:
                    text += StringTable.Lookup(678560339);
                    break;
                case SelfPosition.SelfEnd:
                    text += StringTable.Lookup(678560162);
                    break;
                case SelfPosition.FlexStart:
                    text += StringTable.Lookup(678560179);
                    break;
                case SelfPosition.FlexEnd:
                    text += StringTable.Lookup(678560130);
                    break;
                default:
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560147), selfValue.ToString()));
            }

            return text;
        }

        // Values that match no case above, such as tag bits of 5, 6 or 7, reach this throw.
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), value));
    }

    public bool Equals(FlexAlignment other)
    {
        return value == other.value;
    }

    public static bool operator ==(FlexAlignment left, FlexAlignment right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FlexAlignment left, FlexAlignment right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a boxed FlexAlignment compares unequal.
        if (Validation.IsNull(obj) || !(obj is FlexAlignment))
        {
            return false;
        }

        return Equals((FlexAlignment)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static FlexAlignment FromBaseline(BaselinePosition position)
    {
        // Enum.IsDefined rejects undefined numeric values before they are packed.
        if (!Enum.IsDefined(typeof(BaselinePosition), position))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560109), (int)position, typeof(BaselinePosition));
        }

        // The position is placed above the three tag bits and tag 3 is ORed in. A position with
        // numeric value 2 gives 2 << 3 | 3 = 19, and GetBaseline reads it back as 19 >> 3 = 2.
        return new FlexAlignment((byte)((byte)position << 3 | 3));
    }

    public static FlexAlignment FromOverflowSelf(OverflowPosition overflow, SelfPosition self)
    {
        if (!Enum.IsDefined(typeof(OverflowPosition), overflow))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560118), (int)overflow, typeof(OverflowPosition));
        }

        if (!Enum.IsDefined(typeof(SelfPosition), self))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560095), (int)self, typeof(SelfPosition));
        }

        // Overflow goes to bits 6 and 7, self to bits 3 to 5, and tag 4 to the bottom. Numeric
        // values overflow 1 and self 2 give 64 | 16 | 4 = 84. Self values must fit in three bits
        // and overflow values in two for the getters to read them back.
        return new FlexAlignment((byte)((byte)overflow << 6 | (byte)self << 3 | 4));
    }
}
