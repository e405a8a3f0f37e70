internal sealed partial class FillStyle : DataBlock4, IUpdatable
{

    private float opacity;

    protected bool Enabled;

    private CharacterMap3 startColor;

    private CharacterMap3 endColor;

    private EntryCollection gradient;

    private LayoutBlock layout;

    internal FillStyle(FontFile font, TrueTypeFont header) : base(font, header)
    {
    }

    internal FillStyle(LayoutContext context, uint first, uint second, uint third) : base(context, first, second, third)
    {
    }

    public static string GetDefaultName()
    {
        return StringTable.GetString(1523050605);
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public CharacterMap3 GetStartColor()
    {
        return startColor;
    }

    public CharacterMap3 GetEndColor()
    {
        return endColor;
    }

    public EntryCollection GetGradient()
    {
        return gradient;
    }

    public bool CanUpdate()
    {
        return Enabled;
    }

    public static jhf FromCode(int code)
    {
        // Only codes 0 through 4 map to a defined value; anything else throws.
        if (code < 0 || code > 4)
            throw new System.ArgumentException(string.Format(StringTable.GetString(1522869519), code));
        return (jhf)code;
    }
}

internal sealed class CubicSplineKernel : ResizeKernel
{

    public CubicSplineKernel()
    {
        SetSupport(2d);
    }

    /// <summary>
    /// Symmetric cubic B-spline weight with support 2. The weight is 0.5|x|^3 - x^2 + 2/3 below 1
    /// and (2-|x|)^3/6 from 1 to 2. For example, x=0 gives 2/3 and x=1 gives 1/6 from both
    /// branches, so the curve is continuous. At 2 and beyond the weight is 0.
    /// </summary>
    public override double Weight(double x)
    {
        if (x < 0d)
            x = -x;
        if (x < 1d)
        {
            double square = x * x;
            // The constant is 2/3 as stored in single precision.
            return 0.5 * square * x - square + 0.6666666865348816;
        }

        if (x < 2d)
        {
            x = 2d - x;
            return System.Math.Pow(x, 3d) / 6d;
        }

        return 0d;
    }
}

internal sealed class RepeatTypeConverter : EnumConverterBase<Aspose.Css.Model.Type.RepeatType>
{

    public RepeatTypeConverter()
    {
    }

    public override string ToString(Aspose.Css.Model.Type.RepeatType value)
    {
        switch (value)
        {
            case Aspose.Css.Model.Type.RepeatType.Repeat:
                return StringTable.GetString(1522927377);
            case Aspose.Css.Model.Type.RepeatType.RepeatX:
                return StringTable.GetString(1522939794);
            case Aspose.Css.Model.Type.RepeatType.RepeatY:
                return StringTable.GetString(1522939779);
            case Aspose.Css.Model.Type.RepeatType.NoRepeat:
                return StringTable.GetString(1522939504);
            default:
                throw new System.ArgumentException(StringTable.GetString(1522930929));
        }
    }

    /// <summary>
    /// The comparison ignores case because the text is lowered first. Unknown text throws
    /// ArgumentException instead of returning false.
    /// </summary>
    public override bool TryParse(string text, out Aspose.Css.Model.Type.RepeatType result)
    {
        string lower = text.ToLower();
        if (lower == StringTable.GetString(1522927377))
        {
            result = Aspose.Css.Model.Type.RepeatType.Repeat;
            return true;
        }

        if (lower == StringTable.GetString(1522939794))
        {
            result = Aspose.Css.Model.Type.RepeatType.RepeatX;
            return true;
        }

        if (lower == StringTable.GetString(1522939779))
        {
            result = Aspose.Css.Model.Type.RepeatType.RepeatY;
            return true;
        }

        if (lower == StringTable.GetString(1522939504))
        {
            result = Aspose.Css.Model.Type.RepeatType.NoRepeat;
            return true;
        }

        throw new System.ArgumentException(StringTable.GetString(1522928160));
    }
}

internal sealed class MinWidthConstraint : WidthMatchRule
{

    public MinWidthConstraint(string name, ValueCodeBase value) : base(name, value)
    {
    }

    /// <summary>
    /// Matches when the stored value does not exceed the device width, so equal widths match.
    /// </summary>
    public override bool Matches(MediaQueryContext context)
    {
        return GetFormatProvider().dayu() <= context.GetDeviceSize().Width;
    }
}

internal sealed class NodeSelector : IColorTableReader
{

    private string nameFilter;

    private bool hasNameFilter;

    private int indexFilter;

    private bool hasIndexFilter;

    public NodeSelector()
    {
    }

    public NodeSelector(string name)
    {
        SetNameFilter(name);
    }

    public NodeSelector(int index)
    {
        SetIndexFilter(index);
    }

    public string GetNameFilter()
    {
        return nameFilter;
    }

    public void SetNameFilter(string value)
    {
        nameFilter = value;
        hasNameFilter = true;
    }

    public int GetIndexFilter()
    {
        return indexFilter;
    }

    public void SetIndexFilter(int value)
    {
        indexFilter = value;
        hasIndexFilter = true;
    }

    /// <summary>
    /// Returns the first descriptor that matches either filter. The name is tested before the index
    /// on each entry. Returns null when nothing matches or no filter is set.
    /// </summary>
    public FontDescriptor2 ReadColorTable(bjy source)
    {
        int index = 0;
        foreach (FontDescriptor2 descriptor in source.aehw())
        {
            if (hasNameFilter && descriptor.GetPrimaryNameText() == nameFilter)
                return descriptor;
            if (hasIndexFilter && index == indexFilter)
                return descriptor;
            index++;
        }

        return null;
    }
}

internal sealed class FloatDescriptor : BlendModeBase
{

    private static NamedDictionary<ValueCodeBase> options;

    static FloatDescriptor()
    {
        options = new NamedDictionary<ValueCodeBase>();
        options.Set(StringTable.GetString(1522926715), CssValues.CssValueSet.auae);
        options.Set(StringTable.GetString(1522928303), CssValues.CssValueSet.auai);
        options.Set(StringTable.GetString(1522928272), CssValues.CssValueSet.auam);
    }

    public FloatDescriptor()
    {
    }

    public override string GetTypeName()
    {
        return StringTable.GetString(1522936277);
    }

    public override CssProperty2 GetValueKind()
    {
        return CssProperty2.Float;
    }

    public override bool IsReadOnly()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultKey()
    {
        return CssValues.CssValueSet.auae;
    }

    public override NamedDictionary<ValueCodeBase> GetOptions()
    {
        return options;
    }
}

internal struct BezierSegment3
{

    private System.Drawing.PointF start;

    private System.Drawing.PointF control1;

    private System.Drawing.PointF control2;

    private System.Drawing.PointF end;

    /// <summary>
    /// Builds a cubic from a quadratic start, control and end by degree elevation. Each cubic
    /// control lies two thirds of the way from its endpoint toward the quadratic control. For
    /// example, start 0, control 3, end 6 give controls 2 and 4.
    /// </summary>
    public BezierSegment3(System.Drawing.PointF start, System.Drawing.PointF control, System.Drawing.PointF end)
    {
        this.start = start;
        control1 = new System.Drawing.PointF(ToCubicControl(start.X, control.X), ToCubicControl(start.Y, control.Y));
        control2 = new System.Drawing.PointF(ToCubicControl(end.X, control.X), ToCubicControl(end.Y, control.Y));
        this.end = end;
    }

    private static float ToCubicControl(float point, float control)
    {
        return (point + 2f * control) / 3f;
    }

    public System.Drawing.PointF GetStart()
    {
        return start;
    }

    public void SetStart(System.Drawing.PointF value)
    {
        start = value;
    }

    public System.Drawing.PointF GetControl1()
    {
        return control1;
    }

    /// <summary>
    /// NaN coordinates are replaced with 0, so later midpoint arithmetic stays finite. Start and
    /// end are stored without this check.
    /// </summary>
    public void SetControl1(System.Drawing.PointF value)
    {
        float x = float.IsNaN(value.X) ? 0f : value.X;
        float y = float.IsNaN(value.Y) ? 0f : value.Y;
        control1 = new System.Drawing.PointF(x, y);
    }

    public System.Drawing.PointF GetControl2()
    {
        return control2;
    }

    public void SetControl2(System.Drawing.PointF value)
    {
        float x = float.IsNaN(value.X) ? 0f : value.X;
        float y = float.IsNaN(value.Y) ? 0f : value.Y;
        control2 = new System.Drawing.PointF(x, y);
    }

    public System.Drawing.PointF GetEnd()
    {
        return end;
    }

    public void SetEnd(System.Drawing.PointF value)
    {
        end = value;
    }

    public CurveSegment[] Flatten()
    {
        return FlattenSegment(this);
    }

    /// <summary>
    /// Depth 4 yields exactly four pieces, each covering a quarter of the parameter range.
    /// </summary>
    private static CurveSegment[] FlattenSegment(BezierSegment3 segment)
    {
        System.Collections.Generic.List<BezierSegment3> parts = new System.Collections.Generic.List<BezierSegment3>();
        Subdivide(segment, 4, parts);
        CurveSegment[] result = new CurveSegment[parts.Count];
        for (int i = 0; i < parts.Count; i++)
        {
            result[i] = ToCurveSegment(parts[i]);
        }

        return result;
    }

    private static CurveSegment ToCurveSegment(BezierSegment3 segment)
    {
        CurveSegment result = default(CurveSegment);
        // Each piece is reduced to start, end and a single control at the midpoint of its two
        // cubic controls.
        result.SetControl1(segment.GetStart());
        result.SetControl2(Midpoint(segment.GetControl1(), segment.GetControl2()));
        result.SetEndPoint(segment.GetEnd());
        return result;
    }

    /// <summary>
    /// A depth above 2 splits the segment and recurses at half depth. At depth 2 or less, the
    /// segment is split once and both halves are collected. Depth 4 therefore splits twice and
    /// yields 4 parts, in order from start to end.
    /// </summary>
    private static void Subdivide(BezierSegment3 segment, int depth, System.Collections.Generic.List<BezierSegment3> parts)
    {
        BezierSegment3[] halves = SplitInHalf(segment);
        if (depth > 2)
        {
            int nextDepth = depth / 2;
            foreach (BezierSegment3 half in halves)
            {
                Subdivide(half, nextDepth, parts);
            }

            return;
        }

        foreach (BezierSegment3 half in halves)
        {
            parts.Add(half);
        }
    }

    /// <summary>
    /// Splits at t = 0.5 with repeated midpoints (de Casteljau). Both halves share the center
    /// point, so the curve stays continuous.
    /// </summary>
    private static BezierSegment3[] SplitInHalf(BezierSegment3 segment)
    {
        BezierSegment3[] halves = new BezierSegment3[2];
        System.Drawing.PointF startMid = Midpoint(segment.GetStart(), segment.GetControl1());
        System.Drawing.PointF controlMid = Midpoint(segment.GetControl1(), segment.GetControl2());
        System.Drawing.PointF endMid = Midpoint(segment.GetControl2(), segment.GetEnd());
        System.Drawing.PointF left = Midpoint(startMid, controlMid);
        System.Drawing.PointF right = Midpoint(controlMid, endMid);
        System.Drawing.PointF center = Midpoint(left, right);
        halves[0] = default(BezierSegment3);
        halves[0].SetStart(segment.GetStart());
        halves[0].SetControl1(startMid);
        halves[0].SetControl2(left);
        halves[0].SetEnd(center);
        halves[1] = default(BezierSegment3);
        halves[1].SetStart(center);
        halves[1].SetControl1(right);
        halves[1].SetControl2(endMid);
        halves[1].SetEnd(segment.GetEnd());
        return halves;
    }

    private static System.Drawing.PointF Midpoint(System.Drawing.PointF a, System.Drawing.PointF b)
    {
        return new System.Drawing.PointF((a.X + b.X) / 2f, (a.Y + b.Y) / 2f);
    }
}

internal static class SizeTable
{
    public static readonly short[] Sizes = new short[]{(short)(5 * 56), (short)256, (short)(8 * 32), (short)256, (short)40};
}
internal sealed class DataPacket
{

    private int index;

    private string label;

    private byte[] data;

    public DataPacket()
    {
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public byte[] GetData()
    {
        return data;
    }

    public void SetData(byte[] value)
    {
        data = value;
    }
}

internal abstract class OdNodeReader
{

    protected abstract void ReadNode(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node);

    protected OdNodeReader()
    {
    }

    /// <summary>
    /// The node's own data is read first, then its children, then any extras. Subclasses override
    /// the steps, not this order.
    /// </summary>
    public virtual void Read(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node)
    {
        ReadNode(loader, target, node);
        ReadItems(loader, target, node);
        ReadExtras(loader, target, node);
    }

    protected virtual void ReadItems(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node)
    {
        loader.LoadChildren(node.ChildNodes, target.Items, target);
    }

    protected virtual void ReadExtras(OdDocumentLoader loader, SelneNo.FileFormats.OpenDocument.OdObject target, System.Xml.XmlNode node)
    {
    }
}

[Label]
internal sealed partial class CadEllipse : CadArc, IRichShape, CadArcEntity, IPathStrokeStyle, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{

    private CadPoint majorAxis;

    internal CadEllipse()
    {
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.ELLIPSE);
        GetFill().SaveTo(StringTable.GetString(1522675361), this);
        SetStart(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030));
        GetStart().SaveTo(StringTable.GetString(1522675361), this);
        majorAxis = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
        majorAxis.SaveTo(StringTable.GetString(1522675361), this);
        ckwi = (CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040);
        brhd = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, default(AttributeDataKind), 0d);
        // The start parameter defaults to 0 and the end parameter to 2π, which is a full ellipse.
        brhc = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, default(AttributeDataKind), 2 * System.Math.PI);
        flags = new CadShortEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad073);
        AddEntity(StringTable.GetString(1522675361), ckwi);
        AddEntity(StringTable.GetString(1522675361), brhd);
        AddEntity(StringTable.GetString(1522675361), brhc);
        SetColor((CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad062, this, StringTable.GetString(1522675361)));
        SetLineType((CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad006, this, StringTable.GetString(1522675361)));
    }

    /// <summary>
    /// Copies the coordinates of center and axis instead of keeping the passed objects. The ratio
    /// is stored in the group 40 property. Null center or axis throws.
    /// </summary>
    public CadEllipse(CadPoint center, CadPoint axis, double ratio) : this()
    {
        if (center == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522675347));
        if (axis == null)
            throw new System.ArgumentNullException(StringTable.GetString(1522675332));
        GetStart().GetXSource().SetValue(center.GetX());
        GetStart().GetYSource().SetValue(center.GetY());
        GetStart().GetZAttribute().SetValue(center.GetZ());
        GetFill2().GetXSource().SetValue(axis.GetX());
        GetFill2().GetYSource().SetValue(axis.GetY());
        GetFill2().GetZAttribute().SetValue(axis.GetZ());
        SetWidth2(ratio);
    }

    public CadShortEntry GetFlags()
    {
        return flags;
    }

    public void SetFlags(CadShortEntry value)
    {
        flags = value;
    }

    public double GetWidth2()
    {
        return ckwi.GetValue52();
    }

    public void SetWidth2(double value)
    {
        ckwi.SetValue(value);
    }

    public CadPoint GetFill2()
    {
        return majorAxis;
    }

    public void SetFill2(CadPoint value)
    {
        majorAxis = value;
    }

    /// <summary>
    /// Cross product of the major axis with (0, 0, ratio).
    /// </summary>
    public CadPoint GetLine()
    {
        return CadPoint.Cross(majorAxis, new CadPoint(0d, 0d, GetWidth2()));
    }

    public override EntityKind GetRule()
    {
        return EntityKind.Ellipse;
    }

    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        WriteEntity(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675361), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(stream, GetColor());
        writer.WriteValue(stream, GetLineType());
        // Group codes 10/20/30 hold the center and 11/21/31 hold the major axis. They are written
        // directly from the points. The extrusion (210/220/230), ratio (40) and parameters (41/42)
        // follow.
        writer.cmfj(stream, 10.ToString(System.Globalization.CultureInfo.InvariantCulture), GetStart().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 20.ToString(System.Globalization.CultureInfo.InvariantCulture), GetStart().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 30.ToString(System.Globalization.CultureInfo.InvariantCulture), GetStart().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 11.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFill2().GetX(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 21.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFill2().GetY(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 31.ToString(System.Globalization.CultureInfo.InvariantCulture), GetFill2().GetZ(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522675361));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522675361));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522675361));
        writer.cmfj(stream, 40.ToString(System.Globalization.CultureInfo.InvariantCulture), GetWidth2(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, GetStartAngle(), StringTable.GetString(1522675361));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad042, GetEndAngle(), StringTable.GetString(1522675361));
        writer.WriteExtendedData(stream, GetHeader());
    }
}

