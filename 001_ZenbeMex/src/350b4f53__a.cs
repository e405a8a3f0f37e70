/*
 * Declares several unrelated internal types that share only this file. FontDescriptor is an
 * immutable record of a font's family node, size, weight flag, dimensions and name. Os2Table reads
 * an OS/2 font metrics table field by field from a BinaryDataReader and writes it back in the same
 * order, and both directions use the same version gates. GeometryFactory configures its base class
 * with fixed constants and packs point coordinates into flat word arrays. PairedWrapper holds an
 * ASN.1 pair of an algorithm identifier and optional parameters, and DER-encodes it back out. The
 * remaining types are thin constructors over base classes and a marker attribute.
 */
using System;
using System.Drawing;

internal sealed class FontDescriptor
{
    private readonly ContainerNode family;
    private readonly double size;
    private readonly bool isBold;
    private readonly double width;
    private readonly double height;
    private readonly string name;

    /// <summary>
    /// The parameters take height before width, while the fields are declared the other way round,
    /// so callers must pass height before width.
    /// </summary>
    internal FontDescriptor(ContainerNode family, double size, bool isBold, double height, double width, string name)
    {
        this.family = family;
        this.size = size;
        this.isBold = isBold;
        this.width = width;
        this.height = height;
        this.name = name;
    }

    internal ContainerNode GetFamily()
    {
        return this.family;
    }

    internal double GetSize()
    {
        return this.size;
    }

    internal bool IsBoldStyle()
    {
        return this.isBold;
    }

    internal double GetWidth()
    {
        return this.width;
    }

    internal double GetHeight()
    {
        return this.height;
    }

    internal string GetName()
    {
        return this.name;
    }
}

internal sealed class Os2Table : CmapBase
{
    /// <summary>
    /// The reads must stay in this exact order because each call advances the reader. Version 0
    /// stops after WinDescent, version 1 adds the two code-page words, and version 2 or higher adds
    /// XHeight through MaxContext. Fields that are not read keep their defaults, so CodePageRanges
    /// stays CodePageSet.cabq for version 0.
    /// </summary>
    internal Os2Table(BinaryDataReader reader)
    {
        this.Version = reader.emrf();
        this.AverageCharWidth = reader.emre();
        this.WeightClass = reader.emrf();
        this.WidthClass = reader.emrf();
        this.FsType = new FsTypeFlags(reader.emrf());
        this.SubscriptXSize = reader.emre();
        this.SubscriptYSize = reader.emre();
        this.SubscriptXOffset = reader.emre();
        this.SubscriptYOffset = reader.emre();
        this.SuperscriptXSize = reader.emre();
        this.SuperscriptYSize = reader.emre();
        this.SuperscriptXOffset = reader.emre();
        this.SuperscriptYOffset = reader.emre();
        this.StrikeoutSize = reader.emre();
        this.StrikeoutPosition = reader.emre();
        this.FamilyClass = reader.emre();
        this.Panose = new FamilyName(reader.emra(10));
        uint range1 = reader.emrd();
        uint range2 = reader.emrd();
        uint range3 = reader.emrd();
        uint range4 = reader.emrd();
        this.UnicodeRanges = new Guid128(range1, range2, range3, range4);
        this.VendorId = reader.emra(4);
        this.FsSelection = reader.emrf();
        this.FirstCharIndex = reader.emrf();
        this.LastCharIndex = reader.emrf();
        this.TypoAscender = reader.emre();
        this.TypoDescender = reader.emre();
        this.TypoLineGap = reader.emre();
        this.WinAscent = reader.emre();
        this.WinDescent = reader.emre();
        // The shorts are added as ints, so this cannot overflow; it also rejects cancelling
        // values, such as WinAscent 100 with WinDescent -100.
        bool noWinMetrics = this.WinAscent + this.WinDescent == 0;
        if (noWinMetrics)
        {
            throw new InvalidOperationException(StringTable.cgza(1247144492));
        }
        bool isFirstVersion = this.Version <= 0;
        if (!isFirstVersion)
        {
            uint codePages1 = reader.emrd();
            uint codePages2 = reader.emrd();
            this.CodePageRanges = new CodePageSet(codePages1, codePages2);
            bool isSecondVersion = this.Version <= 1;
            if (!isSecondVersion)
            {
                this.XHeight = reader.emre();
                this.CapHeight = reader.emre();
                this.DefaultChar = reader.emrf();
                this.BreakChar = reader.emrf();
                this.MaxContext = reader.emrf();
            }
        }
    }

