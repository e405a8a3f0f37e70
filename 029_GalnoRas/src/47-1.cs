/*
 * UlongValue holds one 64-bit unsigned number as a ValueNode and fills it from boxed objects or
 * from other value nodes, using unchecked casts so that out-of-range signed inputs wrap instead of
 * throwing. MinWidthValue is a separate immutable struct for the min-width value. It is either a
 * length, tagged kind 0, or one of four keywords, tagged kinds 1 to 4. CssText turns the tag into
 * text, and Serialize wraps that text in a tag through MarkupWriter. FromLength is the only public
 * way to build a length value, and it rejects some lengths.
 */
using System;
using System.IO;

internal sealed class UlongValue : ValueNode
{
    /// <summary>
    /// Stays 0 until SetValue, SetValue3 or CopyFrom assigns it.
    /// </summary>
    private ulong value;

    /// <summary>
    /// Passes code 14 to the base. CopyFrom's case 14 casts a source with that code to UlongValue,
    /// so this number identifies the type.
    /// </summary>
    public UlongValue() : base(14)
    {
    }

    public ulong GetValue()
    {
        return value;
    }

    public void SetValue(ulong value)
    {
        this.value = value;
    }

    public override object Value21()
    {
        return this.GetValue();
    }

    /// <summary>
    /// Short, int and long are cast unchecked, so negatives keep their bit pattern: int -1 becomes
    /// 18446744073709551615. Float and double are truncated toward zero, so 3.9 becomes 3. Any
    /// other input goes through Convert.ToUInt64, which checks its range and throws for a negative
    /// number, unlike the branches above.
    /// </summary>
    public override void SetValue3(object input)
    {
        if (input is short)
        {
            this.SetValue(unchecked((ulong)((short)input)));
        }
        else if (input is int)
        {
            this.SetValue(unchecked((ulong)((int)input)));
        }
        else if (input is long)
        {
            this.SetValue(unchecked((ulong)((long)input)));
        }
        else if (input is float)
        {
            this.SetValue(unchecked((ulong)((float)input)));
        }
        else if (input is double)
        {
            this.SetValue(unchecked((ulong)((double)input)));
        }
        else
        {
            this.SetValue(Convert.ToUInt64(input));
        }
    }

    /// <summary>
    /// The copy gets both the number and whatever lta() returns on this node, which it passes to
    /// its own dsa.
    /// </summary>
    public override ValueNode Clone()
    {
        var copy = new UlongValue();
        copy.SetValue(this.value);
        copy.dsa(this.lta());
        return copy;
    }