[Label]
internal sealed class Solid3DEntity : CadSectionBase
{

    public Solid3DEntity()
    {
        ckwo = new CadDoubleProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070);
        ckwn = (CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad350);
        AddEntity(StringTable.GetString(1522676550), ckwo);
        AddEntity(StringTable.GetString(1522676536), ckwn);
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.SOLID3D);
    }

    public double GetRevision()
    {
        return ckwo.GetValue52();
    }

    public void SetRevision(double value)
    {
        ckwo.SetValue(value);
    }

    public string GetAcisData()
    {
        return ckwn.GetValue52();
    }

    public void SetAcisData(string value)
    {
        ckwn.SetValue(value);
    }

    public override EntityKind GetRule()
    {
        return EntityKind.Solid3D;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity01(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        WriteEntity(writer, stream, StringTable.GetString(1522678413), false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676550), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.cmfj(stream, 70.ToString(System.Globalization.CultureInfo.InvariantCulture), StringTable.GetString(1522676522), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        ExportEntities(writer, stream);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522676536), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        // An empty or null ACIS string is written as a fixed substitute string, so the group 350
        // value is never left blank.
        writer.cmfj(stream, 350.ToString(System.Globalization.CultureInfo.InvariantCulture), string.IsNullOrEmpty(GetAcisData()) ? StringTable.GetString(1522676510) : GetAcisData(), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteExtendedData(stream, GetHeader());
    }
}

[Label]
internal sealed class DefaultFactory11 : IPageSource
{

    public DefaultFactory11()
    {
    }

    public CadEntity8 GetPage()
    {
        return new CadCellStyleMap();
    }
}

internal sealed class ViewportExtHandler : WmfObjectHandler
{

    public ViewportExtHandler()
    {
    }

    public override void ProcessObject(SelneNo.FileFormats.Wmf.Objects.WmfObject obj, bool flag, IBorderSettings settings)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetViewportExt record = obj as SelneNo.FileFormats.Wmf.Objects.WmfSetViewportExt;
        if (record == null)
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        settings.GetStyle().bpbf().cbvk(GraphicsConversions.ToDrawing(new SelneNo.Size(record.Point)));
    }
}

