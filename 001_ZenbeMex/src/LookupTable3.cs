/*
 * Holds one encoded table copied raw from a codec stream and expands it into a ChangeList that
 * maps codes to values. Read measures the encoded length from the header and counts, rewinds, then
 * copies that many bytes, so data starts at the header. Resolve decodes the header byte: its low
 * seven bits choose a list of single codes or a list of ranges, and its top bit adds trailing
 * code/value pairs. Values for listed codes come from caller overrides when present, otherwise
 * from CharsetMap.GetCodePage.
 */
using System;

internal sealed class LookupTable3 : FactoryBase
{
    private byte[] data;

    private LookupTable3() { }

    /// <summary>
    /// Counts raw encoded bytes, header and count bytes included, not decoded entries.
    /// </summary>
    public override int GetCount()
    {
        return data.Length;
    }

    public override int GetKind(int index)
    {
        return index;
    }

    public override void Apply(AttributeSet2 target)
    {
        target.WriteBytes(data);
    }

    /// <summary>
    /// Measuring moves the stream, so the start position is saved and restored before the bytes are
    /// copied.
    /// </summary>
    public static LookupTable3 Read(CodecDescriptor source)
    {
        LookupTable3 y = new LookupTable3();
        long e = source.GetStream().Position;
        int x = MeasureLength(source);
        source.GetStream().Position = e;
        y.data = source.ReadBytes(x);
        return y;
    }

    public override ChangeList Resolve(DecodeOptions options)
    {
        ChangeList e = new ChangeList();
        // Without options an empty override list is used, so every value falls back to the code
        // page lookup.
        IndexedList2<int> x = (options == null) ? new IndexedList2<int>() : options.GetOverrides();
        // Layout 0 means single codes and any other value means ranges; Read has already rejected
        // layouts other than 0 and 1.
        int y = data[0] & 127;
        bool hasExtras = (data[0] & 128) != 0;
        if (y == 0)
            this.FillDirect(x, e);
        else
            this.FillRanges(x, e);
        if (hasExtras)
            this.FillExtras(y, e);
        return e;
    }

    /// <summary>
    /// data[1] is the entry count and one code byte follows per entry; each code gets the value for
    /// its position, e.g. codes 65 and 66 get the values for indexes 0 and 1.
    /// </summary>
    private void FillDirect(IndexedList2<int> overrides, ChangeList target)
    {
        int count = data[1];
        for (int y = 0; y < count; y++)
        {
            int code = data[2 + y];
            target[code] = GetValue(overrides, y);
        }
    }

    /// <summary>
    /// Each range is a start byte and a length byte, inclusive: start 10 with length 2 covers codes
    /// 10, 11 and 12. Here the value is looked up by the code itself, not by the entry position.
    /// </summary>
    private void FillRanges(IndexedList2<int> overrides, ChangeList target)
    {
        int count = data[1];
        for (int y = 0; y < count; y++)
        {
            byte first = data[2 + y * 2];
            int last = first + data[2 + y * 2 + 1];
            for (int code = first; code <= last; code++)
            {
                target[code] = GetValue(overrides, code);
            }
        }
    }

    /// <summary>
    /// Override slots are one-based, so index 0 is checked at slot 1; a missing slot falls back to
    /// the code page lookup.
    /// </summary>
    private static int GetValue(IndexedList2<int> overrides, int index)
    {
        if (!overrides.HasIndex(index + 1))
        {
            return CharsetMap.GetCodePage(index);
        }
        return overrides[index + 1];
    }

    /// <summary>
    /// Extras begin just past the body, at 2 + count for single codes or 2 + 2 * count for ranges.
    /// Each extra is a code byte plus a big-endian 16-bit value, e.g. bytes 7, 0x01, 0x2C set code
    /// 7 to 300.
    /// </summary>
    private void FillExtras(int kind, ChangeList target)
    {
        int x = 2 + ((kind == 0) ? data[1] : data[1] * 2);
        int count = data[x++];
        for (int i = 0; i < count; i++)
        {
            int code = data[x++];
            int value = (data[x++] << 8) + data[x++];
            target[code] = value;
        }
    }

    /// <summary>
    /// Measures the body first; when extras are flagged the stream is moved to the end of the body
    /// to read the extras count. The stream position is left moved for Read to restore.
    /// </summary>
    private static int MeasureLength(CodecDescriptor source)
    {
        long pos = source.GetStream().Position;
        short header = source.ReadInt16();
        int x = header & 127;
        bool hasExtras = (header & 128) != 0;
        int y = MeasureBody(source, x);
        if (hasExtras)
        {
            source.GetStream().Position = pos + y;
            y += MeasureExtras(source);
        }
        return y;
    }

    private static int MeasureBody(CodecDescriptor source, int kind)
    {
        switch (kind)
        {
            case 0:
                return MeasureDirect(source);
            case 1:
                return MeasureRanges(source);
            default:
                // Header layouts other than 0 and 1 throw here, before any bytes are copied.
                throw new InvalidOperationException(StringTable2.Lookup(-2076888376));
        }
    }

    /// <summary>
    /// Header and count bytes plus one byte per code.
    /// </summary>
    private static int MeasureDirect(CodecDescriptor source)
    {
        short e = source.ReadInt16();
        return 2 + e;
    }

    /// <summary>
    /// Header and count bytes plus two bytes per range.
    /// </summary>
    private static int MeasureRanges(CodecDescriptor source)
    {
        short e = source.ReadInt16();
        return 2 + e * 2;
    }

    /// <summary>
    /// One count byte plus three bytes per extra entry.
    /// </summary>
    private static int MeasureExtras(CodecDescriptor source)
    {
        short e = source.ReadInt16();
        return 1 + e * 3;
    }
}
