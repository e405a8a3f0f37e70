/*
 * Holds two helpers. ByteClassifierResolver hands a ByteMatchingReader table item its own instance
 * for matching, classifies bytes against two small symbol lists, and builds FirstByteReader
 * chunks. ColorAccumulator2 sums colour channels and a count so several colours can be averaged
 * into one opaque colour. A static method maps an RGB triple to a bucket index.
 */
using System;
using System.Collections.Generic;

internal sealed class ByteClassifierResolver : ExtractorBase
{
    private readonly List<byte> unavailableSymbols = new List<byte>
    {Convert.ToByte(':'), Convert.ToByte('<'), Convert.ToByte('>'), Convert.ToByte('='), Convert.ToByte('7')};
    private readonly List<byte> availableSymbols = new List<byte> {Convert.ToByte(';')};

    public ByteClassifierResolver()
    {
    }

    public override bool TryEncode(IHasFlag tableItem, out DataChunk3 encodedObject)
    {
        if (tableItem is ByteMatchingReader matchingReader)
        {
            return matchingReader.TryMatchSymbol(this, out encodedObject);
        }

        encodedObject = null;
        return false;
    }

    /// <summary>
    /// The first list is compared with the byte's high bit cleared, so 0xBA also counts as ':'
    /// (0xBA &amp; 0x7F = 0x3A) and is rejected. The second list is compared with the raw byte, so
    /// only 0x3B itself is rejected there.
    /// </summary>
    internal bool IsPlainByte(byte symbol)
    {
        var onlySymbol = (byte) (symbol & 0x7f);
        foreach (var value in unavailableSymbols)
        {
            if (value == onlySymbol) return false;
        }

        foreach (var value in availableSymbols)
        {
            if (value == symbol) return false;
        }

        return true;
    }

    internal DataChunk3 CreateEntry(long handleId, byte[] symbols)
    {
        return new FirstByteReader(handleId, symbols);
    }
}

internal sealed class ColorAccumulator2 : IEquatable<ColorAccumulator2>, IComparable<ColorAccumulator2>
{
    /// <summary>
    /// These are running sums per channel; count is the number of colours added and is the divisor
    /// in ToColor.
    /// </summary>
    private int count;
    private int alphaSum;
    private int redSum;
    private int greenSum;
    private int blueSum;

    public ColorAccumulator2(ZenviNor.Color color)
    {
        this.Add(color);
    }

    public ColorAccumulator2(int alpha, int red, int green, int blue)
    {
        this.Add(alpha, red, green, blue);
    }

    internal int ToColor()
    {
        // Count is at least 1 after either constructor. Integer division truncates, so redSum 301
        // over count 2 gives 150. Alpha is not used and the result is fully opaque.
        var red = this.redSum / this.count;
        var green = this.greenSum / this.count;
        var blue = this.blueSum / this.count;
        // The clamps only matter for the int overload of Add, whose inputs are not limited to
        // 0..255.
        if (red < 0)
            red = 0;

        if (red > 255)
            red = 255;

        if (green < 0)
            green = 0;

        if (green > 255)
            green = 255;

        if (blue < 0)
            blue = 0;

        if (blue > 255)
            blue = 255;

        return ZenviNor.Color.MakeArgb(255, (byte) red, (byte) green, (byte) blue);
    }

    public static int ComputeBucketIndex(int r, int g, int b)
    {
        // Each channel keeps its top six bits, packed as r:g:b into 18 bits (0..262143). Example:
        // (255, 0, 4) gives 63<<12 + 0 + 1 = 258049.
        int num1 = r >> 2;
        int num2 = g >> 2;
        int num3 = b >> 2;
        return (num1 << 12) + (num2 << 6) + num3;
    }

    public void Add(ZenviNor.Color color)
    {
        // Unlike the int overload, this overload does not add anything to alphaSum.
        this.redSum += color.R;
        this.blueSum += color.B;
        this.greenSum += color.G;
        ++this.count;
    }

    public void Add(int alpha, int red, int green, int blue)
    {
        this.alphaSum += alpha;
        this.redSum += red;
        this.greenSum += green;
        this.blueSum += blue;
        ++this.count;
    }

    public override int GetHashCode()
    {
        // Hash, equality and ordering all depend only on count, so accumulators with equal counts
        // are equal whatever their sums. CompareTo puts larger counts first: count 5 against 3
        // gives -5 - (-3) = -2.
        return -this.count;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as ColorAccumulator2);
    }

    public bool Equals(ColorAccumulator2 other)
    {
        if (other == null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

        if (GetType() != other.GetType())
            return false;

        return GetHashCode() == other.GetHashCode();
    }

    public int CompareTo(ColorAccumulator2 other)
    {
        return GetHashCode() - other.GetHashCode();
    }
}
