/*
 * Reads and writes a shape's fill settings as numbered properties on the owning shape, which it
 * reaches through the link that IBrushStyle.Owner sets. Accessors route through GetProperty and
 * SetProperty, and fractional values are range-checked and converted with UnitConverter before
 * they are stored. Gradient style and variant are not stored as such. GetStyle derives the style
 * from the fill type and the angle, and GetVariant derives the variant from the depth value or
 * from the four focus positions. ToGradientCode and ApplyGradientStops produce those values in the
 * reverse direction. GetFillShading turns the current fill type into a Shading and delegates to
 * the document's background shape for one fill type.
 */
using System;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;
using System.Linq;

internal sealed class GradientFillFormat : IBrushStyle
{
    /// <summary>
    /// Every property read and write reaches the shape through this link; it stays null until
    /// IBrushStyle.Owner assigns it.
    /// </summary>
    [Link]
    private IShapeFill owner;
    public GradientFillFormat()
    {}

    /// <summary>
    /// Focus quadruples in the order of keys 397 to 400: four zeros for Variant1 of the corner
    /// style, the next three for Variant2 to Variant4, and centerFocus for every center variant.
    /// GetFocusValues returns these shared arrays without copying them, so callers must only read
    /// them.
    /// </summary>
    private static readonly double[] topLeftFocus = new double[4];
    private static readonly double[] topRightFocus = new double[] {1, 0, 1, 0};
    private static readonly double[] bottomLeftFocus = new double[] {0, 1, 0, 1};
    private static readonly double[] bottomRightFocus = new double[] {1, 1, 1, 1};
    private static readonly double[] centerFocus = new double[4] { 0.5d, 0.5d, 0.5d, 0.5d };

    /// <summary>
    /// Writes focus[i] to key 397 + i, the order in which GetCornerVariant reads the values back.
    /// Linear styles have no focus values and throw inside GetFocusValues.
    /// </summary>
    internal static void ApplyGradientStops(DrawingDefaults defaults, GradientStyle style, GradientVariant variant)
    {
        double[] focus = GetFocusValues(style, variant);
        defaults.SetIfChanged(397, (object)UnitConverter.dpsi(focus[0]));
        defaults.SetIfChanged(398, (object)UnitConverter.dpsi(focus[1]));
        defaults.SetIfChanged(399, (object)UnitConverter.dpsi(focus[2]));
        defaults.SetIfChanged(400, (object)UnitConverter.dpsi(focus[3]));
    }

