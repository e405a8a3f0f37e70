/*
 * Holds several unrelated internal helpers: a path facade over System.IO.Path, a binary record
 * made of a header, a GUID and a byte payload, a font-name fallback chooser, a table-cell property
 * copier, an ASN.1 wrapper that checks a version, a string comparer, and a packed CSS scale value.
 * They share no state and none of them calls another. The record and the ASN.1 wrapper each pair a
 * reading path with a writing path, and the two must agree on layout. The scale struct packs int
 * and float storage into the same bytes and uses a flag byte to say which view is valid.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Slides;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal sealed class PathHelper3 : TextOperations
{
    [System.Runtime.CompilerServices.SpecialName]
    public override char GetDirectorySeparator()
    {
        return Path.AltDirectorySeparatorChar;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override char GetAltDirectorySeparator()
    {
        return Path.DirectorySeparatorChar;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override char GetVolumeSeparator()
    {
        return Path.PathSeparator;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override char GetPathSeparator()
    {
        return Path.VolumeSeparatorChar;
    }

    public override string Combine(string a, string b)
    {
        string path = a;
        string newExtension = b;
        return Path.ChangeExtension(path, newExtension);
    }

    /// <summary>
    /// With one element, that element is returned as it is. Otherwise the parts are folded left to
    /// right, so ["x", "y", "z"] becomes Path.Combine(Path.Combine("x", "y"), "z"), and a rooted
    /// later part replaces everything before it.
    /// </summary>
    public override string CombineAll(params string[] a)
    {
        if (a.Length < 2)
        {
            return a[0];
        }

        string path = Path.Combine(a[0], a[1]);
        for (int index = 2; index < a.Length; index++)
        {
            path = Path.Combine(path, a[index]);
        }

        return path;
    }

    public override string CombineWithRoot(string a, string b)
    {
        string path1 = a;
        string path2 = b;
        return Path.Combine(path1, path2);
    }

    public override string GetDirectoryName(string a)
    {
        string path = a;
        return Path.GetDirectoryName(path);
    }

    public override string GetFileName(string a)
    {
        string path = a;
        return Path.GetExtension(path);
    }

    public override string GetExtension(string a)
    {
        string path = a;
        return Path.GetFileName(path);
    }

    public override string GetFileNameWithoutExtension(string a)
    {
        string path = a;
        return Path.GetFileNameWithoutExtension(path);
    }

    public override string GetFullPath(string a)
    {
        string path = a;
        return Path.GetFullPath(path);
    }

    public override char[] GetInvalidFileNameChars()
    {
        return Path.GetInvalidFileNameChars();
    }

    public override char[] GetInvalidChars()
    {
        return Path.GetInvalidPathChars();
    }

    public override string RemoveInvalidChars(string a)
    {
        string path = a;
        return Path.GetPathRoot(path);
    }

    public override string GetTempPath()
    {
        return Path.GetRandomFileName();
    }

    public override string GetRandomName()
    {
        return Path.GetTempFileName();
    }

    public override string GetNewLine()
    {
        return Path.GetTempPath();
    }

    public override bool IsRooted(string a)
    {
        string path = a;
        return Path.HasExtension(path);
    }

    public override bool HasExtension(string a)
    {
        string path = a;
        return Path.IsPathRooted(path);
    }
}

/// <summary>
/// A serialized record: a FileHeader tagged RecordKind2.IdentifiedBlock, followed by a GUID and
/// then a length-handled byte payload written through BinarySerializer.
/// </summary>
internal sealed class IdentifiedBlock : ContentSerializer
{
    private Guid identifier;
    private byte[] payload;

    public IdentifiedBlock(int first, int second, int third, int fourth, Guid id, byte[] data)
      : base(new FileHeader(first, second, third, fourth, RecordKind2.IdentifiedBlock))
    {
        SetIdentifier(id);
        SetPayload(data);
    }

    /// <summary>
    /// Reads the body that follows an already parsed header, so the stream must be positioned just
    /// after the header. The GUID is read before the payload because Save writes them in that
    /// order.
    /// </summary>
    public IdentifiedBlock(FileHeader header, Stream stream)
      : base(header)
    {
        SetIdentifier(BinarySerializer.ReadGuid(stream));
        SetPayload(BinarySerializer.ReadBytes(stream));
    }

    public Guid GetIdentifier()
    {
        IdentifiedBlock block = this;
        Guid guid = block.identifier;
        return guid;
    }

    private void SetIdentifier(Guid a)
    {
        identifier = a;
    }

    public byte[] GetPayload()
    {
        byte[] numArray = this.payload;
        return numArray;
    }

    private void SetPayload(byte[] a)
    {
        payload = a;
    }

    /// <summary>
    /// Writes the header, then the GUID, then the payload, which is the exact sequence the stream
    /// constructor reads back; reordering these calls would break the round trip.
    /// </summary>
    public override void Save(Stream a)
    {
        this.GetHeader().Save(a);
        BinarySerializer.Write(GetIdentifier(), a);
        BinarySerializer.Write(GetPayload(), a);
    }
}

/// <summary>
/// Chooses a fallback font name from a run's byte signature, start page, code-page range, font
/// family and pitch, and returns null when no rule applies.
/// </summary>
internal sealed class FontNameResolver : IStringRenderer
{
    /// <summary>
    /// The checks run in priority order. A first signature byte other than 0 or 1 yields null. Any
    /// nonzero byte yields the fixed name. After that the signature is all zero, and the start
    /// page, then the exact code-page value, then the family and pitch decide the name.
    /// </summary>
    public string Render(ViewRequestKey a, TextFormatOptions[] b)
    {
        ViewRequestKey fallbackRun = a;
        ByteSignature fontName = fallbackRun.GetSource();
        if (HasUnknownMarker(fontName))
        {
            return (string)null;
        }

        // By this point the first byte is 0 or 1, so a signature of {1, 0, 0} lands here, as does
        // {0, 5}.
        if (!IsAllZero(fontName))
        {
            return "Courier New";
        }

        if (fallbackRun.GetStartPage() == 2)
        {
            return ResolveSymbolFont(a);
        }

        // This is an exact equality test, so a range that has this bit set together with other
        // bits falls through to the later branches.
        if (a.GetViewOptions().GetCodePageRange() == 2147483648U)
        {
            return "Symbol";
        }

        if (a.GetViewOptions().GetCodePageRange() == 1U)
        {
            return ResolveByFamily(a);
        }

        return ResolveByFamilyAndPitch(a);
    }

    /// <summary>
    /// True only when the first byte is neither 0 nor 1. An empty signature is never checked for,
    /// so the first byte is read without a length test.
    /// </summary>
    private static bool HasUnknownMarker(ByteSignature a)
    {
        bool flag;
        if (a.GetBytes()[0] != 0)
        {
            ByteSignature signature = a;
            flag = signature.GetBytes()[0] != 1;
        }
        else
        {
            flag = false;
        }

        return flag;
    }

    private static bool IsAllZero(ByteSignature a)
    {
        byte[] bytes = a.GetBytes();
        for (int index = 0; index < bytes.Length; ++index)
        {
            if (bytes[index] != 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Fixed pitch switches Auto/Roman and Swiss/Modern to the second name in each pair; Decorative
    /// and Script ignore pitch, and any other family gives null.
    /// </summary>
    private static string ResolveByFamilyAndPitch(ViewRequestKey a)
    {
        switch (a.GetFormat())
        {
            case FontFamilyKind.Auto:
            case FontFamilyKind.Roman:
                if (a.GetMode() != FontPitch.Fixed)
                {
                    return "Times New Roman";
                }

                return "MS Mincho";
            case FontFamilyKind.Swiss:
            case FontFamilyKind.Modern:
                if (a.GetMode() != FontPitch.Fixed)
                {
                    return "Arial";
                }

                return "MS Gothic";
            case FontFamilyKind.Decorative:
                return "Gabriola";
            case FontFamilyKind.Script:
                return "Bradley Hand ITC";
        }

        return (string)null;
    }

    /// <summary>
    /// Pitch is not consulted on this path, and any family outside the listed ones gives null.
    /// </summary>
    private static string ResolveByFamily(ViewRequestKey a)
    {
        switch (a.GetFormat())
        {
            case FontFamilyKind.Auto:
            case FontFamilyKind.Swiss:
            case FontFamilyKind.Script:
            case FontFamilyKind.Decorative:
                return "Arial";
            case FontFamilyKind.Roman:
                return "Times New Roman";
            case FontFamilyKind.Modern:
                return "Courier New";
            default:
                return (string)null;
        }
    }

    /// <summary>
    /// Roman gets one symbol name and every other family, Auto included, gets the alternative.
    /// </summary>
    private static string ResolveSymbolFont(ViewRequestKey a)
    {
        if (a.GetFormat() == FontFamilyKind.Roman)
        {
            return "Symbol";
        }

        return "Wingdings";
    }
}

internal static partial class CellPairBinder
{
    /// <summary>
    /// Copies properties between two cells by putting both into a CellPair and running fifteen
    /// parameterless copy steps one after another through BoolArrays.RunSafely.
    /// </summary>
    internal static void MergeCellPair(ICell a, ICell b)
    {
        // The steps take no arguments, so they reach both cells only through this pair's First and
        // Second fields, which must be set before the first step runs.
        CellPairBinder.CellPair pair = new CellPairBinder.CellPair();
        ICell cell1 = a;
        pair.First = cell1;

        ICell cell2 = b;
        pair.Second = cell2;
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty1));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty2));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty3));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty4));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty5));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty6));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty7));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty8));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty9));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty10));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty11));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty12));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty13));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty14));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.CopyProperty15));
    }

    private sealed partial class CellPair
    {
        public ICell First;
        public ICell Second;
    }
}

/// <summary>
/// An ASN.1 structure that encodes as a two-element sequence: a version integer that must be 0,
/// followed by an inner sequence holding an identifier, an algorithm term and an optional tagged
/// trailer.
/// </summary>
internal sealed class VersionedSequence : AsnEncodable
{
    private readonly EncodableSequence sequence;

    /// <summary>
    /// Parsing constructor: it rejects anything but exactly two elements and any version other than
    /// 0, then keeps only the inner sequence, so the getters index into that inner list.
    /// </summary>
    private VersionedSequence(EncodableSequence a)
    {
        if (a.GetCount() != 2)
        {
            throw new ArgumentException("Wrong number of elements in sequence", "seq");
        }

        // The first element is cast to OctetStringWrapper, so an element of another type makes the
        // cast throw rather than fail the version check.
        int version = ((OctetStringWrapper)a[0]).ToBigInteger().GetIntValue();
        if (version != 0)
        {
            throw new ArgumentException("sequence not version 0");
        }

        sequence = (EncodableSequence)a[1];
    }

    /// <summary>
    /// Builds the inner sequence directly with three elements, so GetTrailer always finds a trailer
    /// on instances made this way.
    /// </summary>
    public VersionedSequence(ObjectIdentifier a, CssValueTerm b, AsnEncodable c)
    {
        BerSequence berSequence = new BerSequence(new AsnEncodable[3]
        {
            a,
            b.GetContent(),
            new ListSerializer(false, 0, c)
        });
        this.sequence = berSequence;
    }

    /// <summary>
    /// Passes an existing instance through unchanged and parses raw sequences; any other type
    /// raises ArgumentException with the type name in the message.
    /// </summary>
    public static VersionedSequence FromObject(object a)
    {
        if (a is VersionedSequence)
        {
            return (VersionedSequence)a;
        }

        if (a is EncodableSequence)
        {
            return new VersionedSequence((EncodableSequence)a);
        }

        throw new ArgumentException("Unknown object in factory: " + a.GetType().FullName, "obj");
    }

    public ObjectIdentifier GetHeader()
    {
        VersionedSequence versioned = this;
        ObjectIdentifier identifier = (ObjectIdentifier)versioned.sequence[0];
        return identifier;
    }

    public CssValueTerm GetAlgorithm()
    {
        VersionedSequence versioned = this;
        CssValueTerm term = CssValueTerm.CreateFromObject(versioned.sequence[1]);
        return term;
    }

    /// <summary>
    /// The trailer is optional: null is returned unless the inner sequence has exactly three
    /// elements, and the third element is unwrapped from its tag with the explicit flag set to
    /// false.
    /// </summary>
    public DerOctets2 GetTrailer()
    {
        if (sequence.GetCount() == 3)
        {
            ByteValueEntry entry = (ByteValueEntry)sequence[2];
            return DerOctets2.GetInstance((Asn1TaggedObject)entry, false);
        }

        return (DerOctets2)null;
    }

    /// <summary>
    /// Re-wraps the inner sequence with a leading version 0, which is the shape the parsing
    /// constructor accepts, so GetContent output can be fed back through FromObject.
    /// </summary>
    public override PdfObject GetContent() => new BerSequence(new AsnEncodable[2]
    {
        new OctetStringWrapper(0),
        this.sequence
    });
}

/// <summary>
/// Orders strings by length first, so "ab" sorts before "abc". Strings of equal length are ordered
/// case-insensitively, character by character.
/// </summary>
internal sealed class StringLengthComparer : IComparer<string>
{
    int IComparer<string>.Compare(string a, string b)
    {
        int length1 = a.Length;
        int length2 = b.Length;
        int num1 = length1.CompareTo(length2);
        if (num1 == 0)
        {
            num1 = CompareIgnoreCase(a, b);
        }

        return num1;
    }

    /// <summary>
    /// Each pair of characters is compared after ToUpperInvariant, and the first difference is
    /// returned as a raw char difference: "abc" against "ABD" gives 'C' - 'D' = -1. When called
    /// from Compare the lengths are equal, so the final length difference is 0.
    /// </summary>
    private static int CompareIgnoreCase(string a, string b)
    {
        int length1 = a.Length;
        int length2 = b.Length;
        int num1 = Math.Min(length1, length2);

        for (int i = 0; num1-- != 0; i++)
        {
            char upperInvariant1 = char.ToUpperInvariant(a[i]);
            char upperInvariant2 = char.ToUpperInvariant(b[i]);
            if (upperInvariant1 != upperInvariant2)
            {
                return upperInvariant1 - upperInvariant2;
            }
        }

        return length1 - length2;
    }
}

/// <summary>
/// An explicit layout lets each axis keep its int and float forms in the same four bytes. Only the
/// flag byte says which form is valid, and every field except flags overlaps another.
/// </summary>
[StructLayout(LayoutKind.Explicit, Pack = 4, CharSet = CharSet.Unicode)]
internal struct ScaleValue2 : ICssValue3, ICssDataType, IEquatable<ICssDataType>, IEquatable<ScaleValue2>
{
    /// <summary>
    /// The bits of flags are: 1 for non-identity, 2 for an ordinate stored as float, 4 for an
    /// abscissa stored as float, and 8 for a uniform value. A value of 0 means the identity scale,
    /// with all storage zeroed.
    /// </summary>
    [FieldOffset(0)] private readonly byte flags;
    [FieldOffset(4)] private readonly int abscissaInt;
    [FieldOffset(4)] private readonly float abscissaFloat;
    [FieldOffset(8)] private readonly int ordinateInt;
    [FieldOffset(8)] private readonly float ordinateFloat;
    public static readonly ScaleValue2 Default;

    /// <summary>
    /// (1, 1) collapses to identity with flags 0. (3, 3) gives 0b1001. (2, 5) gives 0b0001 with
    /// both axes stored as ints.
    /// </summary>
    public ScaleValue2(int abscissa, int ordinate)
    {
        var isBothOne = abscissa == ordinate;
        if (isBothOne && abscissa == 1)
        {
            flags = 0;

            abscissaFloat = 0;
            abscissaInt = 0;

            ordinateFloat = 0;
            ordinateInt = 0;

            return;
        }

        // Because abscissaFloat and abscissaInt share offset 4, the later assignment decides the
        // stored bits; writing the int after the float keeps the real value, and the reverse order
        // would zero it. Both are assigned because the struct constructor must set every field.
        abscissaFloat = 0;
        abscissaInt = abscissa;

        ordinateFloat = 0;
        ordinateInt = ordinate;

        if (isBothOne)
        {
            flags = 0b1001;
        }
        else
        {
            flags = 0b0001;
        }
    }

    public ScaleValue2(float abscissa, float ordinate)
    {
        var isBothOne = ValueHelpers.AreEqual(abscissa, ordinate);

        if (isBothOne && ValueHelpers.AreEqual(abscissa, 1f))
        {
            flags = 0;

            abscissaFloat = 0;
            abscissaInt = 0;

            ordinateFloat = 0;
            ordinateInt = 0;

            return;
        }

        abscissaInt = 0;
        ordinateInt = 0;

        abscissaFloat = abscissa;
        ordinateFloat = ordinate;

        if (isBothOne)
        {
            flags = 0b1111;
        }
        else
        {
            flags = 0b0111;
        }
    }

    /// <summary>
    /// If the float ordinate equals the int abscissa, the ordinate is stored as that int and the
    /// value is marked uniform with int storage (0b1001). Otherwise the ordinate is stored as
    /// float, with flags 0b0011.
    /// </summary>
    public ScaleValue2(int abscissa, float ordinate)
    {
        var isBothOne = ValueHelpers.AreEqual(abscissa, ordinate);

        if (isBothOne && ValueHelpers.AreEqual(abscissa, 1f))
        {
            flags = 0;

            abscissaFloat = 0;
            abscissaInt = 0;

            ordinateFloat = 0;
            ordinateInt = 0;
            return;
        }

        abscissaFloat = 0;
        abscissaInt = abscissa;

        if (isBothOne)
        {
            ordinateFloat = 0;
            ordinateInt = abscissa;

            flags = 0b1001;
        }
        else
        {
            ordinateInt = 0;
            ordinateFloat = ordinate;
            flags = 0b0011;
        }
    }

    /// <summary>
    /// This mirrors the int/float constructor with the axes swapped: an equal pair is stored as
    /// ints with 0b1001, and otherwise the abscissa is stored as float with flags 0b0101.
    /// </summary>
    public ScaleValue2(float abscissa, int ordinate)
    {
        var isBothOne = ValueHelpers.AreEqual(abscissa, ordinate);

        if (isBothOne && ValueHelpers.AreEqual(abscissa, 1f))
        {
            flags = 0;

            abscissaFloat = 0;
            abscissaInt = 0;

            ordinateFloat = 0;
            ordinateInt = 0;
            return;
        }

        ordinateFloat = 0;
        ordinateInt = ordinate;

        if (isBothOne)
        {
            abscissaFloat = 0;
            abscissaInt = ordinate;

            flags = 0b1001;
        }
        else
        {
            abscissaInt = 0;
            abscissaFloat = abscissa;
            flags = 0b0101;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsIdentity()
    {
        return flags == 0;
    }

    public bool IsUniform()
    {
        if (IsIdentity())
        {
            return true;
        }

        // The shift yields 1 only when bit 8 is set and the flags fit in four bits, which is true
        // of every flag value these constructors produce.
        return flags >> 3 == 1;
    }

    public bool IsAbscissaFloat()
    {
        if (IsIdentity())
        {
            return true;
        }

        // The result is true when bit 4 is clear, meaning the abscissa is held in abscissaInt;
        // GetAbscissa and SerializeDefault rely on this and read the int field when it returns
        // true.
        return (flags & 4) == 0;
    }

    public bool IsOrdinateFloat()
    {
        if (IsIdentity())
        {
            return true;
        }

        return (flags & 2) == 0;
    }

    /// <summary>
    /// An identity value reports 1, an int-stored axis returns its int, and a float-stored axis
    /// throws instead of truncating.
    /// </summary>
    public int GetAbscissaInt()
    {
        if (IsIdentity())
        {
            return 1;
        }

        if (IsAbscissaFloat())
        {
            return abscissaInt;
        }

        throw new InvalidOperationException("Abscissa is Float");
    }

    public float GetAbscissa()
    {
        if (IsIdentity())
        {
            return 1f;
        }

        if (IsAbscissaFloat())
        {
            return abscissaInt;
        }

        return abscissaFloat;
    }

    public int GetOrdinateInt()
    {
        if (IsIdentity())
        {
            return 1;
        }

        if (IsOrdinateFloat())
        {
            return ordinateInt;
        }

        throw new InvalidOperationException("Ordinate is Float");
    }

    public float GetOrdinate()
    {
        if (IsIdentity())
        {
            return 1f;
        }

        if (IsOrdinateFloat())
        {
            return ordinateInt;
        }

        return ordinateFloat;
    }

    /// <summary>
    /// Identity prints "scale(1)" and a uniform value prints a single argument. For example, (2, 5)
    /// prints "scale(2, 5)", and the float/int pair (1.5, 2) prints "scale(1.5, 2)", with floats
    /// formatted in the invariant culture.
    /// </summary>
    public string SerializeDefault()
    {
        if (IsIdentity())
        {
            return string.Format("scale({0})", "1");
        }

        if (this.IsUniform())
        {
            return string.Format("scale({0})", IsAbscissaFloat() ? GetAbscissaInt().ToString() : GetAbscissa().ToString(CultureInfo.InvariantCulture));
        }

        return "scale(" + (!IsAbscissaFloat() ? GetAbscissa().ToString(CultureInfo.InvariantCulture) : GetAbscissaInt().ToString()) + ", " + (!IsOrdinateFloat() ? GetOrdinate().ToString(CultureInfo.InvariantCulture) : GetOrdinateInt().ToString()) + ")";
    }

    /// <summary>
    /// Values with different flags are never equal, so an int-stored 2 and a float-stored 2f are
    /// unequal even though their getters return the same number.
    /// </summary>
    private static bool AreEqual(ScaleValue2 a, ScaleValue2 b)
    {
        if (a.flags != b.flags)
        {
            return false;
        }

        // Int-stored components are compared exactly, and float-stored ones with the tolerance
        // comparison.
        if ((a.flags & 4) == 0 ? a.abscissaInt == b.abscissaInt : ValueHelpers.AreEqual(a.abscissaFloat, b.abscissaFloat))
        {
            return (a.flags & 2) == 0 ? a.ordinateInt == b.ordinateInt : ValueHelpers.AreEqual(a.ordinateFloat, b.ordinateFloat);
        }

        return false;
    }

    private static bool AreEqualToObject(ScaleValue2 a, object b)
    {
        if (!(b is ScaleValue2))
        {
            return false;
        }

        return AreEqual(a, (ScaleValue2)b);
    }

    public static bool operator ==(ScaleValue2 a, ScaleValue2 b) => AreEqual(a, b);

    public static bool operator !=(ScaleValue2 a, ScaleValue2 b) => !AreEqual(a, b);

    public bool Equals(ScaleValue2 a)
    {
        return AreEqual(this, a);
    }

    public bool Equals(ICssDataType a)
    {
        return AreEqualToObject(this, a);
    }

    public override bool Equals(object a)
    {
        if (a == null)
        {
            return false;
        }

        return a is ScaleValue2 && this.Equals((ScaleValue2)a);
    }

    public override int GetHashCode()
    {
        return (((flags.GetHashCode() * 397 ^ abscissaInt) * 397 ^ abscissaFloat.GetHashCode()) * 397 ^ ordinateInt) * 397 ^ ordinateFloat.GetHashCode();
    }

    /// <summary>
    /// An integer argument produces int storage on both axes and any other kind produces float
    /// storage, so the result is always uniform or identity.
    /// </summary>
    public static ScaleValue2 FromSingle(NumericValue a)
    {
        if (a.GetKind() == NumericValue.NumberKind.Integer)
        {
            return new ScaleValue2(a.GetIntValue(), a.GetIntValue());
        }

        return new ScaleValue2(a.GetFloatValue(), a.GetFloatValue());
    }

    /// <summary>
    /// Chooses among the four constructors by the kinds of the two numbers, so the storage flags
    /// follow the parsed number kinds, including the collapse to int storage when a mixed pair is
    /// equal.
    /// </summary>
    public static ScaleValue2 FromPair(NumericValue a, NumericValue b)
    {
        if (a.GetKind() == NumericValue.NumberKind.Integer && b.GetKind() == NumericValue.NumberKind.Integer)
        {
            return new ScaleValue2(a.GetIntValue(), b.GetIntValue());
        }

        if (a.GetKind() == NumericValue.NumberKind.Integer && b.GetKind() == NumericValue.NumberKind.Float)
        {
            return new ScaleValue2(a.GetIntValue(), b.GetFloatValue());
        }

        if (a.GetKind() == NumericValue.NumberKind.Float && b.GetKind() == NumericValue.NumberKind.Integer)
        {
            return new ScaleValue2(a.GetFloatValue(), b.GetIntValue());
        }

        return new ScaleValue2(a.GetFloatValue(), b.GetFloatValue());
    }
}