    internal bool UsesTypoMetrics()
    {
        // Tests the mask 128, bit 7 of FsSelection, through BitOps2.ekog.
        return BitOps2.ekog(this.FsSelection, 128);
    }

    internal bool IsMarkedStyleOne()
    {
        // Compares only the high byte of FsSelection, for version-0 tables. For example, 0xB2xx
        // gives 178 here, and 0xB3xx gives 179 in the next method.
        return this.Version == 0 && (int)(this.FsSelection >> 8) == 178;
    }

    internal bool IsMarkedStyleTwo()
    {
        return this.Version == 0 && (int)(this.FsSelection >> 8) == 179;
    }

    internal bool IsMarkedStyleThree()
    {
        return this.Version == 0 && (int)(this.FsSelection >> 8) == 177;
    }

    internal FontStyle GetFontStyle()
    {
        // Moves each FsSelection bit into the System.Drawing.FontStyle flag: bit 0 becomes Italic
        // (2), bit 1 becomes Underline (4), bit 4 becomes Strikeout (8) and bit 5 becomes Bold
        // (1). All other bits are dropped. For example, FsSelection 0x21 gives 3, which is Bold |
        // Italic.
        int style = 0 | (((this.FsSelection & 1) != 0) ? 2 : 0) | (((this.FsSelection & 2) != 0) ? 4 : 0) | (((this.FsSelection & 16) != 0) ? 8 : 0) | (((this.FsSelection & 32) != 0) ? 1 : 0);
        return (FontStyle)style;
    }

    internal override void WriteTo(BinaryWriter2 writer)
    {
        // Writes fields in the same order and under the same version gates as the constructor, so
        // a table read and then written keeps its layout. Signed fields are widened to int for
        // aono.
        writer.aonp(this.Version);
        writer.aono((int)this.AverageCharWidth);
        writer.aonp(this.WeightClass);
        writer.aonp(this.WidthClass);
        writer.aonp(this.FsType.crzo());
        writer.aono((int)this.SubscriptXSize);
        writer.aono((int)this.SubscriptYSize);
        writer.aono((int)this.SubscriptXOffset);
        writer.aono((int)this.SubscriptYOffset);
        writer.aono((int)this.SuperscriptXSize);
        writer.aono((int)this.SuperscriptYSize);
        writer.aono((int)this.SuperscriptXOffset);
        writer.aono((int)this.SuperscriptYOffset);
        writer.aono((int)this.StrikeoutSize);
        writer.aono((int)this.StrikeoutPosition);
        writer.aono((int)this.FamilyClass);
        writer.aonn(this.Panose.dkqx());
        writer.aonn(this.UnicodeRanges.audg());
        writer.aonn(this.UnicodeRanges.audh());
        writer.aonn(this.UnicodeRanges.audi());
        writer.aonn(this.UnicodeRanges.audj());
        writer.aonn(this.VendorId);
        writer.aonp(this.FsSelection);
        writer.aonp(this.FirstCharIndex);
        writer.aonp(this.LastCharIndex);
        writer.aono((int)this.TypoAscender);
        writer.aono((int)this.TypoDescender);
        writer.aono((int)this.TypoLineGap);
        writer.aono((int)this.WinAscent);
        writer.aono((int)this.WinDescent);
        bool isFirstVersion = this.Version <= 0;
        if (!isFirstVersion)
        {
            writer.aonn(this.CodePageRanges.cabr());
            writer.aonn(this.CodePageRanges.cabs());
            bool isSecondVersion = this.Version <= 1;
            if (!isSecondVersion)
            {
                writer.aono((int)this.XHeight);
                writer.aono((int)this.CapHeight);
                writer.aonp(this.DefaultChar);
                writer.aonp(this.BreakChar);
                writer.aonp(this.MaxContext);
            }
        }
    }

    internal void NormalizeSelection()
    {
        // Despite its name, the local is true when no bit above bit 5 is set, and then nothing
        // changes.
        bool hasExtendedBits = ((int)this.FsSelection & -64) == 0;
        if (!hasExtendedBits)
        {
            // For versions 0 and 1, any bits from 6 up are cleared. For example, 0x0060 becomes
            // 0x0020. Later versions keep the bits and are raised to Version 4, which changes the
            // layout WriteTo emits.
            bool isOldVersion = this.Version <= 1;
            if (isOldVersion)
            {
                this.FsSelection &= 63;
            }
            else
            {
                this.Version = 4;
            }
        }
    }

    internal ushort Version;

    internal short AverageCharWidth;

    internal ushort WeightClass;

    internal ushort WidthClass;

    internal FsTypeFlags FsType;

    internal short SubscriptXSize;

