[TagAttribute]
internal sealed partial class RenderSettings2 : EntityWithChildren
{
    /// <summary>
    /// Registers the object type through SetStyleRef, then gives every field its own property
    /// object tagged with a CadGroupCode, so no getter returns null on a new instance. Several
    /// fields share a code: the five boolean fields all use Cad290 and the five int fields Cad090,
    /// so the group code alone does not tell those fields apart.
    /// </summary>
    public RenderSettings2()
    {
        SetStyleRef(ObjectType.RAPIDRTRENDERSETTINGS);
        bjok = new IntProperty(CadGroupCode.Cad090);
        bjol = new StringProperty(CadGroupCode.Cad001);
        bjom = new BoolProperty(CadGroupCode.Cad290);
        bjon = new BoolProperty(CadGroupCode.Cad290);
        bjoo = new BoolProperty(CadGroupCode.Cad290);
        bjop = new BoolProperty(CadGroupCode.Cad290);
        bjoq = new StringProperty(CadGroupCode.Cad001);
        bjor = new StringProperty(CadGroupCode.Cad001);
        bjos = new IntProperty(CadGroupCode.Cad090);
        bjot = new BoolProperty(CadGroupCode.Cad290);
        bjou = new IntProperty(CadGroupCode.Cad090);
        bjov = new ShortProperty(CadGroupCode.Cad070);
        bjow = new IntProperty(CadGroupCode.Cad090);
        bjox = new IntProperty(CadGroupCode.Cad090);
        bjoy = new ShortProperty(CadGroupCode.Cad070);
        bjoz = new ShortProperty(CadGroupCode.Cad070);
        bjpa = new ShortProperty(CadGroupCode.Cad040);
        bjpb = new ShortProperty(CadGroupCode.Cad040);
    }

    /// <summary>
    /// Each getter returns the stored property object itself, not a copy, so changing its value
    /// through the result changes this entity.
    /// </summary>
    public IntProperty GetOutlinePen()
    {
        return bjok;
    }

    /// <summary>
    /// Each setter replaces the whole property object; a null argument is stored as is and the
    /// matching getter then returns null.
    /// </summary>
    public void SetOutlinePen(IntProperty value)
    {
        bjok = value;
    }

    /// <summary>
    /// The contour, background and foreground brushes are all StringProperty values tagged Cad001.
    /// </summary>
    public StringProperty GetContourBrush()
    {
        return bjol;
    }

    public void SetContourBrush(StringProperty value)
    {
        bjol = value;
    }

    public BoolProperty GetTextFormat()
    {
        return bjom;
    }

    public void SetTextFormat(BoolProperty value)
    {
        bjom = value;
    }

    public BoolProperty GetLabelFormat()
    {
        return bjon;
    }

    public void SetLabelFormat(BoolProperty value)
    {
        bjon = value;
    }

    public BoolProperty GetDimensionFormat()
    {
        return bjoo;
    }

    public void SetDimensionFormat(BoolProperty value)
    {
        bjoo = value;
    }

    public BoolProperty GetLeaderFormat()
    {
        return bjop;
    }

    public void SetLeaderFormat(BoolProperty value)
    {
        bjop = value;
    }

    public StringProperty GetBackgroundBrush()
    {
        return bjoq;
    }

    public void SetBackgroundBrush(StringProperty value)
    {
        bjoq = value;
    }

    public StringProperty GetForegroundBrush()
    {
        return bjor;
    }

    public void SetForegroundBrush(StringProperty value)
    {
        bjor = value;
    }

    public IntProperty GetHighlightPen()
    {
        return bjos;
    }

    public void SetHighlightPen(IntProperty value)
    {
        bjos = value;
    }

    public BoolProperty GetNoteFormat()
    {
        return bjot;
    }

    public void SetNoteFormat(BoolProperty value)
    {
        bjot = value;
    }

    public IntProperty GetGridPen()
    {
        return bjou;
    }

    public void SetGridPen(IntProperty value)
    {
        bjou = value;
    }

    /// <summary>
    /// Pen accessors don't share one type: this one and the label, text, hatch and symbol pens take
    /// ShortProperty, the others IntProperty, so a value must be wrapped in the matching class.
    /// </summary>
    public ShortProperty GetDimensionPen()
    {
        return bjov;
    }

    public void SetDimensionPen(ShortProperty value)
    {
        bjov = value;
    }

    public IntProperty GetAxisPen()
    {
        return bjow;
    }

    public void SetAxisPen(IntProperty value)
    {
        bjow = value;
    }

    public IntProperty GetTickPen()
    {
        return bjox;
    }

    public void SetTickPen(IntProperty value)
    {
        bjox = value;
    }

    public ShortProperty GetLabelPen()
    {
        return bjoy;
    }

    public void SetLabelPen(ShortProperty value)
    {
        bjoy = value;
    }

    public ShortProperty GetTextPen()
    {
        return bjoz;
    }

    public void SetTextPen(ShortProperty value)
    {
        bjoz = value;
    }

    /// <summary>
    /// The hatch and symbol pens are the only fields tagged Cad040; the other short pens use
    /// Cad070.
    /// </summary>
    public ShortProperty GetHatchPen()
    {
        return bjpa;
    }

    public void SetHatchPen(ShortProperty value)
    {
        bjpa = value;
    }

    public ShortProperty GetSymbolPen()
    {
        return bjpb;
    }

    public void SetSymbolPen(ShortProperty value)
    {
        bjpb = value;
    }

    /// <summary>
    /// Hands this entity to the visitor's VisitRecord49, so a visitor receives the concrete
    /// RenderSettings2 type without a cast.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord49(this);
    }
}