internal sealed class OptionalRefSerializer : ISerializer
{

    public OptionalRefSerializer()
    {
    }

    public void Serialize(object value, System.IO.BinaryWriter writer)
    {
        // A presence flag always comes first, so Deserialize can return null without reading a
        // color.
        writer.Write(value != null);
        if (value == null)
            return;
        ISerializer serializer = SerializerRegistry2.ResolveSerializer(typeof(ArgbColor));
        SolidBrushHolder holder = (SolidBrushHolder)value;
        serializer.Serialize(holder.GetBrush(), writer);
    }

    public object Deserialize(System.IO.BinaryReader reader)
    {
        // This must mirror Serialize: the flag, then the ArgbColor if present.
        if (!reader.ReadBoolean())
            return null;
        return new SolidBrushHolder((ArgbColor)SerializerRegistry2.ResolveSerializer(typeof(ArgbColor)).Deserialize(reader));
    }
}

internal sealed class BeginContainerRecordHandler : EmfPlusRecordSerializer
{

    public BeginContainerRecordHandler()
    {
    }

    /// <summary>
    /// Read object from <see cref="System.IO.BinaryReader"/> content.
    /// </summary>
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState context)
    {
        // The fields are read in the order destination rectangle, source rectangle, stack index.
        // InitializeWrite must keep the same order.
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusBeginContainer container = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusBeginContainer(record);
        container.DestRect = RectangleFIo.ReadRectangleF(reader);
        container.SrcRect = RectangleFIo.ReadRectangleF(reader);
        container.StackIndex = reader.ReadInt32();
        record = container;
        return true;
    }

    /// <summary>
    /// Write object to <see cref="System.IO.BinaryWriter"/>.
    /// </summary>
    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusBeginContainer container = record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusBeginContainer;
        RectangleFIo.WriteRectangleF(container.DestRect, writer);
        RectangleFIo.WriteRectangleF(container.SrcRect, writer);
        writer.Write(container.StackIndex);
    }
}

