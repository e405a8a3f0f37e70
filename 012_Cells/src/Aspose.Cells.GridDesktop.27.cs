/*
 * Groups several unrelated helpers that share no state. SecondaryItem parses an element set of one
 * to three parts into a three-part record and rebuilds a DerSequence from it. DocumentWriter4
 * walks a builder's chart parts and emits nested Filter, Include/Exclude and
 * TopFilter/BottomFilter markup through a MarkupWriter. BrushFactory turns a fill format into a
 * GDI+ brush. FieldElement10 wraps a limb array and hands every operation to FieldArithmetic4 or
 * ModularMath, always writing into a fresh array. The remaining types are thin holders or
 * forwarders: a lazily labelled annotation, a forwarding codec, a selectable property row, a
 * three-slot table and a byte counter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Holds a required first part and two optional parts, which may stay null when built from a short
/// element set.
/// </summary>
internal sealed class SecondaryItem : SerializableBase
{
    /// <summary>
    /// Layout by count: one element gives only first; exactly two puts element 1's inner object
    /// into second when its GetCount() is 0, otherwise into third; three or more fill second and
    /// third from elements 1 and 2 directly. Unlike the public constructor, this path does not
    /// null-check first.
    /// </summary>
    private SecondaryItem(ElementSet jrVar)
    {
        first = DualSourceReference.From(jrVar[0]);
        if (jrVar.Count() >= 2)
        {
            if (jrVar.Count() == 2)
            {
                Source b = Source.Cast(jrVar[1]);
                if (b.GetCount() == 0)
                {
                    this.second = QueryOptions2.FromObject(b.GetInner());
                    return;
                }
                this.third = Resolver2.biup(b.GetInner());
                return;
            }
            this.second = QueryOptions2.FromObject(Source.Cast(jrVar[1]));
            this.third = Resolver2.biup(Source.Cast(jrVar[2]));
        }
    }

    public SecondaryItem(DualSourceReference cbdVar, QueryOptions2 ndwVar, Resolver2 bacVar)
    {
        if (cbdVar == null)
        {
            throw new ArgumentNullException("alert is null");
        }
        this.first = cbdVar;
        this.second = ndwVar;
        this.third = bacVar;
    }

    /// <summary>
    /// Returns an existing SecondaryItem unchanged, parses an ElementSet, and throws
    /// ArgumentException for any other type, including null.
    /// </summary>
    public static SecondaryItem Wrap(object obj)
    {
        if (obj is SecondaryItem)
        {
            return (SecondaryItem)obj;
        }
        else
        {
            if (obj is ElementSet)
            {
                return new SecondaryItem((ElementSet)obj);
            }
            else
            {
                throw new ArgumentException("Invalid DERSequence in constructor: " + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188221688));
            }
        }
    }

    public DualSourceReference GetFirst()
    {
        return this.first;
    }

    public QueryOptions2 GetSecond()
    {
        return this.second;
    }

    public Resolver2 GetThird()
    {
        return this.third;
    }

    /// <summary>
    /// Always puts first as the opening element, then adds second and third through xgz with
    /// indexes 0 and 1, so the output mirrors the three-part parse in the private constructor.
    /// </summary>
    public sealed override Asn1Object GetIdentity()
    {
        SerializableBase[] jyVarA = new SerializableBase[1] { first };
        ElementCollection nmVar = new ElementCollection(jyVarA);
        nmVar.xgz(true, 0, second);
        nmVar.xgz(true, 1, third);
        return new DerSequence(nmVar);
    }

    private readonly DualSourceReference first;
    private readonly QueryOptions2 second;
    private readonly Resolver2 third;
}

/// <summary>
/// Pairs a display label with a cell expression profile.
/// </summary>
internal sealed class Annotation
{

    /// <summary>
    /// The label is generated on demand: a null or empty value is replaced by ContextGuard.altb()
    /// and kept, so storing "" through the setter triggers a fresh value on the next read.
    /// </summary>
    public string Label()
    {
        if (string.IsNullOrEmpty(label))
        {
            label = ContextGuard.altb();
        }
        return label;
    }

    public void Label(string str)
    {
        label = str;
    }

    public CellExpression GetProfile()
    {
        return profile;
    }

    public void SetProfile(CellExpression gxnVar)
    {
        profile = gxnVar;
    }

    private string label;
    private CellExpression profile;
}

/// <summary>
/// Emits filter markup for each chart part of the builder given at construction; the writer field
/// is set only by Write, so the private helpers must run after it.
/// </summary>
internal sealed class DocumentWriter4
{
    public DocumentWriter4(ReportDataBuilder hmfVar)
    {
        builder = hmfVar;
    }

    /// <summary>
    /// Wraps every chart's Filter element in one outer element opened with an empty name and closed
    /// at the end. Each part in sheetParts must be a Chart, or the cast throws.
    /// </summary>
    [Toggle(true)]
    internal void Write(MarkupWriter csv)
    {
        writer = csv;
        csv.thj("");
        for (int i = 0; i < builder.sheetParts.Count; i++)
        {
            Chart fknVar = (Chart)builder.sheetParts[i];
            WriteFilter(fknVar);
        }
        csv.thh();
    }

    [Toggle(true)]
    private void WriteFilter(Chart fknVar)
    {
        writer.thj("Filter");
        // Series and Measure both show the same text, built from hasHeader and azbs; the level is
        // written one-based, so an orp() of 0 appears as "Level: 1".
        string str = Cell3.aizd(builder.hasHeader, fknVar.azbs);
        writer.thg("item", "series", null, "Series: " + str);
        writer.thg("item", "measure", null, "Measure: " + str);
        writer.thg("item", "level", null, "Level: " + (fknVar.azbp.orp() + 1));
        WriteIncludeExclude(fknVar);
        WriteTopBottom(fknVar);
        writer.thh();
    }

    [Toggle(true)]
    private void WriteIncludeExclude(Chart fknVar)
    {
        // When azby is null, Include and Exclude each get a single "All" item. Otherwise Include
        // takes the three groups of azby, and Exclude takes azbw only when azbv is set, falling
        // back to "All".
        if (fknVar.azby != null)
        {
            writer.thj("Include");
            WriteGroup("Levels", fknVar.azby[0]);
            WriteGroup("Members", fknVar.azby[1]);
            WriteGroup("Values", fknVar.azby[2]);
            writer.thh();
            writer.thj("Exclude");
            if (fknVar.azbv)
            {
                WriteGroup("Levels", fknVar.azbw[0]);
                WriteGroup("Members", fknVar.azbw[1]);
                WriteGroup("Values", fknVar.azbw[2]);
            }
            else
            {
                writer.thg("item", "all", null, "All");
            }
            writer.thh();
        }
        else
        {
            writer.thj("Include");
            writer.thg("item", "all", null, "All");
            writer.thh();
            writer.thj("Exclude");
            writer.thg("item", "all", null, "All");
            writer.thh();
        }
    }

    [Toggle(true)]
    private void WriteTopBottom(Chart fknVar)
    {
        // Same shape as the include/exclude section, but BottomFilter uses azbx only when azbv is
        // set and azbx is non-null.
        if (fknVar.azbz != null)
        {
            writer.thj("TopFilter");
            WriteGroup("Levels", fknVar.azbz[0]);
            WriteGroup("Members", fknVar.azbz[1]);
            WriteGroup("Values", fknVar.azbz[2]);
            writer.thh();
            writer.thj("BottomFilter");
            if (fknVar.azbv && fknVar.azbx != null)
            {
                WriteGroup("Levels", fknVar.azbx[0]);
                WriteGroup("Members", fknVar.azbx[1]);
                WriteGroup("Values", fknVar.azbx[2]);
            }
            else
            {
                writer.thg("item", "all", null, "All");
            }
            writer.thh();
        }
        else
        {
            writer.thj("TopFilter");
            writer.thg("item", "all", null, "All");
            writer.thh();
            writer.thj("BottomFilter");
            writer.thg("item", "all", null, "All");
            writer.thh();
        }
    }

    /// <summary>
    /// The three groups are written in the fixed order Levels, Members, Values by the callers; a
    /// null or empty list writes nothing, not even the group element.
    /// </summary>
    [Toggle(true)]
    private void WriteGroup(String str, System.Collections.ArrayList arrayList)
    {
        if (arrayList == null || arrayList.Count == 0)
        {
            return;
        }
        writer.thj(str);
        writer.thj("Values");
        int i = 0;
        while (i < arrayList.Count)
        {
            FormatRun ckdVar = (FormatRun)arrayList[i];
            // A Set run that directly follows a List run is skipped, so both render as one
            // collection. For example, kinds List, Set, Text produce only the List and Text items.
            if (i == 0 || ckdVar.GetKind() != CellKind.Set || ((FormatRun)arrayList[i - 1]).GetKind() != CellKind.List)
            {
                WriteRun(ckdVar);
            }
            i++;
        }
        writer.thh();
        writer.thh();
    }

    /// <summary>
    /// Opens an item whose tuple id is "T" plus the style's tjo() value, or empty when there is no
    /// style. The single parameterless thh at the end closes that item.
    /// </summary>
    [Toggle(true)]
    private void WriteRun(FormatRun ckdVar)
    {
        writer.thj("item");
        writer.thg("tuple", "id", null, ckdVar.GetStyle() == null ? "" : "T" + ckdVar.GetStyle().tjo());
        CellKind afuy = ckdVar.GetKind();
        switch (afuy)
        {
            case CellKind.Text:
                {
                    // Text with line breaks is split on '\n'. Counting the calls, after the first
                    // line two thh() calls close this item and the Values element opened by
                    // WriteGroup. Each later line reopens a Values and an item. The last one is
                    // left open so that the trailing thh() here and WriteGroup's closing calls
                    // balance it.
                    string[] strArr = ckdVar.GetText().Split('\n');
                    if (strArr.Length == 1)
                    {
                        writer.thh(ckdVar.GetText());
                    }
                    else
                    {
                        writer.thh(strArr[0]);
                        writer.thh();
                        writer.thh();
                        for (int i2 = 1; i2 < strArr.Length; i2++)
                        {
                            writer.thj("Values");
                            writer.thj("item");
                            writer.thg("tuple", "id", null, ckdVar.GetStyle() == null ? "" : "T" + ckdVar.GetStyle().tjo());
                            writer.thh(strArr[i2]);
                            if (i2 < strArr.Length - 1)
                            {
                                writer.thh();
                                writer.thh();
                            }
                        }
                    }
                    break;
                }
            case CellKind.MemberProperty:
                writer.thj("MemberProperty");
                writer.thh(StringPool.Lookup(-187720485));
                writer.thh();
                break;
            case CellKind.Null:
                writer.thj("Null");
                writer.thh("null");
                writer.thh();
                break;
            case CellKind.Date:
                {
                    // Date and DateTime items are written from the local clock at write time, not
                    // from the run, so output changes between runs.
                    System.DateTime now = System.DateTime.Now;
                    writer.thj("Date");
                    writer.thg("item", "day", null, now.ToString("dd"));
                    writer.thh(now.ToString("yyyy-MM-dd"));
                    writer.thh();
                    break;
                }
            case CellKind.DateTime:
                {
                    System.DateTime now2 = System.DateTime.Now;
                    writer.thj("DateTime");
                    writer.thh(now2.ToString("yyyy-MM-dd HH:mm:ss"));
                    writer.thh();
                    break;
                }
            case CellKind.List:
                writer.thj("MemberPropertyCollection");
                writer.thg("tuple", "all", null, "List");
                writer.thh(StringPool.Lookup(-187936955));
                writer.thh();
                break;
            case CellKind.Set:
                writer.thj("MemberPropertyCollection");
                writer.thg("tuple", "all", null, "Set");
                writer.thh(StringPool.Lookup(-187936955));
                writer.thh();
                break;
            case CellKind.Every:
                writer.thj("Every");
                writer.thh(StringPool.Lookup(-187936955));
                writer.thh();
                break;
        }
        writer.thh();
    }

    private MarkupWriter writer;

    private ReportDataBuilder builder;
}

/// <summary>
/// Forwards CurrentValue and Decode to the handler that HandlerRegistry returns for the given name
/// and the certificate's shared record.
/// </summary>
internal sealed class BoundCodec : ArchiveStore
{
    public BoundCodec(string str, CertificateData jbiVar)
    {
        name = str;
        inner = HandlerRegistry.DispatchRequest(str, jbiVar.GetSharedRecord());
    }

    public object CurrentValue()
    {
        return inner.CurrentValue();
    }

    public ByteResult Decode(byte[] bArr)
    {
        return inner.Decode(bArr);
    }

    private string name;
    private ArchiveStore inner;
}

internal struct BrushFactory
{
    /// <summary>
    /// Draws nothing when bcgp() is 0. Otherwise the brush is disposed right after lpo draws the
    /// rectangle, so the canvas must not keep it.
    /// </summary>
    public static void FillRectangle(Canvas aqpVar, RectangleF rectangleF, ColorFillFormat iunVar)
    {
        if (0 != iunVar.bcgp())
        {
            using (Brush brush = CreateBrush(iunVar, rectangleF))
            {
                aqpVar.lpo(brush, rectangleF);
            }
        }
    }
    public static Brush CreateBrush(ColorFillFormat iunVar, RectangleF rectangleF)
    {
        return CreateBrushFor(iunVar, rectangleF, false);
    }

    /// <summary>
    /// When bcgx() is true, the brush comes from the fill's GetBrush().mvx over a path covering the
    /// rectangle, with z passed through and scale 1. Otherwise it is a solid brush of bcgn() when z
    /// is true, or of bcgo() when it is false. The caller owns and must dispose the result.
    /// </summary>
    public static Brush CreateBrushFor(ColorFillFormat iunVar, RectangleF rectangleF, bool z)
    {
        Brush brush = null;
        if (iunVar.bcgx())
        {
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                graphicsPath.AddRectangle(rectangleF);
                brush = iunVar.GetBrush().mvx(graphicsPath, z, 1f);
            }
        }
        else if (z)
        {
            brush = new SolidBrush(iunVar.bcgn());
        }
        else
        {
            brush = new SolidBrush(iunVar.bcgo());
        }
        return brush;
    }

    /// <summary>
    /// Same as CreateBrushFor with z false, but f is passed to mvx or applied to the solid colour.
    /// </summary>
    public static Brush CreateScaledBrush(ColorFillFormat iunVar, RectangleF rectangleF, float f)
    {
        Brush brush = null;
        if (iunVar.bcgx())
        {
            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                graphicsPath.AddRectangle(rectangleF);
                brush = iunVar.GetBrush().mvx(graphicsPath, false, f);
            }
        }
        else
        {
            // Each RGB channel of bcgo() is multiplied by f and truncated; for example, red 200
            // with f 0.5 gives 100. The three-argument FromArgb makes the result opaque and throws
            // if a scaled channel leaves 0–255.
            Color color = Color.FromArgb((int)(ColorHelper.RedChannel(iunVar.bcgo()) * f), (int)(ColorHelper.GreenChannel(iunVar.bcgo()) * f), (int)(ColorHelper.BlueChannel(iunVar.bcgo()) * f));
            // An empty source colour stays empty, overriding the scaled value.
            if (ColorHelper.IsEmptyColor(iunVar.bcgo()))
            {
                color = Color.Empty;
            }
            brush = new SolidBrush(color);
        }
        return brush;
    }
}

internal sealed class PropertyRow : CellData
{
    internal string caption;

    /// <summary>
    /// -1 means no item is selected.
    /// </summary>
    internal int selectedIndex = -1;

    internal PropertyRow(ShapeCollection2 panel, int i) : base(panel, ShapeKind4.PropertyRow, (object)panel)
    {
        selectedIndex = i;
    }

    /// <summary>
    /// Returns null when there is no item collection, no selection, or the index is past the end of
    /// bctm.
    /// </summary>
    public Item3 GetSelectedItem()
    {
        ItemCollection19 gjVar = base.GetPresentation().bctm;
        if (gjVar != null && selectedIndex != -1 && selectedIndex < gjVar.Count)
        {
            return gjVar[selectedIndex];
        }
        return null;
    }

    /// <summary>
    /// Takes the index from the item's aaqt(). Only when aaqq is set does it create an
    /// AnnotationField for that text and record its index in the drawing context.
    /// </summary>
    public void SetSelectedItem(Item3 bmiVar)
    {
        selectedIndex = bmiVar.aaqt();
        if (bmiVar.aaqq != null)
        {
            AnnotationField iulVar = new AnnotationField(base.GetOwner());
            iulVar.StoreText(bmiVar.aaqq);
            WriteStoredIndex(iulVar.GetIndex3());
        }
    }

    /// <summary>
    /// Reads property 16644, defaulting to 0 when it is absent.
    /// </summary>
    internal int ReadStoredIndex()
    {
        return GetDrawingContext().agae().GetInt((ushort)16644, 0);
    }

    internal void WriteStoredIndex(int i)
    {
        GetDrawingContext().agae().Set((ushort)16644, 0, (object)i);
    }

    /// <summary>
    /// Returns null unless the stored index is at least 1, which includes the default 0. The copy
    /// takes that index, the UserData and the drawing context's agaj() value.
    /// </summary>
    internal AnnotationField CloneWithIndex()
    {
        if (ReadStoredIndex() - 1 >= 0)
        {
            AnnotationField iulVar = new AnnotationField(Owner);
            iulVar.SetIndex2(ReadStoredIndex());
            iulVar.UserData = UserData;
            iulVar.GetDrawingContext().agab(GetDrawingContext().agaj());
            return iulVar;
        }
        return null;
    }

    /// <summary>
    /// The source must be a PropertyRow, or the cast throws after the base copy has already run.
    /// </summary>
    internal void CopyFrom2(CellData dcoVar, CopyContext ggpVar)
    {
        base.CopyFrom(dcoVar, ggpVar);
        selectedIndex = ((PropertyRow)(object)dcoVar).selectedIndex;
    }
}
/// <summary>
/// Keeps up to three binders chosen by Title; titles not listed below are ignored.
/// </summary>
internal sealed class SlotTable
{
    internal int slotCount = 0;

    public SlotTable()
    {
    }

    /// <summary>
    /// Unassigned slots read as null; an index outside 0–2 throws.
    /// </summary>
    internal PartBinder this[int i]
    {
        get
        {
            return slots[i];
        }
    }

    internal void AssignSlot(PartBinder hkjVar)
    {
        string str = hkjVar.Title;
        if (str == "MILITARY" || str == "CIVILIAN")
        {
            slots[0] = hkjVar;
        }
        else if (str == "AIRPORT" || str == "TOWN" || str == "NAMED PLACE")
        {
            slots[1] = hkjVar;
        }
        else if (str == "INDEX")
        {
            // An INDEX binder takes slot 1 only when it is still empty. If it arrives first, a
            // later AIRPORT, TOWN or NAMED PLACE binder replaces it there, so call order decides
            // the result.
            if (slots[1] == null)
            {
                slots[1] = hkjVar;
            }
            else
            {
                slots[2] = hkjVar;
            }
        }
    }

    private PartBinder[] slots = new PartBinder[3];
}

/// <summary>
/// Each arithmetic method allocates a zeroed limb array with alpr(), lets FieldArithmetic4 or
/// ModularMath write into it, and wraps it. The receiver's and the operand's limbs are only read,
/// and operands are cast to FieldElement10, so mixing element types throws.
/// </summary>
internal sealed class FieldElement10 : FieldElementBase2
{
    protected internal readonly uint[] limbs;

    /// <summary>
    /// Rejects null, any value whose anwl() is negative, and any value for which anwc(Order) is not
    /// negative; only accepted values are reduced into limbs.
    /// </summary>
    public FieldElement10(BigNumber2 bigInteger)
    {
        if (bigInteger == null || bigInteger.anwl() < 0 || bigInteger.anwc(Order) >= 0)
        {
            throw new ArgumentException("value out of range", "x");
        }
        limbs = FieldArithmetic4.ReduceLarge(bigInteger);
    }

    public FieldElement10()
    {
        limbs = ArrayHelper2.alpr();
    }

    /// <summary>
    /// Keeps the given array itself, so later writes to it change this element.
    /// </summary>
    protected internal FieldElement10(uint[] value)
    {
        limbs = value;
    }

    public sealed override bool IsZero()
    {
        return ArrayHelper2.alps(limbs);
    }

    public sealed override bool IsOne()
    {
        return ArrayHelper2.alpr(limbs);
    }

    public sealed override bool IsOdd()
    {
        return ArrayHelper2.alpr(limbs, 0) == 1;
    }

    public sealed override BigNumber2 Value()
    {
        return ArrayHelper2.alpt(limbs);
    }

    public sealed override string Text()
    {
        return "SecP256K1Field";
    }

    public sealed override int BitLength()
    {
        return Order.anwa();
    }

    public sealed override FieldElement2 Add(FieldElement2 eqiVar)
    {
        uint[] z = ArrayHelper2.alpr();
        FieldArithmetic4.MultiplyModular(limbs, ((FieldElement10)(object)eqiVar).limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Inverse()
    {
        uint[] z = ArrayHelper2.alpr();
        FieldArithmetic4.MultiplyLow(limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Subtract(FieldElement2 eqiVar)
    {
        uint[] z = ArrayHelper2.alpr();
        FieldArithmetic4.MultiplyAndCheck(limbs, ((FieldElement10)(object)eqiVar).limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Multiply(FieldElement2 eqiVar)
    {
        uint[] z = ArrayHelper2.alpr();
        FieldArithmetic4.AddModular(limbs, ((FieldElement10)(object)eqiVar).limbs, z);
        return new FieldElement10(z);
    }

    /// <summary>
    /// Runs ModularMath.ModularInverse with blgo on the divisor into z, then combines z with this
    /// element's limbs through AddModular in place.
    /// </summary>
    public sealed override FieldElement2 Divide(FieldElement2 eqiVar)
    {
        uint[] z = ArrayHelper2.alpr();
        ModularMath.ModularInverse(FieldArithmetic4.blgo, ((FieldElement10)(object)eqiVar).limbs, z);
        FieldArithmetic4.AddModular(z, limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Half()
    {
        uint[] z = ArrayHelper2.alpr();
        FieldArithmetic4.Negate(limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Double()
    {
        uint[] z = ArrayHelper2.alpr();

        FieldArithmetic4.Square(limbs, z);
        return new FieldElement10(z);
    }

    public sealed override FieldElement2 Square()
    {
        uint[] z = ArrayHelper2.alpr();

        ModularMath.ModularInverse(FieldArithmetic4.blgo, limbs, z);
        return new FieldElement10(z);
    }

    /// <summary>
    /// Zero and one, as tested by alps and alpr, are returned as this. Otherwise a fixed chain of
    /// Square, SquareRepeated and AddModular steps builds a candidate t. Buffers are reused under
    /// new names, and the input a is never written.
    /// </summary>
    public sealed override FieldElement2 Negate()
    {
        uint[] a = limbs;
        if (ArrayHelper2.alps(a) || ArrayHelper2.alpr(a))
        {
            return this;
        }
        uint[] x2 = ArrayHelper2.alpr();
        FieldArithmetic4.Square(a, x2);
        FieldArithmetic4.AddModular(x2, a, x2);
        uint[] x3 = x2;
        FieldArithmetic4.Square(x2, x3);
        FieldArithmetic4.AddModular(x3, a, x3);
        uint[] x4 = ArrayHelper2.alpr();
        FieldArithmetic4.Square(x3, x4);
        FieldArithmetic4.AddModular(x4, a, x4);
        uint[] x7 = ArrayHelper2.alpr();
        FieldArithmetic4.SquareRepeated(x4, 3, x7);
        FieldArithmetic4.AddModular(x7, x3, x7);
        uint[] x11 = x3;
        FieldArithmetic4.SquareRepeated(x7, 4, x11);
        FieldArithmetic4.AddModular(x11, x4, x11);
        uint[] x15 = x7;
        FieldArithmetic4.SquareRepeated(x11, 4, x15);
        FieldArithmetic4.AddModular(x15, x4, x15);
        uint[] x30 = x4;
        FieldArithmetic4.SquareRepeated(x15, 15, x30);
        FieldArithmetic4.AddModular(x30, x15, x30);
        uint[] x60 = x15;
        FieldArithmetic4.SquareRepeated(x30, 30, x60);
        FieldArithmetic4.AddModular(x60, x30, x60);
        uint[] x120 = x30;
        FieldArithmetic4.SquareRepeated(x60, 60, x120);
        FieldArithmetic4.AddModular(x120, x60, x120);
        uint[] x131 = x60;
        FieldArithmetic4.SquareRepeated(x120, 11, x131);
        FieldArithmetic4.AddModular(x131, x11, x131);
        uint[] x251 = x11;
        FieldArithmetic4.SquareRepeated(x131, 120, x251);
        FieldArithmetic4.AddModular(x251, x120, x251);
        // t is accepted only if Square(t) equals the original limbs. Otherwise it is combined with
        // sqrtFactor and tested once more, and null is returned when neither candidate passes.
        uint[] t = x251;
        FieldArithmetic4.Square(t, t);
        uint[] u = x120;
        FieldArithmetic4.Square(t, u);
        if (ArrayHelper2.alpu(a, u))
        {
            return new FieldElement10(t);
        }
        FieldArithmetic4.AddModular(t, sqrtFactor, t);
        FieldArithmetic4.Square(t, u);
        if (ArrayHelper2.alpu(a, u))
        {
            return new FieldElement10(t);
        }
        return null;
    }

    public sealed override bool Equals(object obj)
    {
        return IsEqualTo(obj as FieldElement10);
    }

    public sealed override bool IsSameAs(FieldElement2 eqiVar)
    {
        return IsEqualTo(eqiVar as FieldElement10);
    }

    /// <summary>
    /// Reference equality first, null next, then a limb-by-limb comparison with alpu.
    /// </summary>
    public bool IsEqualTo(FieldElement10 jcsVar)
    {
        if (this == jcsVar)
        {
            return true;
        }
        if (null == jcsVar)
        {
            return false;
        }
        return ArrayHelper2.alpu(limbs, jcsVar.limbs);
    }

    public sealed override int GetHashCode()
    {
        // Mixes the Order hash with a hash of the first eight limbs, so equal limb arrays give
        // equal hashes, matching IsEqualTo.
        return Order.GetHashCode() ^ ByteUtil.mha(limbs, 0, 8);
    }

    public static readonly BigNumber2 Order;

    private static readonly uint[] sqrtFactor;
}

/// <summary>
/// Counts bytes passed through Update; GetProcessedLength returns the counter's total.
/// </summary>
internal sealed class StreamDigest
{
    private ByteCounter counter = new ByteCounter();

    public StreamDigest()
    {
    }

    /// <summary>
    /// Always feeds the whole array; a null array throws on bArr.Length before the counter is
    /// reached.
    /// </summary>
    public void Update(byte[] bArr)
    {
        counter.avbf(bArr, 0, bArr.Length);
    }

    internal long GetProcessedLength()
    {
        return counter.avbe();
    }
}
