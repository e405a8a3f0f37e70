/*
 * Packs a flex alignment value into one byte, which is either one of four plain keywords (codes 0
 * to 3) or a tagged composite. The low three bits act as a tag: 0b100 marks a baseline value whose
 * BaselinePosition sits in the bits above. 0b101 marks an overflow-plus-self value, with
 * SelfPosition in bits 3 to 5 and OverflowPosition in bits 6 and 7. FromBaseline and
 * FromOverflowSelf build the composites, the getters unpack them after checking the tag, and Text
 * turns a valid byte back into its keyword text.
 */
using System;
using System.ComponentModel;
using GalnoRas.HtmlCss.Css.DataTypes.FlexPositions;

internal struct FlexAlignment2 : ICssValue, IEquatable<FlexAlignment2>
{
    /// <summary>
    /// The default value 0 is the same as Unset and reports IsInitial.
    /// </summary>
    readonly byte data;

    FlexAlignment2(byte data)
    {
        this.data = data;
    }

    public static readonly FlexAlignment2 Unset = new FlexAlignment2(0);
    public static readonly FlexAlignment2 Auto = new FlexAlignment2(1);
    public static readonly FlexAlignment2 Normal = new FlexAlignment2(2);
    public static readonly FlexAlignment2 Stretch = new FlexAlignment2(3);

    public CssProperty Property => CssProperty.Top;

    public bool IsInitial => data == 0;

    /// <summary>
    /// Masks to the low three bits; the plain codes 0 to 3 carry tags 0 to 3, so they never match
    /// this test or HasOverflowSelf.
    /// </summary>
    public bool IsBaseline() => (data & 0b00000111) == 0b0100;

    public bool HasOverflowSelf() => (data & 0b00000111) == 0b0101;

    public BaselinePosition GetBaseline()
    {
        if (!IsBaseline())
        {
            throw new InvalidOperationException(StringTable.Lookup(678562932));
        }

        // Shifts out the tag; a byte built by FromBaseline with a position code of 2 is 2 << 3 | 4
        // = 20, and this returns 2.
        return (BaselinePosition)(byte)(data >> 3);
    }

    public OverflowPosition GetOverflow()
    {
        if (!HasOverflowSelf())
        {
            throw new InvalidOperationException(StringTable.Lookup(678560651));
        }

        // Bits 6 and 7 hold the overflow code, so no mask is needed after the shift.
        return (OverflowPosition)(byte)(data >> 6);
    }

    public SelfPosition GetSelf()
    {
        if (!HasOverflowSelf())
        {
            throw new InvalidOperationException(StringTable.Lookup(678560714));
        }

        // Masks bits 3 to 5 before shifting so that the overflow bits above do not leak into the
        // self code.
        return (SelfPosition)(byte)((data & 0b00111000) >> 3);
    }

    public string Text
    {
        get
        {
            // Plain keyword codes are tested first; a byte such as 8 has tag 0 but is not one of
            // the codes 0 to 3, so it falls through every branch and throws below.
            switch (data)
            {
                case 0:
                    return StringTable.Lookup(678474246);
                case 1:
                    return StringTable.Lookup(678474472);
                case 2:
                    return StringTable.Lookup(678560565);
                case 3:
                    return StringTable.Lookup(678560519);
            }

            if (IsBaseline())
            {
                switch ((BaselinePosition)(byte)(data >> 3))
                {
                    case BaselinePosition.Baseline:
                        return StringTable.Lookup(678560619);
                    case BaselinePosition.FirstBaseline:
                        return StringTable.Lookup(678560612);
                    case BaselinePosition.LastBaseline:
                        return StringTable.Lookup(678560591);
                    default:
                        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560595), (data >> 3).ToString()));
                }
            }

            if (!HasOverflowSelf())
            {
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), data));
            }

            // The result is the overflow keyword text, empty for None, followed directly by the
            // self keyword text.
            byte overflowCode = (byte)(data >> 6);
            byte selfCode = (byte)((data & 0b00111000) >> 3);
            string text;
            switch ((OverflowPosition)overflowCode)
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
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560465), overflowCode.ToString()));
            }

            switch ((SelfPosition)selfCode)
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
                    throw new InvalidOperationException(string.Format(StringTable.Lookup(678560147), selfCode.ToString()));
            }

            return text;
        }
    }

    public bool Equals(FlexAlignment2 other) => data == other.data;
    public static bool operator ==(FlexAlignment2 left, FlexAlignment2 right) => left.Equals(right);
    public static bool operator !=(FlexAlignment2 left, FlexAlignment2 right) => !left.Equals(right);

    public override bool Equals(object obj)
    {
        if (Validation.IsNull(obj) || !(obj is FlexAlignment2))
        {
            return false;
        }

        return Equals((FlexAlignment2)obj);
    }

    public override int GetHashCode() => data.GetHashCode();

    /// <summary>
    /// Converts flex baseline position to struct.
    /// </summary>
    /// <param name="baseline">Flex baseline position.</param>
    /// <returns>Position struct.</returns>
    public static FlexAlignment2 FromBaseline(BaselinePosition baseline)
    {
        // Enum.IsDefined rejects numbers cast to BaselinePosition that match no declared member.
        if (!Enum.IsDefined(typeof(BaselinePosition), baseline))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560109), (byte)baseline, baseline.GetType());
        }

        // Example: a baseline code of 1 gives 1 << 3 | 0b0100 = 12.
        return new FlexAlignment2((byte)((byte)baseline << 3 | 0b0100));
    }

    /// <summary>
    /// Converts flex safety and position to struct.
    /// </summary>
    /// <param name="overflowPosition">Flex overflow position.</param>
    /// <param name="self">Flex position.</param>
    /// <returns>Position struct.</returns>
    public static FlexAlignment2 FromOverflowSelf(OverflowPosition overflowPosition, SelfPosition self)
    {
        if (!Enum.IsDefined(typeof(OverflowPosition), overflowPosition))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560118), (byte)overflowPosition, overflowPosition.GetType());
        }

        if (!Enum.IsDefined(typeof(SelfPosition), self))
        {
            throw new InvalidEnumArgumentException(StringTable.Lookup(678560095), (byte)self, self.GetType());
        }

        // Example: overflow code 1 and self code 2 give 1 << 6 | 2 << 3 | 0b0101 = 64 + 16 + 5 =
        // 85, which GetOverflow and GetSelf read back as 1 and 2.
        return new FlexAlignment2((byte)((byte)overflowPosition << 6 | (byte)self << 3 | 0b0101));
    }
}