internal static class BlendFactorsIO
{

    public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors ReadBlendFactors(System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors factors = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors();
        // Positions and factors share one count. A negative count is rejected before any
        // allocation.
        int count = reader.ReadInt32();
        if (count < 0)
            throw new System.IO.InvalidDataException();
        System.IO.Stream stream = reader.BaseStream;
        // When the stream can seek, this checks that count floats for positions plus count floats
        // for factors (8 bytes per count) remain in the stream. The product is computed in long so
        // that a large count cannot overflow.
        if (stream.CanSeek && (long)count * 2L * sizeof(float) > stream.Length - stream.Position)
            throw new System.IO.EndOfStreamException();
        factors.BlendPositions = BinaryHelpers.ReadFloatArray(count, reader);
        factors.BlendFactors = BinaryHelpers.ReadFloatArray(count, reader);
        return factors;
    }

    /// <summary>
    /// Writes the two arrays in the same order that ReadBlendFactors reads them.
    /// </summary>
    public static void WriteBlendFactors(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBlendFactors value, System.IO.BinaryWriter writer)
    {
        writer.Write(value.BlendPositions.Length);
        BinaryHelpers.WriteFloatArray(value.BlendPositions, writer);
        BinaryHelpers.WriteFloatArray(value.BlendFactors, writer);
    }
}

