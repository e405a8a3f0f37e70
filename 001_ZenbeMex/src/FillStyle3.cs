/*
 * Serves as the base for fill styles whose concrete type is picked by fill kind through Create,
 * with copying and color and shading resolution left to subclasses. Color access runs through
 * primary and secondary ColorConverter4 sources that the base reports as absent, so on the base
 * alone colors come back Empty and opacities come back as 1. Colors resolve against GetContext,
 * which prefers an explicitly set resolver and otherwise asks the owning IShapeFill. Equality and
 * hashing look only at the fill type.
 */
using System;
using ZenbeMex.XAttr;

/// <summary>
/// An abstract ancestor of fill styles, which differ by their fill kind.
/// </summary>
internal abstract class FillStyle3 : IEntryWriter2, IBrushStyle, IFlagged
{
    /// <summary>
    /// Owning fill: GetPattern returns it, Visible(false) writes to it, and GetContext falls back
    /// to it.
    /// </summary>
    [Link]
    private IShapeFill mOwner;
    /// <summary>
    /// Resolver set through SetContext; when non-null it takes precedence over the owner's.
    /// </summary>
    private IThemeResolver mContext;

    internal abstract FillStyle3 Copy();
    internal abstract ColorValue2 ResolveColor(RenderContext6 context);
    [DisplayName]
    internal abstract FillKind GetFillType();
    internal abstract ZenbeMex.Shading ResolveShading(RenderContext6 context);

    protected FillStyle3()
    {
    }

