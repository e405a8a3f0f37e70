/*
 * Groups several small types: an ordering key, a fixed binary-field curve that can flatten a batch
 * of points into one ulong array, a mutable holder of two context values, a two-part value that
 * checks its parts when built from a list, object or stream, and a writer that emits one
 * dictionary of drawing attributes. The types do not call each other, except that the curve builds
 * its own nested table type. The curve's constants come from base-constructor arguments and
 * string-table lookups fixed at construction.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ZenbeMex.XAttr;
/// <summary>
/// Stores two ints but orders only by the second, so two keys with the same secondary compare as
/// equal whatever their primary values are.
/// </summary>
internal sealed class OrderKey : IComparable<OrderKey>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int primary;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int secondary;
    internal OrderKey(int d, int x)
    {
        this.primary = d;
        this.secondary = x;
    }
    public int CompareTo(OrderKey a)
    {
        return this.GetSecondary().CompareTo(a.GetSecondary());
    }
    /// <summary>
    /// A null argument counts as smaller than this key, so 1 is returned. An argument that is not
    /// an OrderKey fails at the cast with InvalidCastException instead of comparing.
    /// </summary>
    public int CompareUntyped(object a)
    {
        if (a == null)
        {
            return 1;
        }

        OrderKey other = (OrderKey)a;
        return this.GetSecondary().CompareTo(other.GetSecondary());
    }
    internal int GetPrimary()
    {
        return this.primary;
    }
    internal int GetSecondary()
    {
        return this.secondary;
    }
}
internal sealed class BinaryCurve283 : ShapeBase4
{
    protected readonly oaj fieldFactory;
    /// <summary>
    /// The four values passed to the base are the same ones GetDegree, GetK1, GetK2 and GetK3
    /// return, so a change here must be matched in those getters.
    /// </summary>
    public BinaryCurve283() : base(283, 5, 7, 12)
    {
        // Built with null coordinates. GetInfinity returns this one stored instance on every call
        // instead of creating a new one.
        fieldFactory = new oaj(this, null, null);
        coefficientA = this.ToFieldElement(BigNumber.axid);
        coefficientB = this.ToFieldElement(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077938159))));
        baseX = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077938110)));
        baseY = BigNumber.axie;
        curveKind = 6;
    }
    private static readonly FieldElement[] defaultElements = new FieldElement[]
    {
new FieldElement10(BigNumber.axid)    };
    /// <summary>
    /// Nothing about the curve can be configured, so a fresh instance already has the same
    /// parameters as this one.
    /// </summary>
    protected override ExpressionContext CreateSimilarCurve()
    {
        return new BinaryCurve283();
    }
    /// <summary>
    /// Returns true only for 6, the same value the constructor stores in curveKind.
    /// </summary>
    public override bool IsZero(int a)
    {
        if (a == 6)
        {
            return true;
        }

        return false;
    }
    [SpecialName]
    public override Expression3 GetInfinity()
    {
        return fieldFactory;
    }
    [SpecialName]
    public override int GetFieldSize()
    {
        return 283;
    }
    public override FieldElement ToFieldElement(BigNumber a)
    {
        return new FieldElement10(a);
    }
    protected internal override Expression3 CreatePoint(FieldElement a, FieldElement b)
    {
        return new oaj(this, a, b);
    }
    /// <summary>
    /// Differs from CreatePoint only in passing the extra coordinate array c through to the point.
    /// </summary>
    protected internal override Expression3 CreateProjectivePoint(FieldElement a, FieldElement b, FieldElement[] c)
    {
        return new oaj(this, a, b, c);
    }
    [SpecialName]
    public override bool IsSupersingular()
    {
        return false;
    }
    public int GetDegree()
    {
        return 283;
    }
    public bool IsTrinomial()
    {
        return false;
    }
    public int GetK1()
    {
        return 5;
    }
    public int GetK2()
    {
        return 7;
    }
    public int GetK3()
    {
        return 12;
    }
    /// <summary>
    /// Reads c points starting at index b of a, so b + c must not exceed a.Length. Each point takes
    /// ten slots: its x words first, then its y words. For example, c = 3 gives 30 ulongs, and
    /// point i starts at slot 10 * i with its y at 10 * i + 5.
    /// </summary>
    public override BatchResult EncodeBatch(Expression3[] a, int b, int c)
    {
        ulong[] array = new ulong[c * 5 * 2];
        int num = 0;
        for (int i = 0; i < c; i++)
        {
            Expression3 point = a[b + i];
            // The casts need every point to hold FieldElement10 coordinates. Points from another
            // field fail here with InvalidCastException.
            ArrayCopier.esxh(((FieldElement10)point.GetXUnchecked()).bdow, 0, array, num);
            num += 5;
            ArrayCopier.esxh(((FieldElement10)point.GetYUnchecked()).bdow, 0, array, num);
            num += 5;
        }

        return new BinaryCurve283.PrecomputedTable(this, array, c);
    }
    /// <summary>
    /// Keeps the curve, the flat array and the point count exactly as passed. The array reference
    /// is stored, not copied.
    /// </summary>
    private sealed class PrecomputedTable : ItemListBase
    {
        private readonly BinaryCurve283 curve;
        private readonly ulong[] data;
        private readonly int count;
        internal PrecomputedTable(BinaryCurve283 obj0, ulong[] array, int int0)
        {
            this.curve = obj0;
            this.data = array;
            this.count = int0;
        }
    }
}
internal sealed class ContextPair3
{
    private TransformMatrix primaryContext;
    private Contour2 secondaryState;
    /// <summary>
    /// The secondary state stays null until SetSecondaryState is called.
    /// </summary>
    internal ContextPair3(TransformMatrix a)
    {
        this.primaryContext = a;
    }
    internal TransformMatrix GetPrimaryContext()
    {
        return this.primaryContext;
    }
    internal void SetPrimaryContext(TransformMatrix a)
    {
        this.primaryContext = a;
    }
    internal Contour2 GetSecondaryState()
    {
        return this.secondaryState;
    }
    internal void SetSecondaryState(Contour2 a)
    {
        this.secondaryState = a;
    }
}
internal sealed class ResourceNames3 : ExportableStyledNode
{
    internal ResourceNames3() : base(StringTable2.Lookup(-2076429137), StringTable2.Lookup(-2076438989), StringTable2.Lookup(-2076438839), StringTable2.Lookup(-2076442209), StringTable2.Lookup(-2076442581))
    {
    }
}
internal sealed class ValuePair8 : NodeBase2
{
    private readonly ResourceKey2 firstPart;
    private readonly Asn1Collection secondPart;
    /// <summary>
    /// Takes an element list that must have exactly two entries. Any other count throws
    /// ArgumentException with the actual count appended to the message. The entries are converted
    /// in order, first to ResourceKey2 and then to Asn1Collection.
    /// </summary>
    private ValuePair8(ArgumentList x)
    {
        int count = x.Count;
        if (count != 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077945199));
        }

        this.firstPart = ResourceKey2.eocj(x[0]);
        this.secondPart = Asn1Collection.cbag(x[1]);
    }
    /// <summary>
    /// Null for either part throws ArgumentNullException, so an instance never holds a null part.
    /// </summary>
    public ValuePair8(ResourceKey2 obj0, Asn1Collection obj1)
    {
        if (obj0 == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077945202));
        }

        this.firstPart = obj0;
        if (obj1 == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077945157));
        }

        this.secondPart = obj1;
    }
    /// <summary>
    /// Null gives null, and an existing ValuePair8 is returned unchanged. Anything else is read as
    /// an ArgumentList and goes through the two-element check.
    /// </summary>
    public static ValuePair8 FromObject(object a)
    {
        if (a == null)
        {
            return null;
        }

        ValuePair8 a2 = a as ValuePair8;
        if (a2 != null)
        {
            return a2;
        }

        return new ValuePair8(ArgumentList.FromObject(a));
    }
    /// <summary>
    /// This method and ParseFlaggedAlt both pass the flag b through unchanged. They differ only in
    /// which ArgumentList reader consumes the stream.
    /// </summary>
    public static ValuePair8 ParseFlagged(SourceStream a, bool b)
    {
        return new ValuePair8(ArgumentList.FromStream(a, b));
    }
    public static ValuePair8 ParseFlaggedAlt(SourceStream a, bool b)
    {
        return new ValuePair8(ArgumentList.ReadFromStream(a, b));
    }
    public ResourceKey2 GetFirstPart()
    {
        return this.firstPart;
    }
    public Asn1Collection GetSecondPart()
    {
        return this.secondPart;
    }
    /// <summary>
    /// Rebuilds the collection with the parts in their original order, first then second.
    /// </summary>
    public override AsnObject ToPairedSequence()
    {
        return new ValueCollection2(this.firstPart, this.secondPart);
    }
}
internal class ElementWriter6 : BlockWriter
{
    [Link]
    private readonly DrawEntry entry;
    private readonly IImageProvider imageProvider;
    internal ElementWriter6(ElementContext a, DrawEntry a0, IImageProvider a1) : base(a)
    {
        this.entry = a0;
        this.imageProvider = a1;
    }
    /// <summary>
    /// All attributes go between BeginDictionary and EndDictionary, so an override of
    /// WriteAttributes adds entries to this same dictionary.
    /// </summary>
    protected override void EmitContent(IBinaryWriter a)
    {
        a.BeginDictionary();
        this.WriteAttributes(a);
        a.EndDictionary();
    }
    /// <summary>
    /// Writes a fixed sequence: one string entry, the entry's elzf value, the int 80, then six
    /// floats. Note that elzl is written fifth and elzk sixth.
    /// </summary>
    protected virtual void WriteAttributes(IBinaryWriter a)
    {
        a.WriteStringEntry(StringTable2.Lookup(-2076965606), StringTable2.Lookup(-2076965116));
        a.cnqh(StringTable2.Lookup(-2076952207), this.entry.elzf());
        a.WriteIntEntry(StringTable2.Lookup(-2076952223), 80);
        a.WriteFloatEntry(StringTable2.Lookup(-2076952164), this.entry.elzg());
        a.WriteFloatEntry(StringTable2.Lookup(-2076952179), this.entry.elzh());
        a.WriteFloatEntry(StringTable2.Lookup(-2076952129), this.entry.elzi());
        a.WriteFloatEntry(StringTable2.Lookup(-2076952146), this.entry.elzj());
        a.WriteFloatEntry(StringTable2.Lookup(-2076952103), this.entry.elzl());
        a.WriteFloatEntry(StringTable2.Lookup(-2076952114), this.entry.elzk());
        // The image provider writes its symbol last, still inside the open dictionary.
        this.imageProvider.AddSymbol(a);
    }
}
