/*
 * A style entity that, once constructed, holds eight typed properties and a list of SignalBank
 * items. Each property is exposed through a getter and setter. It accepts a RecordVisitor by
 * calling the visitor back with itself. Seven of the properties come from ColumnFactory,
 * registered against this entity.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class TableStyleSet : EntityWithChildren
{
    private ShortProperty lineStyle;
    private StringProperty textStyle;
    private ShortProperty fillStyle;
    private ShortProperty outlineStyle;
    private DoubleProperty dimensionStyle;
    private DoubleProperty dimensionTolerance;
    private ShortProperty labelStyle;
    private ShortProperty leaderStyle;
    /// <summary>
    /// Starts empty. GetItems hands out this same list, so changes made by callers show here, and
    /// SetItems stores whatever is passed, null included.
    /// </summary>
    private List<SignalBank> items;

    public TableStyleSet()
    {
        SetStyleRef(ObjectType.TABLESTYLE);
        // Only this property is built directly rather than passed to ColumnFactory; labelStyle
        // registers group code Cad280 separately.
        lineStyle = new ShortProperty(CadGroupCode.Cad280);
        // Each column is created against this entity with the same decoded string and cast to its
        // field type; a factory result of another type throws InvalidCastException during
        // construction.
        textStyle = (StringProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312964710));
        fillStyle = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312964710));
        outlineStyle = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312964710));
        dimensionStyle = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312964710));
        dimensionTolerance = (DoubleProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964710));
        labelStyle = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312964710));
        leaderStyle = (ShortProperty) ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312964710));
        items = new List<SignalBank>();
    }

    public List<SignalBank> GetItems()
    {
        return items;
    }

    public void SetItems(List<SignalBank> value)
    {
        items = value;
    }

    public ShortProperty GetLineStyle()
    {
        return lineStyle;
    }

    /// <summary>
    /// The setters only swap the field; no ColumnFactory call is made for the new object.
    /// </summary>
    public void SetLineStyle(ShortProperty value)
    {
        lineStyle = value;
    }

    public StringProperty GetTextStyle()
    {
        return textStyle;
    }

    public void SetTextStyle(StringProperty value)
    {
        textStyle = value;
    }

    public ShortProperty GetFillStyle()
    {
        return fillStyle;
    }

    public void SetFillStyle(ShortProperty value)
    {
        fillStyle = value;
    }

    public ShortProperty GetOutlineStyle()
    {
        return outlineStyle;
    }

    public void SetOutlineStyle(ShortProperty value)
    {
        outlineStyle = value;
    }

    public DoubleProperty GetDimensionStyle()
    {
        return dimensionStyle;
    }

    public void SetDimensionStyle(DoubleProperty value)
    {
        dimensionStyle = value;
    }

    public DoubleProperty GetDimensionTolerance()
    {
        return dimensionTolerance;
    }

    public void SetDimensionTolerance(DoubleProperty value)
    {
        dimensionTolerance = value;
    }

    public ShortProperty GetLabelStyle()
    {
        return labelStyle;
    }

    public void SetLabelStyle(ShortProperty value)
    {
        labelStyle = value;
    }

    public ShortProperty GetLeaderStyle()
    {
        return leaderStyle;
    }

    public void SetLeaderStyle(ShortProperty value)
    {
        leaderStyle = value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        // Double dispatch: the visitor receives this object typed as TableStyleSet.
        visitor.__nc76f421e0e47accd2d49b084(this);
    }
}