[Configuration(FormatKind.Binary)]
internal sealed class GridLayout : TreeNode3
{

    [Serialized]
    private int rows;

    [Serialized]
    private int columns;

    [Serialized]
    private System.Collections.Generic.List<PackedIndexState> items = new System.Collections.Generic.List<PackedIndexState>();

    public GridLayout()
    {
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        // The field is assigned only when the value actually changes.
        if (GetRows() != value)
        {
            rows = value;
        }
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        if (GetColumns() != value)
        {
            columns = value;
        }
    }

    public System.Collections.Generic.List<PackedIndexState> GetItems()
    {
        return items;
    }

    public IndexedRaster Render() => Render(1);

    public IndexedRaster Render(int scale) => Render(scale, 1);

    /// <summary>
    /// Renders every item at its own grid position onto a new raster. Each output pixel covers
    /// scale by scale source cells. The palette gets one entry per possible coverage count from 0
    /// to scale squared. Throws when the grid has no rows or no columns.
    /// </summary>
    public IndexedRaster Render(int scale, int rounding)
    {
        GridLayout.RenderContext context = new GridLayout.RenderContext();
        context.owner = this;
        context.cellSize = scale;
        if (GetColumns() == 0 || GetRows() == 0)
        {
            throw new System.SystemException(StringTable.GetString(1522923976));
        }

        // Ceiling division, so a partial last cell still gets a pixel. For example, 10 columns at
        // scale 3 give a width of 4.
        int width = (GetColumns() + context.cellSize - 1) / context.cellSize;
        int height = (GetRows() + context.cellSize - 1) / context.cellSize;
        // This is the padding that rounds a row up to a multiple of rounding. The mask arithmetic
        // only works when rounding is a power of two. For example, width 10 with rounding 4 gives
        // (13 & ~3) - 10 = 2 padding pixels, and rounding 1 gives 0.
        int stride = (width + rounding - 1 & ~(rounding - 1)) - width;
        context.canvas = new IndexedRaster();
        context.canvas.Initialize(height, width, stride);
        // One entry per coverage count, from 0 to cellSize * cellSize. For example, scale 2 needs
        // 5 entries.
        context.canvas.SetPaletteSize(1 + context.cellSize * context.cellSize);
        // Items are pasted through ParallelFor, so their drawing order onto the shared canvas is
        // not fixed.
        EnumerableExtensions.ParallelFor(0, GetItems().Count, new Callback2<int>(context.DrawItem));
        return context.canvas;
    }

