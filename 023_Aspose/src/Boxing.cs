using System;
using System.Collections.Generic;

/// <summary>
/// Reads one brush record from the stream: the header first, then a 32-bit brush type, which picks
/// the sub-reader that reads the rest of the record.
/// </summary>
internal sealed class BrushRecordReader : BlobReaderBase
{
    /// <summary>
    /// Length given at construction. It is used only to work out the length passed to the texture
    /// reader.
    /// </summary>
    private readonly int d;

    internal BrushRecordReader(int d)
    {
        this.d = d;
    }

    internal override Record3 Read(System.IO.BinaryReader d)
    {
        var h = new BrushRecord();

        h.SetHeader(ArrayReaders.ReadHeader(d));
        h.SetBrushType((BrushType)d.ReadUInt32());
        // Inside this method the parameter d hides the field, so this.d is the constructor value.
        // For example, 100 gives 92 for TextureBrushReader, and the other readers get no length.
        int br = this.d - 8;

        BrushType dr = h.GetBrushType();
        // Each result is cast through object, so a reader that returns some other type fails at
        // runtime with InvalidCastException. An unlisted brush type throws ArchiveException with
        // the type's name appended.
        IBrushData er = dr switch
        {
            BrushType.BrushTypeSolidColor 
                => (BrushBuilder)(object)new SolidBrushReader().Read(d),

            BrushType.BrushTypeHatchFill 
                => (CompositePair)(object)new HatchBrushReader().Read(d),

            BrushType.BrushTypeTextureFill 
                => (ITextureBrush)(object)new TextureBrushReader(br).Read(d),

            BrushType.BrushTypePathGradient 
                => (IPathGradientBrush)(object)new PathGradientBrushReader().Read(d),

            BrushType.BrushTypeLinearGradient 
                => (CueRecord)(object)new LinearGradientBrushReader().Read(d),

            _ => throw new ArchiveException(ResourceStrings.GetString(-1405802379) + h.GetBrushType().ToString())
        };
        h.SetBrushData(er);
        return h;
    }
}

internal abstract class RecordBase2 : ReadContext
{
    internal RecordBase2()
    { }

    protected RecordBase2(ReadContext d) : base(d)
    { }
}

[Marker]
internal sealed class RecordFactory2
{
    public RecordFactory2()
    { }

    /// <summary>
    /// The first two bytes, read as a big-endian signed 16-bit value, choose the record class. The
    /// whole array, those two bytes included, goes to that class's constructor, and any kind not
    /// listed throws ArgumentOutOfRangeException.
    /// </summary>
    public ILayoutItem Create(byte[] d)
    {
        return (RecordKind)BigEndianConverter.ReadInt16(d, 0) switch
        {
            RecordKind.SMP_IMAGE_DATA_TYPE_FLC or RecordKind.SMP_IMAGE_DATA_TYPE_SGI =>
                new GenericRecord(d),

            RecordKind.SMP_IMAGE_DATA_TYPE_JPG or RecordKind.SMP_IMAGE_DATA_TYPE_ABIC
                or RecordKind.SMP_IMAGE_DATA_TYPE_PIC or RecordKind.SMP_IMAGE_DATA_TYPE_PIG =>
                new TripleChannelHeader(d),

            RecordKind.SMP_IMAGE_DATA_TYPE_PNG =>
                new ExtendedRecord3(d),

            RecordKind.SMP_IMAGE_DATA_TYPE_WMF =>
                new BlockRecord(d),

            RecordKind.SMP_IMAGE_DATA_TYPE_EMF =>
                new PlainRecord(d),

            _ => throw new ArgumentOutOfRangeException()
        };
    }
}

[Marker]
internal sealed class ReservedType
{ }

/// <summary>
/// Shared through Instance only, since the private constructor blocks other instances.
/// </summary>
internal sealed class CaseInsensitiveStringComparer : IComparer<string>
{
    private CaseInsensitiveStringComparer()
    { }

    public static readonly IComparer<string> Instance =
        new CaseInsensitiveStringComparer();

    /// <summary>
    /// Orders strings by comparing characters one by one without regard to case. Null sorts before
    /// any string.
    /// </summary>
    public int Compare(string d, string? v)
    {
        //
        // If both are equal or both are null, then they are the same.
        if (d == v)
        {
            return 0;
        }

        //
        // If one is null, then that one is less than the other.
        if (d == null)
        {
            return -1;
        }
        //
        // Otherwise, the second string is null and this one is greater than it.
        if (v == null)
        {
            return 1;
        }

        int h;
        int br;
        int dr;
        int er;
        string? gr = d;
        string? ir = v;
        int jr = gr.Length;
        int nr = ir.Length;

        for (dr = 0, er = 0; dr < jr && er < nr; dr++, er++)
        {
            h = gr[dr];
            br = ir[er];

            // The OR is at most 127 only when both characters are ASCII. Lowercase a–z then become
            // uppercase by flipping bit 32, so 'a' (97) turns into 'A' (65), and "apple" against
            // "Banana" returns 65 - 66 = -1.
            if ((h | br) <= 127)
            {
                if (h >= 97 && h <= 122)
                {
                    h ^= 32;
                }
                if (br >= 97 && br <= 122)
                {
                    br ^= 32;
                }

                if (h != br)
                {
                    return h - br;
                }
            }
            else
            {
                //
                // ToUpper() both characters to see if that fixes their difference. If not, try ToLower().
                if (h != br)
                {
                    // When the characters still differ after upper-casing, the lower-cased forms
                    // decide, and their difference is returned.
                    h = CaseFolding.ToUpperInvariant((char)h);
                    br = CaseFolding.ToUpperInvariant((char)br);
                    if (h != br)
                    {
                        h = CaseFolding.ToLowerInvariant((char)h);
                        br = CaseFolding.ToLowerInvariant((char)br);
                        if (h != br)
                        {
                            return h - br;
                        }
                    }
                }
            }
        }
        // Every shared position matched, so the shorter string sorts first: "abc" against "ABCD"
        // gives 3 - 4 = -1.
        return jr - nr;
    }
}

[Marker]
internal sealed class NamedRecord : DataException3
{
    public NamedRecord() :
        base(ResourceStrings.GetString(-1405626897))
    { }
}

internal sealed class UnusedType
{ }

internal sealed class Fnv1aHasher
{
    internal static uint ComputeHash(string d)
    {
        // A null string hashes to 0 instead of starting from the offset basis.
        uint h = default;
        if (d != null)
        {
            //
            // FNV-1a hash: https://en.wikipedia.org/wiki/Fowler%E2%80%93Noll%E2%80%93Vo_hash_function#FNV-1a_hash
            const uint br = 2166136261;
            const uint dr = 16777619;

            h = br;
            for (int er = 0; er < d.Length; er++)
            {
                // Each UTF-16 code unit, not each byte, is XORed in before the multiply. The
                // product wraps modulo 2^32 under C#'s default unchecked arithmetic.
                h = ((uint)d[er] ^ h) * dr;
            }
        }
        return h;
    }
    }

/// <summary>
/// A 3×3 kernel whose cells all weigh 1, so every pixel in the neighbourhood counts equally.
/// </summary>
internal sealed class OnesMatrixFilter : KernelBase
{
    public OnesMatrixFilter() :
        base(3, 3, 57, 9)
    { }


    public override int[, ] GetWeights()
    {
        // Returns a new array on each call, so a caller that changes it leaves other callers
        // unaffected.
        return new[, ]
        {
            {1, 1, 1},
            {1, 1, 1},
            {1, 1, 1},
        };
    }
}
