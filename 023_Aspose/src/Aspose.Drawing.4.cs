/*
 * Collects small internal helpers that share no state with one another. SessionSender uses its O
 * flag to choose between a whole-surface worker and a caller-region worker, then passes that
 * worker with the requested rectangle to RegionScheduler.d. SignalTable keeps three per-layer
 * array maps filled through Add and derives decibel and ratio figures from them. BitPacker runs a
 * masked running sum over samples packed inside bytes and carries the sum across calls, while
 * BitMapper walks a one-bit-per-pixel mask row by row and maps each bit through oer(). The
 * remaining classes read a code or tag from a stream, hold names, or format settings as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

[ArrayLayout(ClassKind.Sealed)]
internal sealed class SessionSender : SettingsData
{
    public SessionSender(CompressionOptions image, int w, int h, DecodeOptions3 p) : base(image, w, h, p)
    {
    }

    [ConstructorMarker]
    protected SessionSender()
    {
    }

    public override void Send(ByteSource2 g, IntRect rect, CopyStepBase attributes)
    {
        // When O is set, the worker covers the full u by this.g area from the origin; otherwise it
        // is limited to the caller's rect.
        IntRect bounds = O ? new IntRect(0, 0, u, this.g) : rect;
        IBytesSized renderer = O
            ? new ImageRenderer(this, g, attributes, bounds)
            : new TileDecoder(this, g, attributes, rect);
        ((BufferProvider)renderer).NEiFd(aw_.iry());
        // The scheduler is still given the caller's rect even when the renderer was built over the
        // full bounds, so only the requested region is driven through it.
        RegionScheduler.d(rect, (DecodeHandler)renderer, (IRegionOwner)jzp());
    }

    public override void SendWithOptions(ByteSource2 g, IntRect dstRect, BitFormat srcUnit, ByteSink imageAttr)
    {
        IntRect destRect = O ? new IntRect(0, 0, u, this.g) : dstRect;
        // Both encoder choices receive destRect, which is the full area when O is set and dstRect
        // otherwise.
        Ye encoder = O
            ? new StripEncoder(this, g, srcUnit, imageAttr, destRect)
            : new StripEncoderBase(this, g, srcUnit, imageAttr, destRect);
        // The using block disposes the encoder once scheduling returns or throws.
        using (encoder)
        {
            RegionScheduler.d(dstRect, (DecodeHandler)encoder, (IRegionOwner)jzp());
        }
    }
}

[Marker]
internal sealed class DefaultOptions2
{
}

internal sealed class DefaultContext
{
}

/// <summary>
/// Lookups treat layer as a dense index because the range checks compare it against each map's
/// Count, so layers are expected to be added as 0, 1, 2 and so on.
/// </summary>
[Serializable]
internal sealed class SignalTable : ICloneable
{
    private readonly Dictionary<int, int[]> values;
    private readonly Dictionary<int, int[]> maximumValues;
    private readonly Dictionary<int, double[]> weights;

    public SignalTable(int numberOfLayers)
    {
        this.values = new Dictionary<int, int[]>();
        this.maximumValues = new Dictionary<int, int[]>();
        this.weights = new Dictionary<int, double[]>();
    }

    /// <summary>
    /// Takes the given dictionaries as they are, without copying; Clone passes it freshly copied
    /// ones.
    /// </summary>
    private SignalTable(Dictionary<int, int[]> c, Dictionary<int, int[]> dr, Dictionary<int, double[]> dd)
    {
        this.values = c;
        this.maximumValues = dr;
        this.weights = dd;
    }

    public int Count()
    {
        return this.values.Count;
    }

    /// <summary>
    /// Clone already returns a new table; the cast and NonNull.Require only give the result its
    /// concrete type.
    /// </summary>
    public SignalTable DeepCopy()
    {
        return NonNull.Require<SignalTable>((SignalTable)this.Clone());
    }

    /// <summary>
    /// Each array is copied element by element, so the copy and the source can be changed
    /// independently; a null array stays null.
    /// </summary>
    public object Clone()
    {
        Dictionary<int, int[]> c = this.CopyDictionary<int, int>(this.values);
        Dictionary<int, int[]> d = this.CopyDictionary<int, int>(this.maximumValues);
        Dictionary<int, double[]> e =
            this.CopyDictionary<int, double>(this.weights);
        return new SignalTable(c, d, e);
    }

    /// <summary>
    /// Computes 20·log10(value) − 10·log10(oz.d(matrix)); for value 255 and an oz.d result of 100,
    /// that is about 48.13 − 20 = 28.13. Both logarithms need positive input, hence the two checks.
    /// </summary>
    public static double GainDb(double[] matrix, int value)
    {
        if (value <= 0)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829830));
        }

        double num = oz.d(matrix);
        if (num <= 0.0)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829906));
        }

        return 20.0 * Math.Log10((double)value) - 10.0 * Math.Log10(num);
    }

    /// <summary>
    /// Divides the oz.d result of the layer's maximum array by value, which must be positive so the
    /// divisor is never zero or negative.
    /// </summary>
    public double ScaledAmplitude(int layer, int value)
    {
        if (value <= 0)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829741));
        }

        if (layer < 0 || layer >= this.maximumValues.Count)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829820));
        }

        return (double)oz.d(this.maximumValues[layer]) / (double)value;
    }

    public double Amplitude(int layer)
    {
        if (layer < 0 || layer >= this.weights.Count)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829820));
        }

        return (double)oz.d(this.weights[layer]);
    }

    public int[] GetIndices(int layer)
    {
        if (layer < 0 || layer >= this.values.Count)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829820));
        }

        return this.values[layer];
    }

    /// <summary>
    /// Each stored int is narrowed to its low eight bits, so 300 becomes 44 and -1 becomes 255.
    /// </summary>
    public byte[] GetBytes(byte layer)
    {
        if (layer < 0 || layer >= this.values.Count)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829820));
        }

        byte[] array = new byte[this.values[(int)layer].Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = (byte)this.values[(int)layer][i];
        }

        return array;
    }

    /// <summary>
    /// Uses the same formula as GainDb but takes the second term from the layer's weights array
    /// instead of a caller-supplied one.
    /// </summary>
    public double GainDbAt(int layer, int value)
    {
        if (value <= 0)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829830));
        }

        if (layer < 0 || layer >= this.weights.Count)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829820));
        }

        double num = oz.d(this.weights[layer]);
        if (num <= 0.0)
        {
            throw new DecodeException2(ResourceCache.Lookup(596829906));
        }

        return 20.0 * Math.Log10((double)value) - 10.0 * Math.Log10(num);
    }

    /// <summary>
    /// Dictionary.Add throws if the layer is already present; the three arrays are stored by
    /// reference, not copied.
    /// </summary>
    internal void Add(int layer, int[] values, int[] maximumValues, double[] weights)
    {
        this.values.Add(layer, values);
        this.maximumValues.Add(layer, maximumValues);
        this.weights.Add(layer, weights);
    }

    private Dictionary<TKey, TValue[]> CopyDictionary<TKey, TValue>(Dictionary<TKey, TValue[]> values) where
        TKey : struct
        where TValue : struct
    {
        Dictionary<TKey, TValue[]> dictionary = new Dictionary<TKey, TValue[]>();
        foreach (KeyValuePair<TKey, TValue[]> value in values)
        {
            TValue[] array = null;
            if (value.Value != null)
            {
                array = new TValue[value.Value.Length];
                Array.Copy((Array)value.Value, 0, (Array)array, 0,
                    array.Length);
            }

            dictionary.Add(value.Key, array);
        }

        return dictionary;
    }
}

internal sealed class CodeHolder
{
    private ushort code;

    public CodeHolder()
    {
    }

    public ushort Code()
    {
        return this.code;
    }

    public void Code(ushort value)
    {
        this.code = value;
    }

    /// <summary>
    /// After the call to reader.c(2), the value from reader.d is cast to ushort, which keeps only
    /// its low 16 bits.
    /// </summary>
    public static CodeHolder Read(InputReader reader)
    {
        CodeHolder obj = new CodeHolder();
        reader.c(2);
        reader.d(out int value);
        obj.Code((ushort)value);
        return obj;
    }
}

internal sealed class NameList : CollectionBase
{
    public NameList()
    {
    }

    public void AddName(string value)
    {
        List.Add((object)value);
    }

    /// <summary>
    /// The indexer casts the stored object back to string; IndexerName keeps its metadata name as
    /// Item.
    /// </summary>
    [IndexerName("Item")]
    public string this[int index] => (string)List[index];
}

internal sealed class Uint32ReaderFormat : ChunkHandler
{
    public Uint32ReaderFormat()
    {
    }

    /// <summary>
    /// Reads four bytes as a little-endian UInt32 and keeps only the low 16 bits, so 0x00012345
    /// becomes the tag 0x2345. The incoming record is wrapped in a TaggedKey, and the ref argument
    /// is replaced by it. The method returns true whenever the read succeeds; a short stream makes
    /// ReadUInt32 throw.
    /// </summary>
    internal override bool Read(ref Record2 buffer, Stream stream)
    {
        TaggedKey v = new TaggedKey(buffer);
        BinaryReader reader = new BinaryReader(stream);
        v.SetTag((Payload)(ushort)reader.ReadUInt32());
        buffer = v;
        return true;
    }
}

[ArrayLayout(ClassKind.Sealed)]
internal sealed class ReportConfig : NamedSetting
{
    [ConstructorMarker]
    public ReportConfig() : base(ResourceCache.Lookup(596771535), ResourceCache.Lookup(596771379))
    {
    }

    public ReportConfig(string name) : this()
    {
        Name = name;
    }

    [Length]
    public string[] Items { get; set; }

    [Length]
    public bool Flag { get; set; }

    [Length]
    public string Description { get; set; }

    [Length]
    public string Name { get; set; }

    [Length]
    public string Version { get; set; }

    [Length]
    public string Owner { get; set; }

    [Length]
    public string Location { get; set; }

    [Length]
    public string Notes { get; set; }

    /// <summary>
    /// Each line goes through the same format string with a label, a value and a newline. Items is
    /// joined with commas and skipped when null, while the other properties are written even when
    /// null or empty.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        if (Items != null)
        {
            sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771333), string.Join(", ", Items), '\n');
        }

        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771448), Flag.ToString(), '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771410), Description, '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596771407), Name, '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596772262), Version, '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596772255), Owner, '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596772232), Location, '\n');
        sb.AppendFormat(ResourceCache.Lookup(596776933), ResourceCache.Lookup(596772325), Notes, '\n');
        return sb.ToString();
    }
}

internal sealed class BitPacker : ArrayTransformBase
{
    /// <summary>
    /// Keeps the low bpp bits, for example 0x0F for bpp 4, and doubles as the modulus of the
    /// running sum.
    /// </summary>
    private readonly byte mask;
    /// <summary>
    /// Carries the running sum from one call to the next until ResetState clears it.
    /// </summary>
    private byte lastValue;

    public BitPacker(int bpp, int w, int h, IntRect rect) : base(bpp, w, h, rect)
    {
        mask = (byte)((1 << bpp) - 1);
    }

    protected override void WriteBits(ref int decodedLength, byte[] decodeBuff, int byteOffset, int reqBitOffset, int bitCount)
    {
        ProcessBits(ref decodedLength, decodeBuff, byteOffset, reqBitOffset, bitCount, true);
    }

    protected override void ResetState()
    {
        lastValue = 0;
    }

    /// <summary>
    /// Runs the same sum without writing back; it discards the count but still advances lastValue.
    /// </summary>
    protected override void ReadBits(byte[] decodeBuff, int byteOffset, int reqBitOffset, int bitCount)
    {
        int decodedLength = 0;
        ProcessBits(ref decodedLength, decodeBuff, byteOffset, reqBitOffset, bitCount, false);
    }

    /// <summary>
    /// bitCount counts samples, each d() bits wide, read most significant first, and each byte
    /// yields as many samples as fit after reqBitOffset. Every sample is added to the running sum
    /// modulo mask + 1 and, when writeBack is set, replaced by that sum. With d() = 4, lastValue 2
    /// and byte 0x35: 3 + 2 = 5, then 5 + 5 = 10, so the byte becomes 0x5A and lastValue becomes
    /// 10.
    /// </summary>
    private void ProcessBits(ref int decodedLength, byte[] decodeBuff, int byteOffset, int reqBitOffset, int bitCount, bool writeBack)
    {
        int num = d();
        byte b = lastValue;
        while (bitCount > 0)
        {
            int num2 = Math.Min(bitCount, (8 - reqBitOffset) / num);
            byte num3 = decodeBuff[byteOffset];
            for (int i = 1; i <= num2; i++)
            {
                byte b2 = (byte)((num3 >> 8 - reqBitOffset - i * num) & mask);
                b = (byte)(b + b2);
                b = (byte)(b & mask);
                if (writeBack)
                {
                    SetBits(ref num3, b, 8 - reqBitOffset - i * num);
                }

                decodedLength++;
            }

            if (writeBack)
            {
                decodeBuff[byteOffset] = num3;
            }

            // The next byte is taken only when the offset reaches exactly 8, so sample widths are
            // expected to divide eight.
            reqBitOffset += num2 * num;
            if (reqBitOffset == 8)
            {
                reqBitOffset = 0;
                byteOffset++;
            }

            bitCount -= num2;
        }

        lastValue = b;
    }

    /// <summary>
    /// Clears the mask-wide field at shift i and ORs in v; for mask 0x0F, i 4, a 0x35 and v 5, the
    /// result is 0x55.
    /// </summary>
    private void SetBits(ref byte a, byte v, int i)
    {
        v = (byte)(v << i);
        int num = mask << i;
        a = (byte)(a & (byte)(num ^ 255));
        a = (byte)(a | v);
    }
}

internal sealed class BitMapper : sF
{
    public BitMapper(SurfaceOwner info, ByteBuffer imgResType, ColorTable source, DecodeOptions3 p) : base(info, imgResType, source, p)
    {
    }

    /// <summary>
    /// indexedImageArray is filled densely, with each row starting at width × row, while mask rows
    /// start at maskImageStride × row.
    /// </summary>
    public override void MapBits(int[] indexedImageArray, byte[] maskImageArray, IntRect bounds, int maskImageStride)
    {
        if ((oer()) == null)
        {
            throw new NotSupportedException(ResourceCache.Lookup(596820103));
        }

        int num;
        for (int i = 0; i < bounds.GetHeight(); i++)
        {
            int num2 = bounds.GetWidth() * i;
            int num3 = maskImageStride * i;
            num = 0;
            // The left edge of bounds may fall mid-byte; num4 is its bit offset inside the first
            // mask byte of each row.
            int num4 = bounds.GetLeft() % 8;
            for (; num < bounds.GetWidth(); num++)
            {
                int num5 = num3 + (num + num4) / 8;
                // Equals 7 − ((num + num4) % 8). With left 13, num4 is 5, so pixel 0 reads bit 2
                // of byte 0, and pixel 3 gives −1, which wraps to bit 7 of byte 1.
                int num6 = 8 - 1 - num % 8 - num4;
                if (num6 < 0)
                {
                    num6 += 8;
                }

                int bit = (maskImageArray[num5] >> num6) & 1;
                // Each bit goes through oer().R0iFv, and the result is stored as the pixel value.
                int num7 = oer()
                    .R0iFv(bit);
                indexedImageArray[num2 + num] = num7;
            }
        }
    }
}