    public IndexedRaster Render(Bounds2 bounds) => Render(bounds, 1);

    public IndexedRaster Render(Bounds2 bounds, int scale) => Render(bounds, scale, 1);

    public IndexedRaster Render(Bounds2 bounds, int scale, int rounding) => Render(bounds, scale, rounding, 0);

    /// <summary>
    /// Renders only the window described by bounds. The window offsets are multiplied by scale, but
    /// the width and height from bounds are used as they are. Padding shifts every item down by
    /// that many rows.
    /// </summary>
    public IndexedRaster Render(Bounds2 bounds, int scale, int rounding, int padding)
    {
        if (GetColumns() == 0 || GetRows() == 0)
        {
            throw new System.SystemException(StringTable.GetString(1522923976));
        }

        IndexedRaster result;
        int index;
        int width;
        PackedIndexState item;
        CloneableRecord child;
        int offsetX = bounds.bfiy() * scale;
        int offsetY = bounds.bfjg() * scale;
        width = bounds.bfjn();
        int height = bounds.bfjm();
        int stride = (width + rounding - 1 & ~(rounding - 1)) - width;
        result = new IndexedRaster();
        result.Initialize(height, width, stride);
        result.SetPaletteSize(1 + scale * scale);
        for (index = 0; index < GetItems().Count; index++)
        {
            item = GetItem(index);
            child = GetChild(item.GetThirdValue());
            if (child.GetPayload() != null)
            {
                result.PasteScaled(child.GetPayload(), item.GetSecondValue() - offsetX, padding + item.GetFirstValue() - offsetY, scale);
            }
        }

        return result;
    }

