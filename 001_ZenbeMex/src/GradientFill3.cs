using System;
using System.Collections.Generic;
using System.Drawing;

using ZenbeMex.Drawing;

/// <summary>
/// Specifies a gradient that can be used to fill a gradient-shaped region.
/// </summary>
internal sealed class GradientFill3 : IGradientFill
{
    /// <summary>
    /// A default constructor.
    /// </summary>
    internal GradientFill3()
    {
    }

    /// <summary>
    /// Initializes a new instance of the gradient fill for the specified style and variant.
    /// </summary>
    /// <param name="style">The gradient style.</param>
    /// <param name="variant">The gradient variant.</param>
    /// <param name="cl">The theme resolver used for the colors of the gradient.</param>
    internal GradientFill3(GradientStyle style, GradientVariant variant, IThemeResolver cl)
    {
        this.transform = new GradientTransform(GetStyleTransform(style, variant));
        this.styleValue = ColorMode4.Linear;
        this.themeResolver = cl;
    }

    /// <summary>
    /// The transform of the FromCorner style, variant 1.
    /// </summary>
    private static readonly GradientTransform CornerTransform1 = new GradientTransform(0, 0, 1, 1);

    /// <summary>
    /// The transform of the FromCorner style, variant 2.
    /// </summary>
    private static readonly GradientTransform CornerTransform2 = new GradientTransform(1, 0, 0, 1);

    /// <summary>
    /// The transform of the FromCorner style, variant 3.
    /// </summary>
    private static readonly GradientTransform CornerTransform3 = new GradientTransform(0, 1, 1, 0);

    /// <summary>
    /// The transform of the FromCorner style, variant 4.
    /// </summary>
    private static readonly GradientTransform CornerTransform4 = new GradientTransform(1, 1, 0, 0);

    /// <summary>
    /// The transform of the FromCenter style.
    /// </summary>
    private static readonly GradientTransform CenterTransform = new GradientTransform(0.5, 0.5, 0.5, 0.5);

    #region Equality


    /// <summary>
    ///  Checks two gradient brushes are equal.
    /// </summary>
    /// <param name="o">An object to check for.</param>
    /// <returns>Logical value specifying the checked objects are equal.</returns>
    public override bool Equals(object o)
    {
        if (o == this) return true;
        if (!ArgumentGuard.AreEquivalent(this, o)) return false;

        GradientFill3 d = (GradientFill3)o;
        return d.GetStyleValue() == this.GetStyleValue() &&
            object.Equals(d.GetTransform(), this.GetTransform());
    }


    /// <summary>
    /// Gets the hash code of this element.
    /// </summary>
    /// <returns>The hash code of this element.</returns>
    public override int GetHashCode()
    {
        return 0 ^ this.GetStyleValue().GetHashCode() ^ this.GetTransform().GetHashCode();
    }


    #endregion

    #region Internal and private methods

    /// <summary>
    /// Returns the shape type corresponding to the style value of this gradient.
    /// </summary>
    /// <returns>The shape type corresponding to the style value.</returns>
    internal ChoiceSetFourteen GetShapeType()
    {
        switch (this.GetStyleValue())
        {
            case ColorMode4.Default:
            case ColorMode4.Radial:
                return ChoiceSetFourteen.Round;

            case ColorMode4.Linear:
                return ChoiceSetFourteen.Rectangle;
        }
        return ChoiceSetFourteen.Default;
    }

    /// <summary>
    /// Returns a sample gradient colors collection corresponding to a specified GradientVariant.
    /// </summary>
    /// <param name="variant">A GradientVariant corresponding to a sample gradient colors collection</param>
    /// <returns>A sample gradient colors collection.</returns>
    internal static System.Collections.Generic.IList<GradientStop> BuildVariantStops(ColorConverter4 firstColor, ColorConverter4 secondColor, GradientVariant variant)
    {
        System.Collections.Generic.IList<GradientStop> intervals = new System.Collections.Generic.List<GradientStop>();
        switch (variant)
        {
            case GradientVariant.Variant1:
                intervals.Add(new GradientStop(0, firstColor));
                intervals.Add(new GradientStop(1, secondColor));
                break;
            case GradientVariant.Variant2:
                intervals.Add(new GradientStop(1, firstColor));
                intervals.Add(new GradientStop(0, secondColor));
                break;
            case GradientVariant.Variant3:
                intervals.Add(new GradientStop(0, firstColor));
                intervals.Add(new GradientStop(0.5, secondColor));
                intervals.Add(new GradientStop(1, firstColor));
                break;
            case GradientVariant.Variant4:
                intervals.Add(new GradientStop(0.5, firstColor));
                intervals.Add(new GradientStop(0, secondColor));
                intervals.Add(new GradientStop(1, secondColor));
                break;
            default:
                throw new ArgumentOutOfRangeException("variant", variant, "None GradientVariant corresponds to a solid fill.");

        }
        return intervals;
    }

