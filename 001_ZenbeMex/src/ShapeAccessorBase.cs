/*
 * Declares the drawing-shape operations as abstract members that each concrete accessor must
 * implement, and holds the shape those implementations act on. The operations cover size, flips,
 * rotation, text, position, image settings, fill, stroke and ordering. Only two members have
 * bodies. SetSize splits a Size into the abstract SetWidth and SetHeight calls. SetAltText writes
 * or removes property 898 directly on the shape. Any non-abstract subclass must supply every
 * abstract member listed here.
 */
using System.Drawing;

/// <summary>
/// Defines a Microsoft Office drawing.
/// </summary>
internal abstract class ShapeAccessorBase
{
    /// <summary>
    /// A reference to the native shape object.
    /// </summary>
    [ZenbeMex.XAttr.Link]
    protected ZenbeMex.Drawing.ShapeBase shape;

    /// <summary>
    /// SetSize calls this first, so an override runs while the old height is still in place.
    /// </summary>
    internal abstract void SetWidth(int width);

    internal abstract void SetHeight(int height);

    /// <summary>
    /// Separate from SetWidth: it takes a double and a scaled flag, and SetSize does not call it.
    /// </summary>
    internal abstract void SetWidthScaled(double width, bool scaled);

    internal abstract void SetHeightScaled(double height, bool scaled);

    public abstract bool IsLocked();

    public abstract bool IsVisible();

    public abstract ZenbeMex.Drawing.ShapeType Kind();

    public abstract ZenbeMex.Drawing.OleFormat OleData();

    public abstract ZenbeMex.Drawing.FlipOrientation Flip();

    public abstract void SetFlip(ZenbeMex.Drawing.FlipOrientation flip);

    public abstract double Rotation();

    public abstract void SetRotation(double rotation);

    public abstract ZenbeMex.Drawing.AdjustmentCollection Adjustments();

    public abstract ZenbeMex.Drawing.TextPath TextPathInfo();

    public abstract bool HasAltText();

    public abstract string Title();

    public abstract void SetTitle(string title);

    public abstract string Name();

    public abstract void SetName(string name);

    public abstract bool IsAnchored();

    public abstract void SetAnchored(bool anchored);

    public abstract string Description();

    public abstract void SetDescription(string description);

    /// <summary>
    /// IsInline and SetInline are internal, while flags such as IsLocked are public, so only code
    /// in this assembly can switch inline placement.
    /// </summary>
    internal abstract bool IsInline();

    internal abstract void SetInline(bool inline);

    public abstract bool IsFixed();

    /// <summary>
    /// Index, Order, ZIndex and Rank are four separate integers, each defined by the implementing
    /// class; only ZIndex and Rank have setters here.
    /// </summary>
    internal abstract int Index();

    internal abstract int Order();

    internal abstract int ZIndex();

    internal abstract void SetZIndex(int zIndex);

    internal abstract int Rank();

    internal abstract void SetRank(int rank);

    internal abstract bool IsBehind();

    internal abstract void SetBehind(bool behind);

    internal abstract HorizontalRuleFormat LayoutInfo();

    public abstract double Left();

    public abstract void SetLeft(double left);

    public abstract double Top();

    public abstract void SetTop(double top);

    public abstract bool IsFlipH();

    public abstract void SetFlipH(bool flip);

    public abstract bool IsFlipV();

    public abstract void SetFlipV(bool flip);

    public abstract double Brightness();

    public abstract void SetOpacity(double value);

    public abstract double Contrast();

    public abstract void SetBrightness(double value);

    public abstract double Saturation();

    public abstract void SetContrast(double value);

    public abstract double Gamma();

    public abstract void SetSaturation(double value);

    public abstract double Blur();

    public abstract void SetGamma(double value);

    public abstract double Sharpness();

    public abstract void SetBlur(double value);

    public abstract double Glow();

    public abstract void SetSharpness(double value);

    public abstract double GlowRadius();

    public abstract void SetGlow(double value);

    public abstract bool HasEffects();

    public abstract void SetHasEffects(bool hasEffects);

    public abstract ZenbeMex.Drawing.LayoutFlow TextFlow();

    public abstract void SetTextFlow(ZenbeMex.Drawing.LayoutFlow flow);

    public abstract ZenbeMex.Drawing.TextBoxWrapMode WrapMode();

    public abstract void SetWrapMode(ZenbeMex.Drawing.TextBoxWrapMode mode);

    internal abstract ZenbeMex.Drawing.TextBoxAnchor TextAnchor();

    internal abstract void SetTextAnchor(ZenbeMex.Drawing.TextBoxAnchor anchor);

    internal abstract bool IsAutoSize();

    internal abstract void SetAutoSize(bool autoSize);

    internal abstract ZenbeMex.Drawing.ShadowType Shadow();

    internal abstract void SetShadow(ZenbeMex.Drawing.ShadowType shadow);

    internal abstract void Reset();

    internal abstract System.Drawing.Color FillColor();

    internal abstract void SetFillColor(System.Drawing.Color color);

    internal abstract double StrokeWeight();

    internal abstract void SetStrokeWeight(double weight);

    /// <summary>
    /// Custom constructor.
    /// </summary>
    protected ShapeAccessorBase()
    { }

    /// <summary>
    /// Width is applied before height, and both come as whole numbers from System.Drawing.Size.
    /// </summary>
    internal void SetSize(Size size)
    {
        SetWidth(size.Width);
        SetHeight(size.Height);
    }

    /// <summary>
    /// Virtual, so an accessor may replace this handling. Text that passes StringHelper.IsValid is
    /// stored with fekm under 898. Anything else goes to fekp with the same 898, so both branches
    /// touch one property.
    /// </summary>
    internal virtual void SetAltText(string altText)
    {
        if (StringHelper.IsValid(altText))
        {
            this.shape.fekm(898, altText);
        }
        else
        {
            this.shape.fekp(898);
        }
    }
}