    /// <summary>
    /// Same as the bounded overload, but also records the index of each item whose paste reports
    /// true. A null list falls back to the overload that records nothing.
    /// </summary>
    public IndexedRaster Render(Bounds2 bounds, int scale, int rounding, int padding, System.Collections.Generic.List<int> indexes)
    {
        if (indexes == null)
        {
            return Render(bounds, scale, rounding, padding);
        }

        if (GetColumns() == 0 || GetRows() == 0)
        {
            throw new System.SystemException(StringTable.GetString(1522923976));
        }

        int index;
        IndexedRaster result;
        int width;
        PackedIndexState item;
        CloneableRecord child;
        int offsetX = bounds.bfiy() * scale;
        int offsetY = bounds.bfjg() * scale;
        width = bounds.bfjn();
        int height = bounds.bfjm();
        int stride = (width + rounding - 1 & ~(rounding - 1)) - width;
        result = new IndexedRaster();
        result.Initialize(height, width, stride);
        result.SetPaletteSize(1 + scale * scale);
        for (index = 0; index < GetItems().Count; index++)
        {
            item = GetItem(index);
            child = GetChild(item.GetThirdValue());
            // The short-circuit skips PasteScaled for items with no payload, so those indexes are
            // never added.
            if (child.GetPayload() != null && result.PasteScaled(child.GetPayload(), item.GetSecondValue() - offsetX, padding + item.GetFirstValue() - offsetY, scale))
            {
                indexes.Add(index);
            }
        }

        return result;
    }

    public PackedIndexState GetItem(int index)
    {
        return items[index];
    }

    public override void Load(System.IO.BinaryReader reader, TreeNode3 parent)
    {
        // State is cleared before decoding so that values from an earlier load cannot survive into
        // this one.
        Reset();
        BitStreamDecoder decoder = new BitStreamDecoder();
        decoder.Initialize(reader, parent);
        decoder.Decode(this);
    }

    public override void Reset()
    {
        SetRows(0);
        SetColumns(0);
        items.Clear();
        base.Reset();
    }

    /// <summary>
    /// Appends an item and returns its position. The item's third value is a child index and must
    /// be below GetEndIndex(), otherwise ArgumentException is thrown.
    /// </summary>
    internal int AddItem(PackedIndexState item)
    {
        if (item.GetThirdValue() >= GetEndIndex())
        {
            throw new System.ArgumentException(StringTable.GetString(1522923946));
        }

        int index = items.Count;
        items.Add(item);
        return index;
    }

    private sealed class RenderContext
    {
        public GridLayout owner;
        public IndexedRaster canvas;
        public int cellSize;
        public RenderContext()
        {
        }

        internal void DrawItem(int index)
        {
            PackedIndexState item = owner.GetItem(index);
            CloneableRecord child = owner.GetChild(item.GetThirdValue());
            if (child.GetPayload() != null)
            {
                canvas.PasteScaled(child.GetPayload(), item.GetSecondValue(), item.GetFirstValue(), cellSize);
            }
        }
    }
}

internal sealed class CdrParagraphHandler : CdrTreeRenderer
{

    public CdrParagraphHandler()
    {
    }

