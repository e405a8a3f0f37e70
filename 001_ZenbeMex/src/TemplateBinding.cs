/*
 * Holds several small internal types: a serializer that picks a preset by context, a rule that
 * adds two sections, an empty base class, an XML writer for page size and orientation features, a
 * lazily cached token type for a value, and a bit reader over 16-bit little-endian words with
 * table-driven symbol decoding. They share no state, and StringTable2 supplies every element and
 * attribute name.
 */
using System;

internal sealed class TemplateBinding : BaseSerializer
{
    private static readonly SlotArray presets;

    internal TemplateBinding(ChartContext4 context) : base(context)
    {
        // The preset is indexed by context.doof(), and only index 1 is filled in the static
        // constructor.
        enmn(presets[context.doof()]);
    }

    static TemplateBinding()
    {
        presets = new SlotArray();
        presets[1] = new ColorPresetEntry((ThemeColorGradient)null, (LineDefinition)null, (EffectDefinition)null);
    }
}

internal sealed class SectionBuilder : RuleBase
{
    public SectionBuilder()
    {
    }

    protected override void BuildSections(IStyledNode2 node, RuleSink sink)
    {
        // The two base helpers run in this order on the same node and sink.
        RuleBase.cbqe(node, sink);
        RuleBase.cbqf(node, sink);
    }
}

internal abstract class ComponentBase
{
    protected ComponentBase()
    {
    }
}

internal static class ReportWriter4
{
    /// <summary>
    /// Root, size and flag sections must all be written before EndDocument; WriteHeader writes only
    /// the root.
    /// </summary>
    public static void WriteFullReport(IndentedXmlWriter writer, System.Drawing.SizeF size, bool flag)
    {
        WriteRoot(writer);
        WriteSize(writer, size);
        WriteFlagFeature(writer, flag);
        writer.EndDocument();
    }

    public static void WriteHeader(IndentedXmlWriter writer)
    {
        WriteRoot(writer);
        writer.EndDocument();
    }

    private static void WriteRoot(IndentedXmlWriter writer)
    {
        writer.WriteStartDocument(StringTable2.Lookup(-2076712866));
        writer.WriteAttribute(StringTable2.Lookup(-2076717247), StringTable2.Lookup(-2076898735));
        writer.WriteAttribute(StringTable2.Lookup(-2076712896), StringTable2.Lookup(-2076712848));
        writer.WriteAttribute(StringTable2.Lookup(-2076936074), StringTable2.Lookup(-2076936090));
        writer.WriteAttribute(StringTable2.Lookup(-2076712793), StringTable2.Lookup(-2076712745));
        writer.WriteAttribute(StringTable2.Lookup(-2076712728), StringTable2.Lookup(-2076712163));
        writer.WriteAttribute(StringTable2.Lookup(-2076712086), StringTable2.Lookup(-2076712038));
    }

    private static void WriteSize(IndentedXmlWriter writer,
                             System.Drawing.SizeF size)
    {
        // A square size counts as not landscape; e.g. 800 by 600 is landscape, so shortSide comes
        // from 600 and longSide from 800.
        bool isLandscape = size.Width > size.Height;
        int shortSide =
            isLandscape
                ? UnitConverter.dpqz((double)size.Height)
                : UnitConverter.dpqz((double)size.Width);
        int longSide =
            isLandscape
                ? UnitConverter.dpqz((double)size.Width)
                : UnitConverter.dpqz((double)size.Height);
        StartFeature(writer, StringTable2.Lookup(-2076711990));
        StartOption(writer, SizeCalculator.ccgy(size, isLandscape));
        StartScoredProperty(writer, StringTable2.Lookup(-2076711950));
        WriteValue(writer, StringTable2.Lookup(-2076712423), shortSide.ToString());
        // Each EndElement closes the latest open element: WriteValue closes its own, these two
        // close the scored properties, and the next two close the option and the feature.
        writer.EndElement();
        StartScoredProperty(writer, StringTable2.Lookup(-2076712433));
        WriteValue(writer, StringTable2.Lookup(-2076712423), longSide.ToString());
        writer.EndElement();
        writer.EndElement();
        writer.EndElement();
        StartFeature(writer, StringTable2.Lookup(-2076712395));
        StartOption(writer,
                 isLandscape
                     ? StringTable2.Lookup(-2076712384)
                     : StringTable2.Lookup(-2076712365));
        writer.EndElement();
        writer.EndElement();
    }

    private static void WriteFlagFeature(IndentedXmlWriter writer, bool flag)
    {
        StartFeature(writer,
                 flag
                     ? StringTable2.Lookup(-2076712290)
                     : StringTable2.Lookup(-2076712332));
        StartOption(writer, StringTable2.Lookup(-2076712313));
        writer.EndElement();
        writer.EndElement();
    }

    private static void StartFeature(IndentedXmlWriter writer,
                             string name)
    {
        // Feature, option and scored property elements carry the same name attribute and stay open
        // for the caller to close.
        writer.WriteStartElement(StringTable2.Lookup(-2076712278));
        writer.WriteAttribute(StringTable2.Lookup(-2076914704), name);
    }

    private static void StartOption(IndentedXmlWriter writer,
                             string name)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076712232));
        writer.WriteAttribute(StringTable2.Lookup(-2076914704), name);
    }

    private static void StartScoredProperty(IndentedXmlWriter writer,
                             string name)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076712241));
        writer.WriteAttribute(StringTable2.Lookup(-2076914704), name);
    }

    private static void WriteValue(IndentedXmlWriter writer,
                             string type, string value)
    {
        writer.WriteStartElement(StringTable2.Lookup(-2076712202));
        writer.WriteAttribute(StringTable2.Lookup(-2076935257), type);
        writer.WriteEscapedString(value);
        writer.EndElement();
    }
}