    /// <summary>
    /// Returns a new instance for each of the seven listed kinds; any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal static FillStyle3 Create(FillKind kind)
    {
        switch (kind)
        {
            case FillKind.Picture:
                return new PictureShape();
            case FillKind.Gradient:
                return new GradientFill();
            case FillKind.Solid:
                return new NoBorderStyle();
            case FillKind.None:
                return new DefaultFillFormat2();
            case FillKind.Pattern:
                return new PatternShading();
            case FillKind.Shading:
                return new ShadingNode();
            case FillKind.Default:
                return new DefaultFillFormat();
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076792552), kind, null);
        }
    }

    internal virtual FillSource2 ResolveFormat(RenderContext6 context)
    {
        return FillSource2.Empty();
    }

    /// <summary>
    /// Beyond reference identity, once ArgumentGuard.AreEquivalent accepts obj only the fill types
    /// are compared, so two fills of the same kind with different colors are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == this)
            return true;
        if (!ArgumentGuard.AreEquivalent(this, obj))
            return false;
        return ((FillStyle3)obj).GetFillType() == GetFillType();
    }

    public override int GetHashCode()
    {
        // Hashing the fill type alone keeps fills that Equals treats as equal hashing alike.
        return GetFillType().GetHashCode();
    }

    public virtual void WriteEntry(ColorConverter4 converter)
    {
    }

    internal virtual ColorValue2 ResolveForeColor(RenderContext6 context)
    {
        // A null context yields Empty without calling the abstract ResolveColor.
        if (context == null)
            return ColorValue2.Empty;
        return ResolveColor(context);
    }

    /// <summary>
    /// Each source that is a TextSpan2 is resolved against resolver and stored back through its
    /// setter; other sources, and null ones, stay as they are.
    /// </summary>
    internal virtual void ApplyContext(IThemeResolver resolver)
    {
        TextSpan2 span = (object)GetPrimarySource() as TextSpan2;
        if (span != null)
            SetPrimary((ColorConverter4)span.Resolve(resolver));

        span = (object)GetSecondarySource() as TextSpan2;
        if (span != null)
            SetSecondary((ColorConverter4)span.Resolve(resolver));
    }

    public void SetPictureData(byte[] data)
    {
        // Other fill types ignore the data; the cast relies on Create producing PictureShape for
        // the Picture kind.
        if (GetFillType() == FillKind.Picture)
            ((PictureShape)this).GetImageContent().SetData(data);
    }

    public ColorValue2 ForeColor()
    {
        if (GetPrimarySource() == null)
            return ColorValue2.Empty;
        // Passes null as the second argument, while ForeColorValue uses the one-argument ToColor
        // overload; both resolve against GetContext.
        return GetPrimarySource().ToColor(GetContext(), null);
    }

    public void ForeColor(ColorValue2 color)
    {
        // The color is wrapped by LinkNode.FromColor and handed to SetPrimary, which the base
        // ignores.
        SetPrimary((ColorConverter4)LinkNode.FromColor(color));
    }

    public ColorValue2 ForeColorValue()
    {
        if (GetPrimarySource() == null)
            return ColorValue2.Empty;
        return GetPrimarySource().ToColor(GetContext());
    }

    public ColorValue2 BackColor()
    {
        if (GetSecondarySource() == null)
            return ColorValue2.Empty;
        return GetSecondarySource().ToColor(GetContext(), null);
    }

    public void BackColor(ColorValue2 color)
    {
        SetSecondary((ColorConverter4)LinkNode.FromColor(color));
    }

    public virtual GradientStopInfo[] ColorStops()
    {
        return null;
    }

    /// <summary>
    /// Alpha of the primary source's brush; 1, fully opaque, when there is no source or no brush.
    /// </summary>
    public virtual double ForeOpacity()
    {
        if (GetPrimarySource() != null)
        {
            InvertibleAlphaBrush brush = GetPrimarySource().GetAlphaBrush();
            if (brush != null)
                return brush.GetAlpha();
        }
        return 1d;
    }

    public virtual void ForeOpacity(double opacity)
    {
        if (GetPrimarySource() != null)
            GetPrimarySource().SetOpacity(opacity);
    }

    /// <summary>
    /// Same rule as ForeOpacity, but read from the secondary source.
    /// </summary>
    public virtual double GetOffset()
    {
        if (GetSecondarySource() != null)
        {
            InvertibleAlphaBrush brush = GetSecondarySource().GetAlphaBrush();
            if (brush != null)
                return brush.GetAlpha();
        }
        return 1d;
    }

    public virtual void BackOpacity(double opacity)
    {
        if (GetSecondarySource() != null)
            GetSecondarySource().SetOpacity(opacity);
    }

    public virtual bool IsEnabled()
    {
        return true;
    }

    /// <summary>
    /// True is a no-op; false replaces the owner's image with a new DefaultFillFormat2, the kind
    /// Create makes for None, so an owner must be set first.
    /// </summary>
    public virtual void Visible(bool visible)
    {
        if (visible)
            return;
        GetPattern().SetImage(new DefaultFillFormat2());
    }

    public virtual bool IsTiled()
    {
        return false;
    }

    public virtual void RotateWithShape(bool rotate)
    {
        // Always throws in the base class.
        throw new InvalidOperationException(StringTable2.Lookup(-2076792555));
    }

    public virtual byte[] ImageData
    {
        get { return null; }
    }

    public virtual double GetScale()
    {
        return 0d;
    }

    public virtual void Rotation(double angle)
    {
    }

    public virtual ZenbeMex.Drawing.GradientStyle GetStyle()
    {
        return ZenbeMex.Drawing.GradientStyle.None;
    }

    public virtual ZenbeMex.Drawing.GradientVariant GetVariant()
    {
        return ZenbeMex.Drawing.GradientVariant.None;
    }

    public IShapeFill GetPattern()
    {
        return mOwner;
    }

    public void Owner(IShapeFill owner)
    {
        mOwner = owner;
    }

    /// <summary>
    /// This method and the plain getters and setters down to ShadingCode return fixed values or
    /// discard their argument.
    /// </summary>
    public bool IsRotated()
    {
        return false;
    }

    public void IsMirrored(bool mirrored)
    {
    }

    public double GetSpacing()
    {
        return 0d;
    }

    public void Position1(double position)
    {
    }

    public double GetWeight()
    {
        return 0d;
    }

    public void Position2(double position)
    {
    }

    public int GetDepth()
    {
        return 0;
    }

    public void ShadingCode(int code)
    {
    }

    public virtual ChoiceSetFourteen GetForeground()
    {
        return default(ChoiceSetFourteen);
    }

    public virtual void FillType(ChoiceSetFourteen value)
    {
    }

    public virtual ZenbeMex.Shading GetFillShading(RenderContext6 context)
    {
        // A null context yields null without calling the abstract ResolveShading.
        if (context == null)
            return null;
        return ResolveShading(context);
    }

    /// <summary>
    /// With no source, the color getters return Empty, the opacity getters return 1 and the opacity
    /// setters do nothing.
    /// </summary>
    internal virtual ColorConverter4 GetPrimarySource()
    {
        return null;
    }

    internal virtual void SetPrimary(ColorConverter4 source)
    {
    }

    internal virtual ColorConverter4 GetSecondarySource()
    {
        return null;
    }

    internal virtual void SetSecondary(ColorConverter4 source)
    {
    }

    public bool IsFixedSize()
    {
        return false;
    }

    public IFlagged Clone()
    {
        return Copy();
    }

    internal IThemeResolver GetContext()
    {
        // Order of lookup: explicit context, then the owner's GetGlowFormat, else null when
        // neither exists.
        if (mContext != null)
            return mContext;
        if (mOwner == null)
            return null;
        return mOwner.GetGlowFormat();
    }

    internal void SetContext(IThemeResolver context)
    {
        mContext = context;
    }
}