    internal override void BeginObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject obj)
    {
        SelneNo.FileFormats.Cdr.Objects.CdrParagraph paragraph = obj as SelneNo.FileFormats.Cdr.Objects.CdrParagraph;
        if (paragraph == null)
            return;
        // Styled text chunks take priority. The segment group is used only when the paragraph has
        // no chunks.
        SelneNo.FileFormats.Cdr.Objects.CdrText[] chunks = rasterizer.GetDocument().Texts.GetText(paragraph.TextIndex);
        if (chunks.Length != 0)
        {
            RenderTextChunks(chunks, rasterizer, paragraph);
            return;
        }

        ShapeSegmentGroup group = rasterizer.GetDocument().Texts.dkok(paragraph.TextIndex);
        // Nothing is drawn for a missing or empty segment group.
        if (group == null || group.Segments.Count == 0)
            return;
        float x = rasterizer.GetTranslateX();
        float y = rasterizer.GetTranslateY();
        int order = group.Order;
        float size = rasterizer.GetDocument().dqtk.DefaultFont.Size;
        string name = rasterizer.GetDocument().dqtk.DefaultFont.Name;
        SelneNo.RectangleF bounds = paragraph.BoundsInPixels;
        SelneNo.SizeF boundsSize = bounds.Size;
        int version = rasterizer.GetDocument().Version;
        TextLineList lines = new TextLineList(name, size, SelneNo.Color.Black.ToArgb(), boundsSize, version);
        lines.BuildFromDocument(group);
        lines.LayoutAligned(rasterizer, false, new SelneNo.PointF(x, y), order);
    }

    internal override void EndObject(CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrObject obj)
    {
    }

    internal override void UpdateBounds(SelneNo.FileFormats.Cdr.Objects.CdrGraphicObject obj, CdrRasterizer rasterizer)
    {
        SelneNo.FileFormats.Cdr.Objects.CdrParagraph paragraph = obj as SelneNo.FileFormats.Cdr.Objects.CdrParagraph;
        if (paragraph == null)
            return;
        float width;
        float height;
        ShapeSegmentGroup group = rasterizer.GetDocument().Texts.dkok(paragraph.TextIndex);
        if (group == null)
            return;
        width = (float)group.Origin.X;
        height = (float)group.Origin.Y;
        // Documents with a version below 1600 store the origin in document units, which are
        // converted to pixels here. Later versions already use pixels.
        if (rasterizer.GetDocument().Version < 1600)
        {
            width = CdrConversion.ToPixels(width);
            height = CdrConversion.ToPixels(height);
        }

        // A zero origin in both axes falls back to the paragraph's own width and height, converted
        // to pixels.
        obj.BoundsInPixels = width != 0f || height != 0f ? new SelneNo.RectangleF(0f, 0f, width, height) : new SelneNo.RectangleF(0f, 0f, CdrConversion.ToPixels(paragraph.Width), CdrConversion.ToPixels(paragraph.Height));
    }

    private void RenderTextChunks(SelneNo.FileFormats.Cdr.Objects.CdrText[] chunks, CdrRasterizer rasterizer, SelneNo.FileFormats.Cdr.Objects.CdrParagraph paragraph)
    {
        CdrStyleCollection styles;
        int i;
        SelneNo.FileFormats.Cdr.Objects.CdrText chunk;
        TextLineList lines;
        float x = rasterizer.GetTranslateX();
        float y = rasterizer.GetTranslateY();
        float size = rasterizer.GetDocument().dqtk.DefaultFont.Size;
        string name = rasterizer.GetDocument().dqtk.DefaultFont.Name;
        SelneNo.SizeF boundsSize = paragraph.BoundsInPixels.Size;
        int version = rasterizer.GetDocument().Version;
        lines = new TextLineList(name, size, SelneNo.Color.Black.ToArgb(), boundsSize, version);
        for (i = 0; i < chunks.Length; i++)
        {
            chunk = chunks[i];
            styles = new CdrStyleCollection();
            styles.Id = chunk.StyleId;
            styles.Styles = chunk.Styles;
            BlockList blocks = new BlockList();
            // Each chunk becomes a single block at offset 0 with that chunk's styles, appended in
            // chunk order.
            blocks.Add(new ResourceKey(chunk.Text, 0));
            styles.Parent = blocks;
            lines.AppendRuns(styles.Parent, styles.Styles, styles.GetColorIndices(), styles.GetEntries());
        }

        lines.LayoutAligned(rasterizer, true, new SelneNo.PointF(x, y), 0);
    }
}