internal sealed class LazyValue<T0> : TypedValueBase<T0>
{
    private readonly ListSource<T0> source;
    /// <summary>
    /// Null until the first GetCachedValue call, then holds the token type computed once from
    /// Value.
    /// </summary>
    private JsonTokenType? cachedValue;

    public LazyValue(T0 value, ListSource<T0> source, DebugFlag? flag = null) : base(value, flag)
    {
        this.source = source;
    }

    private protected override JsonTokenType GetCachedValue()
    {
        JsonTokenType value = cachedValue.GetValueOrDefault();
        // Only the first call serializes; later calls return the stored value.
        if (!cachedValue.HasValue)
        {
            value = ComputeValue();
            cachedValue = value;
            return value;
        }
        return value;
    }

    internal override DataValue CreateSource()
    {
        return ReferenceResolver.amej<T0>(Value, source);
    }

    public override void WriteTo(ValueWriter writer, SerializationContext context = null)
    {
        if (writer == null)
        {
            Diagnostics2.awnq(StringTable2.Lookup(-2077858270));
        }
        ListSource<T0> listSource = source;
        // A context other than the source's own is cleared and resolves a new ListSource for T0;
        // with no context the stored source writes Value.
        if (context != null && !ReferenceEquals(context, listSource.fkhl))
        {
            context.cars();
            listSource =
                (ListSource<T0>)context.carr(typeof (T0), true, true, false,
                                               false);
        }
        listSource.baub(writer, in Value, null);
    }

    private JsonTokenType ComputeValue()
    {
        // Rents a pooled writer with a 16384 buffer, writes Value, flushes and reads the first
        // token back to get its type; finally returns writer and stream to the pool even if
        // writing throws.
        ValueWriter writer = SerializerPool.Rent(default(FormatSettings3), 16384, out PooledBufferStream stream);
        JsonTokenType result;
        try
        {
            WriteTo(writer, null);
            writer.enjo();
            Reader2 reader = new Reader2(stream.eydi().cubc(), default(ReaderOptions));
            reader.duym();
            result = ValueConverter.bayn(reader.duyf());
        }
        finally
        {
            SerializerPool.Return(writer, stream);
        }
        return result;
    }
}

internal sealed class BitReader3
{
    private readonly byte[] data;
    /// <summary>
    /// position is the next unread byte; bitBuffer holds bitCount unread bits aligned to bit 31.
    /// </summary>
    private int position;
    private int bitBuffer;
    private int bitCount;

    internal BitReader3(byte[] data)
    {
        this.data = data;
    }

    internal int ReadBits(int count)
    {
        int value = PeekBits(count);
        DropBits(count);
        return value;
    }

    internal int ReadSymbol(int[] table, byte[] lengths, int tableBits, int symbolCount)
    {
        // An entry below symbolCount is a direct hit and only its code length is consumed;
        // otherwise it is a tree node and decoding continues one bit at a time.
        int index = PeekBits(tableBits);
        int symbol = table[index];
        if (symbol < symbolCount)
        {
            int length = lengths[symbol];
            DropBits(length);
            return symbol;
        }
        DropBits(tableBits);
        var node = symbol;
        do
        {
            // Each step goes to child node*2 plus the next bit; an index past the table returns
            // -1.
            node *= 2;
            node += ReadBits(1);
            if (node >= table.Length)
            {
                return -1;
            }
            node = table[node];
        } while (node >= symbolCount);
        symbol = node;
        return symbol;
    }

    internal void AlignToByte()
    {
        // Whole unread 16-bit words go back to the byte position and the rest is dropped: with 20
        // bits held, position moves back 2 bytes and 4 bits are discarded.
        int words = bitCount / 16;
        position -= words * 2;
        DropBits(bitCount);
    }

    internal void SkipByte()
    {
        // Byte-level reads need an empty bit buffer, so AlignToByte must come first.
        if (bitCount != 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076321263));
        }
        position++;
    }

    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
        if (bitCount != 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076321263));
        }
        Array.Copy(data, position, buffer, offset, count);
        position += count;
    }

    internal int ReadInt32()
    {
        if (bitCount != 0)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076321263));
        }
        int value = BitConverter.ToInt32(data, position);
        position += 4;
        return value;
    }

    internal int Remaining()
    {
        return data.Length - position;
    }

    private void EnsureBits(int count)
    {
        while (bitCount < count)
        {
            // Words are little-endian, low byte first, and each is placed just below the bits
            // already held.
            int low = NextByte();
            int word = NextByte() << 8 | low;
            bitBuffer |= (word << (16 - bitCount));
            bitCount += 16;
        }
    }

    private int PeekBits(int count)
    {
        EnsureBits(count);
        int shift = 32 - count;
        // The arithmetic shift can copy the sign bit in, so the mask keeps only count bits.
        int mask = ~(-1 << count);
        return bitBuffer >> shift & mask;
    }

    private void DropBits(int count)
    {
        bitBuffer <<= count;
        bitCount -= count;
    }

    private int NextByte()
    {
        // Past the end it yields zero and leaves position unchanged.
        if (position < data.Length)
        {
            byte value = data[position];
            position++;
            return value;
        }
        return 0;
    }
}