    internal short SubscriptYSize;

    internal short SubscriptXOffset;

    internal short SubscriptYOffset;

    internal short SuperscriptXSize;

    internal short SuperscriptYSize;

    internal short SuperscriptXOffset;

    internal short SuperscriptYOffset;

    internal short StrikeoutSize;

    internal short StrikeoutPosition;

    internal short FamilyClass;

    internal FamilyName Panose;

    internal Guid128 UnicodeRanges;

    internal byte[] VendorId;

    internal ushort FsSelection;

    internal ushort FirstCharIndex;

    internal ushort LastCharIndex;

    internal short TypoAscender;

    internal short TypoDescender;

    internal short TypoLineGap;

    internal short WinAscent;

    internal short WinDescent;

    internal CodePageSet CodePageRanges = CodePageSet.cabq;

    internal short XHeight;

    internal short CapHeight;

    internal ushort DefaultChar;

    internal ushort BreakChar;

    internal ushort MaxContext;
}

internal sealed class GeometryFactory : BinaryCurveBase
{
    /// <summary>
    /// Passes 571, 2, 5 and 10 to the base class. GetTypeId, GetTypeCode and the three degree
    /// getters below return those same constants, so the constructor and the getters must change
    /// together. The starting Geometry has null coordinates.
    /// </summary>
    public GeometryFactory() : base(571, 2, 5, 10)
    {
        this.Geometry = new GeometryShape(this, null, null);
        this.aoeh = this.CreateDescriptor(BigNumber.eufp);
        this.aoei = this.CreateDescriptor(BigNumber.eufq);
        this.aoej = new BigNumber(1, FieldFactory.defb(StringTable.cgza(1246099539)));
        this.aoek = BigNumber.eugn(4);
        this.aoel = 6;
    }

    /// <summary>
    /// Each call builds a fresh, fully configured factory rather than sharing this one.
    /// </summary>
    protected override CurveContext CreateInstance()
    {
        return new GeometryFactory();
    }

    public override bool SupportsFormat(int format)
    {
        // Format 6 is the only format this factory accepts.
        return format == 6;
    }

    protected override VisitorBase2 CreateVisitor()
    {
        return new Visitor();
    }

    public override Operand GetGeometry()
    {
        return this.Geometry;
    }

    public override int GetTypeId()
    {
        return 571;
    }

    public override FieldElement CreateDescriptor(BigNumber value)
    {
        return new BinaryFieldElement2(value);
    }

    protected internal override Operand CreateGeometry(FieldElement x, FieldElement y)
    {
        return new GeometryShape(this, x, y);
    }

    protected internal override Operand CreateGeometryWithSubs(FieldElement x, FieldElement y, FieldElement[] subs)
    {
        return new GeometryShape(this, x, y, subs);
    }

    public override bool IsClosed()
    {
        return true;
    }

    public int GetTypeCode()
    {
        return 571;
    }

    public bool IsNullable()
    {
        return false;
    }

    public int GetMinDegree()
    {
        return 2;
    }

    public int GetMaxDegree()
    {
        return 5;
    }

    public int GetDegreeLimit()
    {
        return 10;
    }

    public override IFontProvider2 BuildBatch(Operand[] points, int offset, int count)
    {
        // Each point takes 18 words: 9 for its first coordinate, then 9 for its second. Point i
        // therefore starts at index 18·i. For example, with count 2 the array holds 36 words, and
        // the second point's first coordinate starts at index 18.
        ulong[] values = new ulong[count * 9 * 2];
        int position = 0;
        for (int i = 0; i < count; i++)
        {
            Operand operand = points[offset + i];
            // The cast throws InvalidCastException if a coordinate is not a BinaryFieldElement2.
            // points must also hold at least offset + count entries.
            ArrayCopier.ekde(((BinaryFieldElement2)operand.PeekFirst()).bdna, 0, values, position);
            position += 9;
            ArrayCopier.ekde(((BinaryFieldElement2)operand.PeekSecond()).bdna, 0, values, position);
            position += 9;
        }
        return new GeometryFactory.Batch(this, values, count);
    }

    private sealed class Batch : BatchBase
    {
        /// <summary>
        /// Keeps the packed words and the point count together with the factory that produced them.
        /// </summary>
        private readonly GeometryFactory owner;
        private readonly ulong[] values;
        private readonly int count;

        internal Batch(GeometryFactory owner, ulong[] values, int count)
        {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }

    protected readonly GeometryShape Geometry;