    public override ValueNode CopyFrom(ValueNode source)
    {
        // The lta value is copied before the switch. If the code is unknown, this node has already
        // taken the source's lta value when the exception is thrown.
        this.dsa(source.lta());
        // Each case casts the source to the concrete type that owns its code, so a node whose
        // dsa() code does not match its class fails with an InvalidCastException.
        switch ((int)source.dsa())
        {
            case 15:
                // The dja() result goes through Convert.ToByte before widening, so it must fit 0
                // to 255 or an OverflowException is thrown.
                this.SetValue(unchecked((ulong)Convert.ToByte(((BooleanAttribute)source).dja())));
                break;
            case 12:
                this.SetValue(unchecked((ulong)((ByteValue)source).GetNumber()));
                break;
            case 26:
                this.SetValue(unchecked((ulong)((Int16Value)source).GetValue()));
                break;
            case 1:
                this.SetValue(unchecked((ulong)((SizeHolder)source).ftc()));
                break;
            case 17:
                this.SetValue(unchecked((ulong)((SByteValue)source).GetValue()));
                break;
            case 16:
                this.SetValue(unchecked((ulong)((UInt16Variant)source).GetValue()));
                break;
            case 3:
                this.SetValue(unchecked((ulong)((UnsignedIntegerValue)source).GetValue()));
                break;
            case 13:
                this.SetValue(unchecked((ulong)((Int64Variant)source).GetValue()));
                break;
            case 14:
                this.SetValue(((UlongValue)source).GetValue());
                break;
            case 19:
                // Convert.ToUInt64 is checked, so a negative bks() value throws here instead of
                // wrapping like the cast cases.
                this.SetValue(Convert.ToUInt64(((EnumProperty)source).bks()));
                break;
            case 7:
                this.SetValue(Convert.ToUInt64(((ObjectValue)source).GetValue()));
                break;
            case 0:
                // The handle is narrowed to long first and then reinterpreted, so a negative value
                // keeps its bits. For example, -1 becomes ulong.MaxValue.
                this.SetValue(unchecked((ulong)(long)((HandleValueNode)source).GetHandle()));
                break;
            case 20:
                this.SetValue(unchecked((ulong)((NumericValue)source).Value2()));
                break;
            case 22:
                this.SetValue(unchecked((ulong)((FloatPropertyValue)source).Value20()));
                break;
            case 8:
                this.SetValue(unchecked((ulong)((NumberValue)source).GetNumber()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return this;
    }
}

/// <summary>
/// The tag in kind selects the meaning: 0 is a length, 1 is auto, 2 is inherit, 3 is initial and 4
/// is unset, matching the static fields and the CssText switch.
/// </summary>
internal struct MinWidthValue : IDescribable, ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<MinWidthValue>
{
    public const string Name = "min-width";

    private readonly byte kind;
    private readonly CssLength2 length;

    /// <summary>
    /// Keyword values always carry CssLength2.Zero, so two keywords of the same kind compare equal
    /// and hash alike.
    /// </summary>
    private MinWidthValue(byte kind)
    {
        this.kind = kind;
        length = CssLength2.Zero;
    }

    /// <summary>
    /// A length value is always tagged kind 0. FromLength validates the length before calling this.
    /// </summary>
    private MinWidthValue(CssLength2 length)
    {
        kind = 0;
        this.length = length;
    }

    public static readonly MinWidthValue LengthKind = new MinWidthValue((byte)0);
    public static readonly MinWidthValue AutoKeyword = new MinWidthValue((byte)1);
    public static readonly MinWidthValue InheritKeyword = new MinWidthValue((byte)2);
    public static readonly MinWidthValue InitialKeyword = new MinWidthValue((byte)3);
    public static readonly MinWidthValue UnsetKeyword = new MinWidthValue((byte)4);

    public string PropertyName()
    {
        return StringTable.Lookup(678504308);
    }

    /// <summary>
    /// Always false, for keywords and lengths alike.
    /// </summary>
    public bool HasContent()
    {
        return false;
    }

    public ValueKind2 Kind()
    {
        return ValueKind2.MinWidth;
    }

    /// <summary>
    /// Only a length value consults length.dta(), and every keyword answers false.
    /// </summary>
    public bool HasLength()
    {
        if (kind == 0)
        {
            return length.dta();
        }
        return false;
    }

    public bool IsKeyword()
    {
        // True only for kinds 2, 3 and 4 (inherit, initial, unset). Auto (1) and a length (0) are
        // not counted.
        return kind >= 2 && !(kind > 4);
    }

    public bool IsLength()
    {
        return kind == 0;
    }

    /// <summary>
    /// Throws for every keyword kind, auto included.
    /// </summary>
    public CssLength2 GetLength()
    {
        if (this.IsLength())
        {
            return length;
        }
        throw new InvalidOperationException(StringTable.Lookup(678578207));
    }

    public string CssText()
    {
        // The constructors only produce kinds 0 to 4, so the default branch is reached only if
        // that invariant is broken.
        switch (kind)
        {
            case 0:
                return length.ToString();
            case 1:
                return StringTable.Lookup(678474246);
            case 2:
                return StringTable.Lookup(678468093);
            case 3:
                return StringTable.Lookup(678468047);
            case 4:
                return StringTable.Lookup(678467897);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }

    public string Serialize(LayoutState context)
    {
        // Both Serialize overloads use the same StringTable id as PropertyName for the tag name,
        // with CssText as the content.
        return MarkupWriter.RenderTag(StringTable.Lookup(678504308), CssText(), context);
    }

    public void Serialize(LayoutState context, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678504308), CssText(), context, writer);
    }

    public bool Equals(MinWidthValue other)
    {
        // Compares the tag and the length. Keywords match on tag alone, because their length is
        // always Zero.
        return kind == other.kind && length == other.length;
    }

    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        // Goes through the object overload, so any ITextNode that is not a boxed MinWidthValue is
        // unequal.
        return Equals((object)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is MinWidthValue && Equals((MinWidthValue)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The kind hash is multiplied by 397 and XORed with the length hash. Unchecked lets
            // the multiplication wrap on overflow.
            return kind.GetHashCode() * 397 ^ length.GetHashCode();
        }
    }

    public static bool operator ==(MinWidthValue left, MinWidthValue right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(MinWidthValue left, MinWidthValue right)
    {
        return !left.Equals(right);
    }

    public static MinWidthValue FromLength(CssLength2 value)
    {
        // A length with dtg() true is rejected first.
        if (value.dtg())
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678576216), StringTable.Lookup(678576159));
        }
        // A length with dta() false is also rejected when ltj() reads as byte 0. Every other
        // length is wrapped as kind 0.
        if (!value.dta() && (byte)value.ltj() == 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Lookup(678576213));
        }
        return new MinWidthValue(value);
    }
}