    /// <summary>
    /// Produces the integer that GetDepth later reads. Linear styles yield -50, 0, 50 or 100,
    /// center yields 0 or 100, and corner always yields 100. Styles outside these six throw.
    /// </summary>
    internal static int ToGradientCode(GradientStyle style, GradientVariant variant)
    {
        switch (style)
        {
            case GradientStyle.Horizontal:
            case GradientStyle.Vertical:
            case GradientStyle.DiagonalUp:
            case GradientStyle.DiagonalDown:
                return GetLinearCode(style, variant);
            case GradientStyle.FromCorner:
                return GetCornerCode(variant);
            case GradientStyle.FromCenter:
                return GetCenterCode(variant);
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814972), (object)style, StringTable2.Lookup(-2076792555));
        }
    }

    /// <summary>
    /// Supplies the angles that GetStyleFromAngle tests for. Corner, center and None all fall to 0,
    /// the same angle as Horizontal.
    /// </summary>
    internal static double GetGradientAngle(GradientStyle style)
    {
        switch (style)
        {
            case GradientStyle.Horizontal: return 0;
            case GradientStyle.Vertical: return -90;
            case GradientStyle.DiagonalUp: return -135;
            case GradientStyle.DiagonalDown: return -45;
            default: return 0;
        }
    }

    private static GradientStyle GetStyleFromAngle(double angle)
    {
        // Only magnitudes above 360 are reduced. The C# remainder keeps the sign, so -450 becomes
        // -90; exactly 360 or -360 is left unchanged.
        if (Math.Abs(angle) > 360)
            angle %= 360;

        // The first check uses the one-argument test, and the rest compare against -90, -135 and
        // -45 in that order. An angle that matches none yields None.
        if (MathUtil.efpr(angle))
            return GradientStyle.Horizontal;
        if (MathUtil.efpg(angle, -90))
            return GradientStyle.Vertical;
        if (MathUtil.efpg(angle, -135))
            return GradientStyle.DiagonalUp;
        return MathUtil.efpg(angle, -45) ? GradientStyle.DiagonalDown : GradientStyle.None;
    }

    private GradientVariant GetCornerVariant()
    {
        // Reads keys 397 to 400 in the order ApplyGradientStops writes them, then checks the
        // quadruple against each corner array in turn; with no match the result is None.
        double[] focus = new[] {GetSpacing(), GetWeight(), GetPosition3(), GetPosition4()};
        if (ArrayUtil2.ctkr(focus, topLeftFocus))
            return GradientVariant.Variant1;
        if (ArrayUtil2.ctkr(focus, topRightFocus))
            return GradientVariant.Variant2;
        if (ArrayUtil2.ctkr(focus, bottomLeftFocus))
            return GradientVariant.Variant3;
        return ArrayUtil2.ctkr(focus, bottomRightFocus) ? GradientVariant.Variant4 : GradientVariant.None;
    }

    private GradientVariant GetCenterVariant()
    {
        // Decodes the depth that GetCenterCode produces: 100 gives Variant1 and 0 gives Variant2.
        // Any other depth gives None.
        switch (GetDepth())
        {
            case 0:
                return GradientVariant.Variant2;
            case 100:
                return GradientVariant.Variant1;
            default:
                return GradientVariant.None;
        }
    }

    private GradientVariant GetLinearVariant(GradientStyle style)
    {
        // Inverse of GetLinearCode. Depth -50 with Horizontal gives Variant4, which
        // GetLinearCode(Horizontal, Variant4) turns back into -50. For Vertical the same variant
        // is stored as 50, and DiagonalDown swaps the meaning of 0 and 100.
        switch (GetDepth())
        {
            case 50:
                return style == GradientStyle.Horizontal ? GradientVariant.Variant3 : GradientVariant.Variant4;
            case 100:
                return style == GradientStyle.DiagonalDown ? GradientVariant.Variant2 : GradientVariant.Variant1;
            case -50:
                return style == GradientStyle.Horizontal ? GradientVariant.Variant4 : GradientVariant.Variant3;
            case 0:
                return style == GradientStyle.DiagonalDown ? GradientVariant.Variant1 : GradientVariant.Variant2;
            default:
                return GradientVariant.None;
        }
    }

    private static int GetLinearCode(GradientStyle style, GradientVariant variant)
    {
        // Horizontal takes the opposite sign from the other linear styles for Variant3 and
        // Variant4, and DiagonalDown swaps 0 and 100 for Variant1 and Variant2. None and unknown
        // variants throw.
        switch (variant)
        {
            case GradientVariant.Variant4: return style == GradientStyle.Horizontal ? -50 : 50;
            case GradientVariant.Variant3: return style == GradientStyle.Horizontal ? 50 : -50;
            case GradientVariant.Variant2: return style == GradientStyle.DiagonalDown ? 100 : 0;
            case GradientVariant.Variant1: return style == GradientStyle.DiagonalDown ? 0 : 100;
            default: throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814927), (object)variant, StringTable2.Lookup(-2076792555));
        }
    }

    private static int GetCenterCode(GradientVariant variant)
    {
        switch (variant)
        {
            case GradientVariant.Variant1:
                return 100;
            case GradientVariant.Variant2:
                return 0;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814930), (object)variant, StringTable2.Lookup(-2076792555));
        }
    }

    private static int GetCornerCode(GradientVariant variant)
    {
        // Every corner variant shares the code 100; the variants are told apart only by the focus
        // values that ApplyGradientStops writes.
        switch (variant)
        {
            case GradientVariant.Variant1:
            case GradientVariant.Variant2:
            case GradientVariant.Variant3:
            case GradientVariant.Variant4:
                return 100;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814885), (object)variant, StringTable2.Lookup(-2076792555));
        }
    }

    private static double[] GetFocusValues(GradientStyle style, GradientVariant variant)
    {
        // Only corner and center gradients have focus values. The center style uses one array
        // whatever the variant, and any other style throws.
        switch (style)
        {
            case GradientStyle.FromCorner:
                switch (variant)
                {
                    case GradientVariant.Variant1:
                        return topLeftFocus;
                    case GradientVariant.Variant2:
                        return topRightFocus;
                    case GradientVariant.Variant3:
                        return bottomLeftFocus;
                    case GradientVariant.Variant4:
                        return bottomRightFocus;
                    default:
                        throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814896), (object)variant, StringTable2.Lookup(-2076792555));
                }
            case GradientStyle.FromCenter:
                return centerFocus;
            default:
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814899), (object)style, StringTable2.Lookup(-2076792555));
        }
    }

    private void SetFraction(double value, int key)
    {
        // Accepts the closed range 0 to 1. ForeOpacity and BackOpacity both store their values
        // through this check.
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076814854));
        this.SetProperty(key, (object)UnitConverter.dpsi(value));
    }

    private object GetProperty(int key)
    {
        // GetProperty, SetProperty and RemoveProperty all go through GetShape, so they need an
        // owner that is a ShapeBase.
        return this.GetShape().fekn(key);
    }

    private void SetProperty(int key, object value)
    {
        this.GetShape().fekm(key, value);
    }

    private void RemoveProperty(int key)
    {
        this.GetShape().fekp(key);
    }

    public void SetPictureData(byte[] data)
    {
        // Switches the fill type first, then stores the bytes under the key that ImageData reads.
        // It also sets key 443, the flag that IBrushStyle.IsEnabled reports, to true and removes
        // key 4122.
        this.FillType(ChoiceSetFourteen.LD);
        this.SetProperty(4110, (object)data);
        this.SetProperty(443, (object)true);
        this.RemoveProperty(4122);
    }

    public Shading GetFillShading(RenderContext6 document)
    {
        ChoiceSetFourteen fillType = this.GetForeground();
        switch (fillType)
        {
            case ChoiceSetFourteen.LB:
                // Pattern fills decode the stored image bytes into a pattern type; when that
                // decode gives None, the result is null instead of a shading.
                PatternType pattern = EnumTextMapper2.DecodePatternType(this.ImageData());
                return pattern != PatternType.None ? ShadingFactory.CreateFromPattern(pattern, ForeColor(), BackColor()) : (Shading)null;
            case ChoiceSetFourteen.LC:
            case ChoiceSetFourteen.LD:
                return ShadingFactory.CreateSimple(this.ForeColor());
            case ChoiceSetFourteen.LA:
                return ShadingFactory.CreateSolid(this.ForeColor());
            case ChoiceSetFourteen.LE:
            case ChoiceSetFourteen.LF:
            case ChoiceSetFourteen.LG:
            case ChoiceSetFourteen.LH:
            case ChoiceSetFourteen.LI:
            case ChoiceSetFourteen.LK:
                // All gradient fill types build their shading from the stop array together with
                // both colors.
                return ShadingFactory.CreateFromColors(this.ColorStops(), this.ForeColor(), this.BackColor());
            case ChoiceSetFourteen.LJ:
                // The background shape itself falls back to a solid fore color, and every other
                // shape takes the background shape's fill shading. The equality check keeps the
                // background shape from delegating to itself.
                if (this.GetShape() == this.GetShape().Document.BackgroundShape)
                    return ShadingFactory.CreateSolid(this.ForeColor());
                return this.GetShape().Document.BackgroundShape.feol().GetFillShading(document);
            default:
                // Fill types not listed throw, with the current value formatted into the message.
                throw new InvalidOperationException(String.Format(StringTable2.Lookup(-2076814857), this.GetForeground()));
        }
    }

    [SpecialName]
    public ColorValue2 ForeColor() { return (ColorValue2)this.GetProperty(385); }

    [SpecialName]
    public void ForeColor(ColorValue2 value) { this.SetProperty(385, (object)value); }

    [SpecialName]
    public ColorValue2 ForeColorValue() { return this.ForeColor(); }

    [SpecialName]
    public ColorValue2 BackColor()
    {
        return (ColorValue2)this.GetProperty(387);
    }

    [SpecialName]
    public void BackColor(ColorValue2 value)
    {
        this.SetProperty(387, (object)value);
    }

    [SpecialName]
    public GradientStopInfo[] ColorStops()
    {
        // The cast expects the stored object to be a GradientStopInfo array or null.
        return (GradientStopInfo[])this.GetProperty(407);
    }

    [SpecialName]
    public double ForeOpacity()
    {
        // Unboxes the stored int before converting it with dpsh, so the key must hold a boxed int;
        // anything else makes the cast throw.
        return UnitConverter.dpsh((int)this.GetProperty(386));
    }

    [SpecialName]
    public void ForeOpacity(double value)
    {
        this.SetFraction(value, 386);
    }

    /// <summary>
    /// Reads key 388, the key that BackOpacity writes through SetFraction.
    /// </summary>
    [SpecialName]
    public double GetOffset()
    {
        return UnitConverter.dpsh((int)this.GetProperty(388));
    }

    [SpecialName]
    public void BackOpacity(double value)
    {
        this.SetFraction(value, 388);
    }

    bool IBrushStyle.IsEnabled()
    {
        // Reads key 443, which IBrushStyle.Visible and SetPictureData write.
        return (bool)this.GetProperty(443);
    }

    void IBrushStyle.Visible(bool value)
    {
        this.SetProperty(443, (object)value);
    }

    [SpecialName]
    public byte[] ImageData()
    {
        return (byte[])this.GetProperty(4110);
    }

    [SpecialName]
    public double GetScale()
    {
        // Reads key 395, which Rotation writes; GetStyle passes this value to GetStyleFromAngle
        // for the linear fill types.
        return UnitConverter.dpsh((int)this.GetProperty(395));
    }

    [SpecialName]
    public void Rotation(double value)
    {
        this.SetProperty(395, (object)UnitConverter.dpsi(value));
    }

    GradientStyle IBrushStyle.GetStyle()
    {
        // Without a shape, no properties can be read, so the method returns None instead of
        // failing.
        if (this.GetShape() == null)
            return GradientStyle.None;

        // Four fill types are linear and take their direction from the angle, while LF and LG are
        // fixed as the corner and center styles.
        switch ((ChoiceSetFourteen)this.GetProperty(384))
        {
            case ChoiceSetFourteen.LE:
            case ChoiceSetFourteen.LH:
            case ChoiceSetFourteen.LI:
            case ChoiceSetFourteen.LK:
                return GetStyleFromAngle(this.GetScale());
            case ChoiceSetFourteen.LF:
                return GradientStyle.FromCorner;
            case ChoiceSetFourteen.LG:
                return GradientStyle.FromCenter;
            default:
                return GradientStyle.None;
        }
    }

    GradientVariant IBrushStyle.GetVariant()
    {
        // The variant depends on the derived style, so a shape with no owner, or with an angle
        // that matches no style, yields None.
        GradientStyle style = ((IBrushStyle)this).GetStyle();
        switch (style)
        {
            case GradientStyle.Horizontal:
            case GradientStyle.Vertical:
            case GradientStyle.DiagonalUp:
            case GradientStyle.DiagonalDown:
                return this.GetLinearVariant(style);
            case GradientStyle.FromCorner:
                return this.GetCornerVariant();
            case GradientStyle.FromCenter:
                return this.GetCenterVariant();
            default:
                return GradientVariant.None;
        }
    }

    [SpecialName]
    public bool IsTiled()
    {
        return (bool)this.GetProperty(442);
    }

    [SpecialName]
    public void RotateWithShape(bool value)
    {
        this.SetProperty(442, (object)value);
    }

    [SpecialName]
    public bool IsRotated()
    {
        // True for every stored value except LA. IsMirrored writes LE for true and LA for false,
        // so a value set there reads back the same here.
        return (ChoiceSetTwo)this.GetProperty(405) != ChoiceSetTwo.LA;
    }

    [SpecialName]
    public void IsMirrored(bool value)
    {
        this.SetProperty(405, (object)(value ? ChoiceSetTwo.LE : ChoiceSetTwo.LA));
    }

    [SpecialName]
    public double GetSpacing()
    {
        return UnitConverter.dpsh((int)this.GetProperty(397));
    }

    [SpecialName]
    public void Position1(double value)
    {
        // Applies the same closed 0 to 1 check as SetFraction but with its own message; Position2,
        // SetPosition3 and SetPosition4 repeat the check for keys 398 to 400.
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815345));
        this.SetProperty(397, (object)UnitConverter.dpsi(value));
    }

    [SpecialName]
    public double GetWeight()
    {
        return UnitConverter.dpsh((int)this.GetProperty(398));
    }

    [SpecialName]
    public void Position2(double value)
    {
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815356));
        this.SetProperty(398, (object)UnitConverter.dpsi(value));
    }

    private double GetPosition3()
    {
        return UnitConverter.dpsh((int)this.GetProperty(399));
    }

    private void SetPosition3(double value)
    {
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815311));
        this.SetProperty(399, (object)UnitConverter.dpsi(value));
    }

    private double GetPosition4()
    {
        return UnitConverter.dpsh((int)this.GetProperty(400));
    }

    private void SetPosition4(double value)
    {
        if (value < 0 || value > 1)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815314));
        this.SetProperty(400, (object)UnitConverter.dpsi(value));
    }

    [SpecialName]
    public int GetDepth()
    {
        // Stored as a raw int, not converted like the fractional keys; ShadingCode writes it and
        // the variant getters decode it.
        return (int)this.GetProperty(396);
    }

    [SpecialName]
    public void ShadingCode(int value)
    {
        // Accepts -100 to 100 inclusive, a range that covers every code ToGradientCode returns.
        if (value < -100 || value > 100)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815269));
        this.SetProperty(396, (object)value);
    }

    [SpecialName]
    public ChoiceSetFourteen GetForeground()
    {
        return (ChoiceSetFourteen)this.GetProperty(384);
    }

    [SpecialName]
    public void FillType(ChoiceSetFourteen value)
    {
        this.SetProperty(384, (object)value);
    }

    IShapeFill IBrushStyle.GetPattern()
    {
        return this.owner;
    }

    void IBrushStyle.Owner(IShapeFill value)
    {
        // Sets the link through which all later property calls reach the shape.
        this.owner = value;
    }

    [DisplayName]
    private ShapeBase GetShape()
    {
        // The as cast yields null when the owner is missing or is not a ShapeBase;
        // IBrushStyle.GetStyle checks for that null.
        return this.owner as ShapeBase;
    }
}
