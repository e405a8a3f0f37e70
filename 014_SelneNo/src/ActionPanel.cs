/*
 * Record object that holds an action list and nine typed property columns. The constructor creates
 * each column through ColumnFactory against its own CAD group code, registers it to this instance
 * and stores it in one of the aaap to aaax fields. The Get/Set pairs only read or replace those
 * references. Accept sends the object to a visitor through VisitRecord36.
 */
using System.Collections.Generic;

[Tag]
internal sealed partial class ActionPanel : ActionContainer
{
    private List<CodeListBuilder> actionList;
    public ActionPanel()
    {
        // The style reference is set before any column is registered, so it is already in place
        // when ColumnFactory receives this instance.
        SetStyleRef(ObjectType.BLOCKSTRETCHACTION);
        // The list starts empty, so GetActionList returns null only after SetActionList(null).
        this.actionList = new List<CodeListBuilder>();
        // Each result is cast to the property type that goes with its group code. If the factory
        // returns another type, the cast throws InvalidCastException and construction stops. All
        // nine calls pass the same decoded string.
        aaap = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, StringDecoder.DecodeString(312961836));
        aaaq = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad301, this, StringDecoder.DecodeString(312961836));
        aaar = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, StringDecoder.DecodeString(312961836));
        aaas = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad302, this, StringDecoder.DecodeString(312961836));
        aaat = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312961836));
        aaau = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312961836));
        aaav = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, StringDecoder.DecodeString(312961836));
        aaaw = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, StringDecoder.DecodeString(312961836));
        aaax = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312961836));
    }

    public List<CodeListBuilder> GetActionList()
    {
        return this.actionList;
    }

    /// <summary>
    /// Stores the caller's list reference as it is, so later changes the caller makes to that list
    /// show up here.
    /// </summary>
    public void SetActionList(List<CodeListBuilder> value)
    {
        this.actionList = value;
    }

    public IntProperty GetStartHandle()
    {
        return this.aaap;
    }

    /// <summary>
    /// This and every other column setter only replaces the field. The new property is not passed
    /// through ColumnFactory, so it is not registered the way the constructor's columns are.
    /// </summary>
    public void SetStartHandle(IntProperty value)
    {
        this.aaap = value;
    }

    public StringProperty GetStartSide()
    {
        return this.aaaq;
    }

    public void SetStartSide(StringProperty value)
    {
        this.aaaq = value;
    }

    public IntProperty GetEndHandle()
    {
        return this.aaar;
    }

    public void SetEndHandle(IntProperty value)
    {
        this.aaar = value;
    }

    public StringProperty GetEndSide()
    {
        return this.aaas;
    }

    public void SetEndSide(StringProperty value)
    {
        this.aaas = value;
    }

    public ShortProperty GetLeftHandle()
    {
        return this.aaat;
    }

    public void SetLeftHandle(ShortProperty value)
    {
        this.aaat = value;
    }

    public ShortProperty GetRightHandle()
    {
        return this.aaau;
    }

    public void SetRightHandle(ShortProperty value)
    {
        this.aaau = value;
    }

    public DoubleProperty GetTopHandle()
    {
        return this.aaav;
    }

    public void SetTopHandle(DoubleProperty value)
    {
        this.aaav = value;
    }

    public DoubleProperty GetBottomHandle()
    {
        return this.aaaw;
    }

    public void SetBottomHandle(DoubleProperty value)
    {
        this.aaaw = value;
    }

    public ShortProperty GetCenterHandle()
    {
        return this.aaax;
    }

    public void SetCenterHandle(ShortProperty value)
    {
        this.aaax = value;
    }

    /// <summary>
    /// Double dispatch: visitors handle this type only through their VisitRecord36 overload.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord36(this);
    }
}
