/*
 * Builds a record of the GEODATA object type whose values are held as typed columns keyed by group
 * codes. The constructor creates each scalar column through ColumnFactory, which both builds it
 * and registers it with this record. It also creates 3D and 2D point values that register
 * themselves through SaveTo, while five lists start empty. Get/set pairs expose every value, and
 * Accept hands the record to a RecordVisitor.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class ReportSection : EntityWithChildren
{
    private Vector3D primarySeries;
    private Vector3D secondarySeries;
    private BindablePoint range;
    private Vector3D tertiarySeries;
    private List<BindablePoint> ranges;
    private List<BindablePoint> secondaryRanges;

    public ReportSection()
    {
        SetStyleRef(ObjectType.GEODATA);

        // Each call builds a column, registers it on this record under the given group code and
        // the shared decoded name, and returns it as a base type. The cast must match the type the
        // factory builds for that code, or it throws InvalidCastException; here 90 pairs with int,
        // 70 with short and 330 with string. Registrations happen in statement order, so moving a
        // line changes that order.
        header = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312963299));
        legend = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963299));
        scale = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad330, this, StringDecoder.DecodeString(312963299));
        // A point takes its x, y and z group codes (10, 20, 30) in that order. Unlike the columns,
        // it is built directly and registered only when SaveTo is called with the shared name and
        // this record.
        primarySeries = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        primarySeries.SaveTo(StringDecoder.DecodeString(312963299), this);
        // Second point on codes 11, 21 and 31, registered the same way.
        secondarySeries = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        secondarySeries.SaveTo(StringDecoder.DecodeString(312963299), this);
        // A two-coordinate point on codes 12 and 22, again registered through SaveTo.
        range = new BindablePoint(CadGroupCode.Cad012, CadGroupCode.Cad022);
        range.SaveTo(StringDecoder.DecodeString(312963299), this);
        // Codes 40 and 41 are double columns.
        titleText = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312963299));
        subtitleText = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312963299));
        footer = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312963299));
        caption = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, StringDecoder.DecodeString(312963299));
        // Codes 210, 220 and 230 form a third point, registered like the first two.
        tertiarySeries = new Vector3D(CadGroupCode.Cad210, CadGroupCode.Cad220, CadGroupCode.Cad230);
        tertiarySeries.SaveTo(StringDecoder.DecodeString(312963299), this);
        note = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, this, StringDecoder.DecodeString(312963299));
        // Code 294 is the only boolean column.
        grid = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312963299));
        // Codes 141 to 143 are double columns. The string columns that follow use 301, 302 and 305
        // to 307, so 303 and 304 are not registered.
        xAxisLabel = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, StringDecoder.DecodeString(312963299));
        yAxisLabel = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, this, StringDecoder.DecodeString(312963299));
        zAxisLabel = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad143, this, StringDecoder.DecodeString(312963299));
        minValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad301, this, StringDecoder.DecodeString(312963299));
        maxValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad302, this, StringDecoder.DecodeString(312963299));
        stepValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad305, this, StringDecoder.DecodeString(312963299));
        offsetValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad306, this, StringDecoder.DecodeString(312963299));
        paddingValue = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad307, this, StringDecoder.DecodeString(312963299));
        badge = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, StringDecoder.DecodeString(312963299));
        // The two point lists are not passed to SaveTo or the factory, so they start empty and
        // unregistered.
        ranges = new List<BindablePoint>();
        secondaryRanges = new List<BindablePoint>();
        watermark = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad096, this, StringDecoder.DecodeString(312963299));
        // The three IntProperty lists likewise start empty and unregistered.
        elements = new List<IntProperty>();
        hiddenElements = new List<IntProperty>();
        pendingElements = new List<IntProperty>();
    }

    public IntProperty GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Setters only swap the field. No setter calls ColumnFactory or SaveTo, so a replacement
    /// object is not registered by this class.
    /// </summary>
    public void SetHeader(IntProperty value)
    {
        this.header = value;
    }

    public ShortProperty GetLegend()
    {
        return this.legend;
    }

    public void SetLegend(ShortProperty value)
    {
        this.legend = value;
    }

    public StringProperty GetScale()
    {
        return this.scale;
    }

    public void SetScale(StringProperty value)
    {
        this.scale = value;
    }

    public Vector3D GetPrimarySeries()
    {
        return this.primarySeries;
    }

    /// <summary>
    /// The same holds for points: a replacement Vector3D is not passed to SaveTo here.
    /// </summary>
    public void SetPrimarySeries(Vector3D value)
    {
        this.primarySeries = value;
    }

    public Vector3D GetSecondarySeries()
    {
        return this.secondarySeries;
    }

    public void SetSecondarySeries(Vector3D value)
    {
        this.secondarySeries = value;
    }

    public BindablePoint GetRange()
    {
        return this.range;
    }

    public void SetRange(BindablePoint value)
    {
        this.range = value;
    }

    public DoubleProperty GetTitleText()
    {
        return this.titleText;
    }

    public void SetTitleText(DoubleProperty value)
    {
        this.titleText = value;
    }

    public DoubleProperty GetSubtitleText()
    {
        return this.subtitleText;
    }

    public void SetSubtitleText(DoubleProperty value)
    {
        this.subtitleText = value;
    }

    public IntProperty GetFooter()
    {
        return this.footer;
    }

    public void SetFooter(IntProperty value)
    {
        this.footer = value;
    }

    public IntProperty GetCaption()
    {
        return this.caption;
    }

    public void SetCaption(IntProperty value)
    {
        this.caption = value;
    }

    public Vector3D GetTertiarySeries()
    {
        return this.tertiarySeries;
    }

    public void SetTertiarySeries(Vector3D value)
    {
        this.tertiarySeries = value;
    }

    public IntProperty GetNote()
    {
        return this.note;
    }

    public void SetNote(IntProperty value)
    {
        this.note = value;
    }

    public BoolProperty GetGrid()
    {
        return this.grid;
    }

    public void SetGrid(BoolProperty value)
    {
        this.grid = value;
    }

    public DoubleProperty GetXAxisLabel()
    {
        return this.xAxisLabel;
    }

    public void SetXAxisLabel(DoubleProperty value)
    {
        this.xAxisLabel = value;
    }

    public DoubleProperty GetYAxisLabel()
    {
        return this.yAxisLabel;
    }

    public void SetYAxisLabel(DoubleProperty value)
    {
        this.yAxisLabel = value;
    }

    public DoubleProperty GetZAxisLabel()
    {
        return this.zAxisLabel;
    }

    public void SetZAxisLabel(DoubleProperty value)
    {
        this.zAxisLabel = value;
    }

    public StringProperty GetMinValue()
    {
        return this.minValue;
    }

    public void SetMinValue(StringProperty value)
    {
        this.minValue = value;
    }

    public StringProperty GetMaxValue()
    {
        return this.maxValue;
    }

    public void SetMaxValue(StringProperty value)
    {
        this.maxValue = value;
    }

    public StringProperty GetStepValue()
    {
        return this.stepValue;
    }

    public void SetStepValue(StringProperty value)
    {
        this.stepValue = value;
    }

    public StringProperty GetOffsetValue()
    {
        return this.offsetValue;
    }

    public void SetOffsetValue(StringProperty value)
    {
        this.offsetValue = value;
    }

    public StringProperty GetPaddingValue()
    {
        return this.paddingValue;
    }

    public void SetPaddingValue(StringProperty value)
    {
        this.paddingValue = value;
    }

    public IntProperty GetBadge()
    {
        return this.badge;
    }

    public void SetBadge(IntProperty value)
    {
        this.badge = value;
    }

    /// <summary>
    /// Returns the live list, so callers can add ranges directly without calling SetRanges.
    /// </summary>
    public List<BindablePoint> GetRanges()
    {
        return this.ranges;
    }

    /// <summary>
    /// Replaces the list reference; later GetRanges calls return the new list, not the one made in
    /// the constructor.
    /// </summary>
    public void SetRanges(List<BindablePoint> value)
    {
        this.ranges = value;
    }

    public List<BindablePoint> GetSecondaryRanges()
    {
        return this.secondaryRanges;
    }

    public void SetSecondaryRanges(List<BindablePoint> value)
    {
        this.secondaryRanges = value;
    }

    public IntProperty GetWatermark()
    {
        return this.watermark;
    }

    public void SetWatermark(IntProperty value)
    {
        this.watermark = value;
    }

    /// <summary>
    /// As with the range lists, the getter hands out the live list and the setter swaps it
    /// wholesale.
    /// </summary>
    public List<IntProperty> GetElements()
    {
        return this.elements;
    }

    public void SetElements(List<IntProperty> value)
    {
        this.elements = value;
    }

    public List<IntProperty> GetHiddenElements()
    {
        return this.hiddenElements;
    }

    public void SetHiddenElements(List<IntProperty> value)
    {
        this.hiddenElements = value;
    }

    public List<IntProperty> GetPendingElements()
    {
        return this.pendingElements;
    }

    public void SetPendingElements(List<IntProperty> value)
    {
        this.pendingElements = value;
    }

    /// <summary>
    /// Routes this record to the visitor's VisitRecord60 method, so the visitor handles it without
    /// type tests here.
    /// </summary>
    internal override void Accept(RecordVisitor a)
    {
        a.VisitRecord60(this);
    }
}
