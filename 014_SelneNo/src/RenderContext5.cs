[Tag]
internal sealed partial class RenderContext5 : EntityWithChildren
{
    /// <summary>
    /// Sets the object type to RENDERGLOBAL and gives each of the nine properties a fresh object
    /// tied to its group code. Five integers use 090, three booleans use 290 and one string uses
    /// 001.
    /// </summary>
    public RenderContext5()
    {
        SetStyleRef(ObjectType.RENDERGLOBAL);
        bmvt = new IntProperty(CadGroupCode.Cad090);
        bmvu = new IntProperty(CadGroupCode.Cad090);
        bmvv = new IntProperty(CadGroupCode.Cad090);
        bmvw = new BoolProperty(CadGroupCode.Cad290);
        bmvx = new StringProperty(CadGroupCode.Cad001);
        bmvy = new IntProperty(CadGroupCode.Cad090);
        bmvz = new IntProperty(CadGroupCode.Cad090);
        bmwa = new BoolProperty(CadGroupCode.Cad290);
        bmwb = new BoolProperty(CadGroupCode.Cad290);
    }

    /// <summary>
    /// Accessor names do not change what is stored. Each getter returns the property object itself,
    /// not a copy, so changes made through it affect this record.
    /// </summary>
    public IntProperty GetFillColor()
    {
        return bmvt;
    }

    /// <summary>
    /// Setters replace the whole property object built in the constructor, not just its value, and
    /// accept null without a check.
    /// </summary>
    public void SetFillColor(IntProperty value)
    {
        bmvt = value;
    }

    public IntProperty GetStrokeColor()
    {
        return bmvu;
    }

    public void SetStrokeColor(IntProperty value)
    {
        bmvu = value;
    }

    public IntProperty GetShadowColor()
    {
        return bmvv;
    }

    public void SetShadowColor(IntProperty value)
    {
        bmvv = value;
    }

    public BoolProperty GetFillBrush()
    {
        return bmvw;
    }

    public void SetFillBrush(BoolProperty value)
    {
        bmvw = value;
    }

    public StringProperty GetFont()
    {
        return bmvx;
    }

    public void SetFont(StringProperty value)
    {
        bmvx = value;
    }

    public IntProperty GetTextColor()
    {
        return bmvy;
    }

    public void SetTextColor(IntProperty value)
    {
        bmvy = value;
    }

    public IntProperty GetOutlineColor()
    {
        return bmvz;
    }

    public void SetOutlineColor(IntProperty value)
    {
        bmvz = value;
    }

    public BoolProperty GetGradientFill()
    {
        return bmwa;
    }

    public void SetGradientFill(BoolProperty value)
    {
        bmwa = value;
    }

    public BoolProperty GetPatternFill()
    {
        return bmwb;
    }

    public void SetPatternFill(BoolProperty value)
    {
        bmwb = value;
    }

    /// <summary>
    /// Double dispatch: hands this record to the visitor's VisitRecord48.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord48(this);
    }
}