    internal static System.Collections.Generic.IList<GradientStop> BuildTwoStops(ColorConverter4 firstColor, ColorConverter4 secondColor)
    {
        System.Collections.Generic.List<GradientStop> intervals =
            new System.Collections.Generic.List<GradientStop>();
        intervals.Add(new GradientStop(0, firstColor));
        intervals.Add(new GradientStop(1, secondColor));
        return intervals;
    }

    /// <summary>
    /// Returns a gradient transform using the specified GradientVariant
    /// </summary>
    /// <returns>The gradient transform for the variant.</returns>
    internal static GradientTransform GetVariantTransform(GradientVariant variant)
    {
        switch (variant)
        {
            case GradientVariant.Variant1:
                return new GradientTransform(-1, -1, 0, 0);
            case GradientVariant.Variant2:
                return new GradientTransform(0, -1, -1, 0);
            case GradientVariant.Variant3:
                return new GradientTransform(-1, 0, 0, -1);
            case GradientVariant.Variant4:
                return new GradientTransform(0, 0, -1, -1);
            default:
                throw new ArgumentOutOfRangeException("variant", variant, "None GradientVariant corresponds to a solid fill.");
        }
    }

    /// <summary>
    /// Returns a transform matrix from first rectangle to second.
    /// </summary>
    /// <param name="from">A source rectangle.</param>
    /// <param name="to">A destination Rectangle.</param>
    /// <returns>A transform matrix from from to to rectangles.</returns>
    private static TransformMatrix GetMappingTransform(RectangleF from, RectangleF to)
    {
        TransformMatrix transform = new TransformMatrix();
        transform.elfp(-from.X, -from.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        float sx = from.Width > 0 ? to.Width / from.Width : 1;
        float sy = from.Height > 0 ? to.Height / from.Height : 1;
        transform.elfq(sx, sy, System.Drawing.Drawing2D.MatrixOrder.Append);
        transform.elfp(to.X, to.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        return transform;
    }

    /// <summary>
    /// Returns a center point of a specified rectangle after the gradient transform is applied.
    /// </summary>
    /// <param name="bounds">The boundary rectangle.</param>
    /// <returns>The center point.</returns>
    private PointF GetCenter(RectangleF bounds)
    {
        RectangleF rect = GetTransform().dqlz(bounds);
        return new PointF(
            (float)(rect.Left + rect.Width / 2.0f),
            (float)(rect.Top + rect.Height / 2.0f));
    }

    /// <summary>
    /// Returns a path gradient with a shape depending upon the style value.
    /// </summary>
    /// <param name="gb">The render context.</param>
    /// <param name="bounds">A path boundary.</param>
    /// <returns>A path gradient.</returns>
    private DrawingShape CreateGradientShape(RenderContext6 gb, RectangleF bounds)
    {
        DrawingShape gradient;
        switch (this.GetStyleValue())
        {
            case ColorMode4.Default:
                gradient = CreateDefaultShape(gb);
                break;
            case ColorMode4.Radial:
                gradient = CreateCircleShape(gb);
                break;
            case ColorMode4.Linear:
                gradient = CreateRectangleShape(gb);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        this.ApplyBoundsTransform(gb, gradient, bounds);
        return gradient;
    }

    /// <summary>
    /// Returns a rectangle path gradient.
    /// </summary>
    /// <param name="gb">The render context holding the rectangle bounds.</param>
    /// <returns>A rectangle path gradient.</returns>
    private static DrawingShape CreateRectangleShape(RenderContext6 gb)
    {
        DrawingShape gradient = new DrawingShape();
        gradient.dbye().aeha().Add(PathFigure.copg(gb.cxze()));
        return gradient;
    }

    /// <summary>
    /// Returns the path gradient of the underlying shape, or a circle path gradient if there is none.
    /// </summary>
    /// <param name="gb">The render context.</param>
    /// <returns>The path gradient.</returns>
    private static DrawingShape CreateDefaultShape(RenderContext6 gb)
    {
        DrawingShape gradient;
        if (gb.cxzj() == null)
            gradient = CreateCircleShape(gb);
        else
            gradient = gb.cxzj().dbyf();
        return gradient;
    }

    /// <summary>
    /// Returns a circle path gradient.
    /// </summary>
    /// <param name="gb">The render context holding the bounds.</param>
    /// <returns>A circle path gradient.</returns>
    private static DrawingShape CreateCircleShape(RenderContext6 gb)
    {
        System.Drawing.RectangleF bounds = gb.cxze();
        System.Drawing.PointF midPoint = new PointF(
            (float)(bounds.Left + bounds.Width / 2.0f),
            (float)(bounds.Top + bounds.Height / 2.0f));
        float radius = (float)Math.Sqrt((bounds.Left - midPoint.X) * (bounds.Left - midPoint.X) +
            (bounds.Top - midPoint.Y) * (bounds.Top - midPoint.Y));

        System.Drawing.RectangleF ellipse =
            new System.Drawing.RectangleF(midPoint.X - radius,
                midPoint.Y - radius, radius * 2, radius * 2);

        PathFigure path = new PathFigure();
        path.copg(new ArcGeometry(ellipse));
        DrawingShape gradient = new DrawingShape();
        gradient.dbye().aeha().Add(path);
        return gradient;
    }

    /// <summary>
    /// Applies a transform that is used to specify the location of the gradient for an underlying shape.
    /// </summary>
    /// <param name="gb">The render context.</param>
    /// <param name="gradient">The path gradient to transform.</param>
    /// <param name="bounds">A boundary rectangle for the path gradient</param>
    private void ApplyBoundsTransform(RenderContext6 gb, DrawingShape gradient, RectangleF bounds)
    {
        if (this.GetStyleValue() != ColorMode4.Default)
        {
            TransformMatrix transform = GetMappingTransform(gb.cxze(), bounds);
            gradient.dbyc(transform);
        }
    }

    /// <summary>
    /// Specifies template defining how a gradient brush blends the colors from one color to another.
    /// </summary>
    /// <returns>GradientType enum value specifying a premaped template.</returns>
    private GradientVariant GetCornerVariant()
    {
        if (this.transform.dqlz(CornerTransform1))
            return GradientVariant.Variant1;
        if (this.transform.dqlz(CornerTransform2))
            return GradientVariant.Variant2;
        if (this.transform.dqlz(CornerTransform3))
            return GradientVariant.Variant3;
        if (this.transform.dqlz(CornerTransform4))
            return GradientVariant.Variant4;

        return GradientVariant.None;
    }

    /// <summary>
    /// Specifies template defining how a gradient brush blends the colors from one color to another.
    /// </summary>
    /// <param name="cl">The gradient stops of the brush.</param>
    /// <returns>GradientType enum value specifying a premaped template.</returns>
    private GradientVariant GetCenterVariant(System.Collections.Generic.IList<GradientStop> cl)
    {
        if (cl == null || cl.Count < 3)
            return GradientVariant.Variant1;

        if (cl.Count == 3)
        {
            GradientStop left = cl[0];

            GradientStop right = cl[2];
            if (ArgumentGuard.AreBothNotNull(left, right))
            {
                ColorValue2 leftXeColor = left.dpbt().fbvb(this.themeResolver, null);
                ColorValue2 rightXeColor = right.dpbt().fbvb(this.themeResolver, null);
                if (leftXeColor.Equals(rightXeColor))
                    return GradientVariant.Variant3;
                left = cl[1];
                if (left != null && left.dpbt().fbvb(this.themeResolver, null).Equals(rightXeColor))
                    return GradientVariant.Variant3;
            }

            return GradientVariant.Variant1;
        }

        ColorValue2 first = cl[0].dpbt().fbvb(this.themeResolver, null);

        for (int i = 1; i < cl.Count - 1; i++)
        {
            ColorValue2 xeColor = cl[i].dpbt().fbvb(this.themeResolver, null);
            if (!first.Equals(xeColor))
                return GradientVariant.Variant1;

            first = xeColor;
        }
        return GradientVariant.Variant3;
    }

    /// <summary>
    /// Specifies the transform for a gradient style and variant.
    /// </summary>
    /// <param name="style">The GradientStyle to get a transform for.</param>
    /// <param name="variant">The GradientVariant to get a transform for.</param>
    /// <returns>The transform for the specified GradientStyle.</returns>
    private static GradientTransform GetStyleTransform(GradientStyle style, GradientVariant variant)
    {
        switch (style)
        {
            case GradientStyle.FromCorner:
                switch (variant)
                {
                    case GradientVariant.Variant1:
                        return CornerTransform1;
                    case GradientVariant.Variant2:
                        return CornerTransform2;
                    case GradientVariant.Variant3:
                        return CornerTransform3;
                    case GradientVariant.Variant4:
                        return CornerTransform4;
                    default:
                        throw new ArgumentOutOfRangeException("variant", variant, "None GradientVariant corresponds to a solid fill.");
                }
            case GradientStyle.FromCenter:
                return CenterTransform;
            default:
                throw new ArgumentOutOfRangeException("style", style, "None GradientVariant corresponds to a solid fill.");
        }
    }

    #endregion --> Internal and private methods


    IGradientFill IGradientFill.Configure()
    {
        GradientFill3 clone = new GradientFill3();

        clone.SetStyleValue(this.GetStyleValue());
        clone.SetTransform(this.GetTransform().dqlz());
        return clone;
    }

    void IGradientFill.Configure(IDocumentContext2 wl, bool cb)
    {
        ElementWriter3 sw = wl.GetLoader();
        bool xi = wl.GetResolver() == CompatMode.Xe;
        string se = cb ? "a:lin" : "a:path";

        sw.efsg(se);
        sw.cmvb(cb ? "a:lin" : "path", DrawingEnumMaps.FormatUus(this.GetStyleValue()));
        ReportWriter3.WriteDetails(this.GetTransform(), cb ? "tile" : "shift", "flip", false, sw, xi);
        sw.efsh(se);
    }

    void IGradientFill.Configure(RenderContext6 gb)
    {
        if (gb.cxzj() == null)
            return;
        BoundsCalculator renderer = new BoundsCalculator();
        RectangleF bounds = renderer.dtwu(gb.cxzj());
        gb.cxzb(bounds);
    }

    GradientVariant IGradientFill.Configure(System.Collections.Generic.IList<GradientStop> cl)
    {
        if (this.transform != null && !this.transform.dqlz(CenterTransform))
            return GetCornerVariant();
        else if (this.transform != null)
            return GetCenterVariant(cl);
        else
            return GradientVariant.None;
    }

    bool IGradientFill.IsRotateWithShape()
    {
        return true;
    }

    GradientStyle IGradientFill.Style()
    {
        if (this.transform != null)
        {
            if (this.transform.dqlz(CenterTransform))
                return GradientStyle.FromCenter;
            else if (this.transform.dqlz(CornerTransform1) || this.transform.dqlz(CornerTransform2) || this.transform.dqlz(CornerTransform3) || this.transform.dqlz(CornerTransform4))
                return GradientStyle.FromCorner;
        }
        return GradientStyle.None;
    }

    #region Properties

    /// <summary>
    /// Gets the normalized, undistorted area of this instance.
    /// </summary>
    [ZenbeMex.XAttr.DisplayName]
    internal GradientTransform GetTransform()
    {
        if (this.transform == null) this.transform = new GradientTransform();
        return this.transform;
    }

    /// <summary>
    /// Sets the normalized, undistorted area of this instance.
    /// </summary>
    internal void SetTransform(GradientTransform value)
    {
        transform = value;
    }

    /// <summary>
    /// Specifies the type of template gradient that this object uses.
    /// </summary>
    internal ColorMode4 GetStyleValue()
    {
        return this.styleValue;
    }
    internal void SetStyleValue(ColorMode4 value)
    {
        this.styleValue = value;
    }

    #endregion --> Properties

    #region Members

    /// <summary>
    /// Area of this shape being colorized.
    /// </summary>
    [ZenbeMex.XAttr.xxb]
    private GradientTransform transform;

    /// <summary>
    /// A gradient type of this instance.
    /// </summary>
    private ColorMode4 styleValue;

    /// <summary>
    /// Resolves the colors of the gradient brush.
    /// </summary>
    private readonly IThemeResolver themeResolver;
    #endregion --> Members
}
