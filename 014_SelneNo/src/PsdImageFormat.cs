/*
 * An immutable value that describes a PSD format by colour mode, compression method and bit count,
 * compared field by field. Newtonsoft.Json serializes only the three marked fields and builds
 * instances through the marked constructor.
 */
using Psd = SelneNo.FileFormats.Psd;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class PsdImageFormat
{
    [Newtonsoft.Json.JsonConstructor]
    public PsdImageFormat(
        Psd.ColorModes colorMode,
        Psd.CompressionMethod compressionMethod,
        int bitsCount)
    {
        this.colorMode = colorMode;
        this.compressionMethod = compressionMethod;
        this.bitsCount = bitsCount;
    }

    public Psd.ColorModes GetColorMode()
    {
        return this.colorMode;
    }

    public Psd.CompressionMethod GetCompressionMethod()
    {
        return this.compressionMethod;
    }

    public int GetBitsCount()
    {
        return this.bitsCount;
    }

    /// <summary>
    /// Two nulls compare equal through ReferenceEquals; a single null compares unequal.
    /// </summary>
    public static bool operator ==(PsdImageFormat first, PsdImageFormat second)
    {
        if (ReferenceEquals(first, second))
        {
            return true;
        }

        return (object)first != null && (object)second != null
            && first.colorMode == second.colorMode
            && first.compressionMethod == second.compressionMethod
            && first.bitsCount == second.bitsCount;
    }

    public static bool operator !=(PsdImageFormat first, PsdImageFormat second)
    {
        return !(first == second);
    }

    /// <summary>
    /// Returns false for null and for any other type; otherwise it compares the same three fields
    /// as the operator.
    /// </summary>
    public override bool Equals(object obj)
    {
        PsdImageFormat secondItem;
        return obj is PsdImageFormat
            && ((secondItem = (PsdImageFormat)obj) != null)
            && secondItem.colorMode == this.colorMode
            && secondItem.compressionMethod == this.compressionMethod
            && secondItem.bitsCount == this.bitsCount;
    }

    /// <summary>
    /// Packs the low 2 bits of the compression method, the low 4 bits of the colour mode shifted
    /// left by 2, and the bit count shifted left by 6. Colour mode 3, compression 1 and 8 bits give
    /// 1 | 12 | 512 = 525. Equal values always hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        ushort bitcount = (ushort)((ushort)this.colorMode & 15);
        ushort compression = (ushort)((ushort)this.compressionMethod & 3);
        return compression | (bitcount << 2) | (this.bitsCount << 6);
    }

    public override string ToString()
    {
        return string.Format(
            "ColorMode:{0};" +
            "CompressionMethod:{1};" +
            "CountOfBits:{2}",
            this.colorMode,
            this.compressionMethod,
            this.bitsCount);
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    readonly Psd.ColorModes colorMode;
    [Newtonsoft.Json.JsonPropertyAttribute]
    readonly Psd.CompressionMethod compressionMethod;
    [Newtonsoft.Json.JsonPropertyAttribute]
    readonly int bitsCount;
}
