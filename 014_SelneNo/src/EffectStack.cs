/// <summary>
/// Describes the render environment object.
/// </summary>
[Tag]
internal sealed partial class EffectStack : EntityWithChildren
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EffectStack"/> class.
    /// </summary>
    public EffectStack()
    {
        // Sets the object type before the properties are built. Each property is created with the
        // group code that tags its value, and several share a code: 290 for three booleans, 280
        // for three shorts and 40 for four doubles. So only the field a property sits in tells
        // them apart.
        this.SetStyleRef(ObjectType.RENDERENVIRONMENT);
        this.m_renderEnviromentInfo = new IntProperty(CadGroupCode.Cad090);
        this.m_ascent = new BoolProperty(CadGroupCode.Cad290);
        this.m_descent = new BoolProperty(CadGroupCode.Cad290);
        this.m_scale = new ShortProperty(CadGroupCode.Cad280);
        this.m_dpi = new ShortProperty(CadGroupCode.Cad280);
        this.m_leading = new ShortProperty(CadGroupCode.Cad280);
        this.m_spaceBefore = new DoubleProperty(CadGroupCode.Cad040);
        this.m_spaceAfter = new DoubleProperty(CadGroupCode.Cad040);
        this.m_firstIndent = new DoubleProperty(CadGroupCode.Cad040);
        this.m_nonFirstIndent = new DoubleProperty(CadGroupCode.Cad040);
        this.m_gridSize = new BoolProperty(CadGroupCode.Cad290);
        this.m_unknown22 = new StringProperty(CadGroupCode.Cad001);
    }

    /// <summary>
    /// Returns the integer property created with group code 90. The setter replaces the whole
    /// instance, so a caller still holding the old one no longer changes this object, and null is
    /// stored as is.
    /// </summary>
    public IntProperty GetPrimaryEffect()
    {
        return this.m_renderEnviromentInfo;
    }

    public void SetPrimaryEffect(IntProperty value)
    {
        this.m_renderEnviromentInfo = value;
    }

    /// <summary>
    /// The shadow, glow and outline accessors each wrap their own boolean property, all tagged with
    /// group code 290.
    /// </summary>
    public BoolProperty GetShadowEffect()
    {
        return this.m_ascent;
    }

    public void SetShadowEffect(BoolProperty value)
    {
        this.m_ascent = value;
    }

    public BoolProperty GetGlowEffect()
    {
        return this.m_descent;
    }

    public void SetGlowEffect(BoolProperty value)
    {
        this.m_descent = value;
    }

    /// <summary>
    /// The stroke, hue and tint accessors expose three separate short properties, each tagged with
    /// group code 280.
    /// </summary>
    public ShortProperty GetStrokeEffect()
    {
        return this.m_scale;
    }

    public void SetStrokeEffect(ShortProperty value)
    {
        this.m_scale = value;
    }

    public ShortProperty GetHueEffect()
    {
        return this.m_dpi;
    }

    public void SetHueEffect(ShortProperty value)
    {
        this.m_dpi = value;
    }

    public ShortProperty GetTintEffect()
    {
        return this.m_leading;
    }

    public void SetTintEffect(ShortProperty value)
    {
        this.m_leading = value;
    }

    /// <summary>
    /// Layer one through four expose four separate double properties, each tagged with group code
    /// 40.
    /// </summary>
    public DoubleProperty GetLayerOne()
    {
        return this.m_spaceBefore;
    }

    public void SetLayerOne(DoubleProperty value)
    {
        this.m_spaceBefore = value;
    }

    public DoubleProperty GetLayerTwo()
    {
        return this.m_spaceAfter;
    }

    public void SetLayerTwo(DoubleProperty value)
    {
        this.m_spaceAfter = value;
    }

    public DoubleProperty GetLayerThree()
    {
        return this.m_firstIndent;
    }

    public void SetLayerThree(DoubleProperty value)
    {
        this.m_firstIndent = value;
    }

    public DoubleProperty GetLayerFour()
    {
        return this.m_nonFirstIndent;
    }

    public void SetLayerFour(DoubleProperty value)
    {
        this.m_nonFirstIndent = value;
    }

    public BoolProperty GetOutlineEffect()
    {
        return this.m_gridSize;
    }

    public void SetOutlineEffect(BoolProperty value)
    {
        this.m_gridSize = value;
    }

    /// <summary>
    /// Returns the string property tagged with group code 1.
    /// </summary>
    public StringProperty GetMaskEffect()
    {
        return this.m_unknown22;
    }

    public void SetMaskEffect(StringProperty value)
    {
        this.m_unknown22 = value;
    }

    /// <inheritdoc/>
    internal override void Accept(RecordVisitor visitor)
    {
        // Double dispatch: the visitor receives this object through its record-specific overload,
        // so that is where a visitor handles this type.
        visitor.VisitRecord47(this);
    }
}