    private static readonly FieldElement[] OneElements = new FieldElement[] { new BinaryFieldElement2(BigNumber.eufq) };
}

internal sealed class DefaultProfile : ProfileBase
{
    /// <summary>
    /// Passes a name from the string table, false, null, and a condition built from three
    /// ColorKind2 values to the base profile.
    /// </summary>
    internal DefaultProfile() : base(StringTable.cgza(1247610905), false, null, ConditionFactory.OfItems(new ColorKind2[]
    {
        ColorKind2.ezth,
        ColorKind2.ezti,
        ColorKind2.eztj
    }))
    {
    }
}

internal class PairedWrapper : Asn1Encodable
{
    /// <summary>
    /// Parses a sequence of one or two elements. The first element is the algorithm identifier; the
    /// optional second element becomes the parameters, which stay null when absent. Any other
    /// length throws ArgumentException with the count in the message.
    /// </summary>
    internal PairedWrapper(Asn1Sequence sequence)
    {
        int count = sequence.Count;
        bool badSize = count < 1 || count > 2;
        if (badSize)
        {
            throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1246089677));
        }
        this.algorithm = AlgorithmIdentifier2.czgd(sequence[0]);
        this.parameters = ((count < 2) ? null : sequence[1]);
    }

    public PairedWrapper(AlgorithmIdentifier2 algorithm) : this(algorithm, null)
    {
    }

    public PairedWrapper(AlgorithmIdentifier2 algorithm, Asn1Encodable parameters)
    {
        // The algorithm is required, but parameters may be null, and then BuildHex emits a
        // one-element sequence.
        this.algorithm = algorithm ?? throw new ArgumentNullException(StringTable.cgza(1246089658));
        this.parameters = parameters;
    }

    public static PairedWrapper FromObject(object obj)
    {
        bool isNull = obj == null;
        PairedWrapper result;
        if (isNull)
        {
            result = null;
        }
        else
        {
            // A null object returns null, and an existing wrapper is returned unchanged rather
            // than rebuilt. Anything else goes through Asn1Sequence.brye and the length check of
            // the sequence constructor.
            result = (obj as PairedWrapper) ?? new PairedWrapper(Asn1Sequence.brye(obj));
        }
        return result;
    }

    public static PairedWrapper FromRawHandle(Source2 source, bool explicitly)
    {
        return new PairedWrapper(Asn1Sequence.brye(source, explicitly));
    }

    public static PairedWrapper FromBase(Asn1Encodable obj)
    {
        bool isNull = obj == null;
        if (isNull)
        {
            // Unlike FromObject, this method throws on null input. It returns null, rather than
            // throwing, when brye yields no sequence.
            throw new ArgumentNullException(StringTable.cgza(1246089655));
        }
        PairedWrapper wrapper = obj as PairedWrapper;
        bool isWrapper = wrapper != null;
        PairedWrapper result;
        if (isWrapper)
        {
            result = wrapper;
        }
        else
        {
            Asn1Sequence sequence = Asn1Sequence.brye(obj);
            bool isSequence = sequence != null;
            if (isSequence)
            {
                result = new PairedWrapper(sequence);
            }
            else
            {
                result = null;
            }
        }
        return result;
    }

    public static PairedWrapper FromRawHandleStrict(Source2 source, bool explicitly)
    {
        // Identical to FromRawHandle except that it obtains the sequence through Asn1Sequence.bryf
        // instead of brye.
        return new PairedWrapper(Asn1Sequence.bryf(source, explicitly));
    }

    public virtual AlgorithmIdentifier2 GetPrimary()
    {
        return this.algorithm;
    }

    public virtual Asn1Encodable GetSecondary()
    {
        return this.parameters;
    }

    public override Asn1Object BuildHex()
    {
        // Mirrors the parsing constructor: the parameters are encoded only when present. A pair
        // without parameters therefore round-trips as a one-element sequence instead of gaining an
        // explicit null entry.
        bool hasParameters = this.parameters != null;
        Asn1Object result;
        if (hasParameters)
        {
            result = new DerSequence(this.algorithm, this.parameters);
        }
        else
        {
            result = new DerSequence(this.algorithm);
        }
        return result;
    }

    private readonly AlgorithmIdentifier2 algorithm;

    private readonly Asn1Encodable parameters;
}

internal sealed class ContextBinding : ContextBase
{
    /// <summary>
    /// The base receives both the context itself and the value obtained from context.errp().bkun().
    /// </summary>
    internal ContextBinding(Context6 context) : base(context, context.errp().bkun())
    {
    }
}

/// <summary>
/// This is a marker with no members. It applies only to methods and is not inherited by overrides.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Method, Inherited = false)]
internal sealed class MethodTagAttribute : System.Attribute
{
}
