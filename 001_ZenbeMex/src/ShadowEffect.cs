/*
 * Holds the parameters of a custom shape shadow (distance, blur, direction, alignment, offsets,
 * scales, rotation flag and color) and relates them to the numbered shadow presets. ApplyPreset
 * writes a preset's values into the fields. PresetKind reads them back and returns the matching
 * preset only when every checked field equals that preset's values exactly, and ShadowMixed
 * otherwise. Presets set only the values that differ from the initial ones, so a round trip
 * through PresetKind holds only while the other fields keep their initial values. Equals and
 * GetHashCode cover the same set of fields.
 */
using System;
using ZenbeMex.Drawing;
using ZenbeMex.XAttr;

/// <summary>
/// Custom shadow.
/// </summary>
internal class ShadowEffect : ItemBase2
{
    /// <summary>
    /// Distance and blur start at 0 and the scales start at 1; IsDefault treats these starting
    /// values, together with zero angle and offsets, as a shadow with no effect.
    /// </summary>
    private double distance;
    private double blur;
    /// <summary>
    /// Field initializers run before the constructor body, so colorFormat already exists when the
    /// constructor configures it.
    /// </summary>
    private ColorSource colorFormat = new api(StringTable.cgza(1247027257));
    private AngleValue angle = new AngleValue(0);
    /// <summary>
    /// Bottom is the starting alignment. Presets 28 and 41 depend on it: ApplyPreset sets no
    /// alignment for them, while PresetKind requires Bottom.
    /// </summary>
    private AlignmentCode alignment = AlignmentCode.Bottom;
    private AngleValue horizontalOffset = new AngleValue(0);
    private AngleValue verticalOffset = new AngleValue(0);
    private double scaleX = 1;
    private double scaleY = 1;
    private bool rotatesWithShape = true;

    /// <summary>
    /// Default shadow
    /// </summary>
    internal ShadowEffect()
    {
        // The color starts with a ShadowColorScheme and dxnx(0.4), the same call that the presets
        // below label as opacity.
        colorFormat.cajk(new ShadowColorScheme());
        colorFormat.cajl().dxnx(0.4);
    }

    public override bool Equals(object obj)
    {
        // base.Equals is checked first, and the direct cast that follows requires obj to be a
        // ShadowEffect.
        if (!base.Equals(obj)) return false;
        ShadowEffect params1 = (ShadowEffect)obj;
        // Doubles are compared through MathUtil.adye, while the color and the three AngleValue
        // fields go through Object.Equals, which also treats two nulls as equal.
        return (params1.RotatesWithShape() == RotatesWithShape())
               && (params1.Alignment() == Alignment())
               && MathUtil.adye(params1.Distance(), Distance())
               && MathUtil.adye(params1.Blur(), Blur())
               && MathUtil.adye(params1.ScaleX(), ScaleX())
               && MathUtil.adye(params1.ScaleY(), ScaleY())
               && Object.Equals(params1.ColorFormat, ColorFormat)
               && Object.Equals(params1.Angle(), Angle())
               && Object.Equals(params1.HorizontalOffset(), HorizontalOffset())
               && Object.Equals(params1.VerticalOffset(), VerticalOffset());
    }

    public override int GetHashCode()
    {
        int value = base.GetHashCode();
        // A null ColorFormat adds nothing to the hash, which is consistent with Equals treating
        // two null colors as equal.
        if (ColorFormat != null) value ^= ColorFormat.GetHashCode();
        value ^= Distance().GetHashCode();
        // The angle and both offsets contribute the hash of their bpaa() value, the same raw value
        // that PresetKind compares the angle against.
        value ^= Angle().bpaa().GetHashCode();
        value ^= Blur().GetHashCode();
        value ^= Alignment().GetHashCode();
        value ^= HorizontalOffset().bpaa().GetHashCode();
        value ^= VerticalOffset().bpaa().GetHashCode();
        value ^= ScaleX().GetHashCode();
        value ^= ScaleY().GetHashCode();
        value ^= RotatesWithShape().GetHashCode();
        return value;
    }

    #region Effect Overrides
    /// <summary>
    /// Shadow has custom effect settings or not.
    /// </summary>
    internal override bool IsEnabled
    {
        // Always true, so a custom shadow counts as enabled even when IsDefault reports no visible
        // effect.
        get { return true; }
    }

    /// <summary>
    /// Clones the current instance of the shadow.
    /// </summary>
    internal override ItemBase2 Clone()
    {
        // MemberwiseClone leaves the AngleValue fields pointing at the same objects as the
        // original; the setters below replace these references rather than changing the objects.
        ShadowEffect tmp = (ShadowEffect)MemberwiseClone();
        // Only colorFormat is replaced, with the result of aemr(); a null color stays null in the
        // copy.
        if (colorFormat != null) tmp.colorFormat = colorFormat.aemr();
        return tmp;
    }

    /// <summary>
    /// Effect type (always Shadow).
    /// </summary>
    internal override EffectKindEnum Kind
    {
        get { return EffectKindEnum.Shadow; }
    }

    /// <summary>
    /// Custom shadow has no effect on the shape.
    /// </summary>
    internal override bool IsDefault
    {
        get
        {
            // Alignment, the rotation flag and the color are ignored here. Only distance, the
            // angle, blur, the two offsets and the two scales, which must each equal 1 under adye,
            // decide the result.
            return MathUtil.adye(new[] {distance, angle.bpac(), blur, horizontalOffset.bpac(), verticalOffset.bpac()})
                   && MathUtil.adye(scaleX, 1) && MathUtil.adye(scaleY, 1);
        }
    }

    /// <summary>
    /// Whether both scale factors of the shadow are valid.
    /// </summary>
    internal bool HasValidScale()
    {
        // Both scale factors must pass adyp; if either one fails, the whole check returns false.
        return MathUtil.adyp(scaleX) && MathUtil.adyp(scaleY);
    }
    #endregion

    #region Custom Shadow Properties
    /// <summary>
    /// Color effect properties of shadow.
    /// </summary>
    [xyy]
    internal override ColorSource ColorFormat
    {
        get { return colorFormat; }
        // Null can be assigned here, but ApplyPreset for types 39 to 43 calls ColorFormat.cajl()
        // and so needs a color to be present.
        set { colorFormat = value; }
    }

    /// <summary>
    /// Alignment of the shadow.
    /// </summary>
    internal AlignmentCode Alignment()
    {
        return alignment;
    }

    internal void Alignment(AlignmentCode value)
    {
        alignment = value;
    }

    /// <summary>
    /// Distance of the shadow from the shape.
    /// </summary>
    internal double Distance()
    {
        return distance;
    }

    internal void Distance(double value)
    {
        distance = value;
    }

    /// <summary>
    /// Direction of the shadow.
    /// </summary>
    internal AngleValue Angle()
    {
        return angle;
    }

    internal void Angle(AngleValue value)
    {
        angle = value;
    }

    /// <summary>
    /// Blur radius of the shadow.
    /// </summary>
    internal double Blur()
    {
        return blur;
    }

    internal void Blur(double value)
    {
        blur = value;
    }

    /// <summary>
    /// Horizontal offset of the shadow.
    /// </summary>
    internal AngleValue HorizontalOffset()
    {
        return horizontalOffset;
    }

    internal void HorizontalOffset(AngleValue value)
    {
        horizontalOffset = value;
    }

    /// <summary>
    /// Vertical offset of the shadow.
    /// </summary>
    internal AngleValue VerticalOffset()
    {
        return verticalOffset;
    }

    internal void VerticalOffset(AngleValue value)
    {
        verticalOffset = value;
    }

    /// <summary>
    /// Horizontal scale of the shadow.
    /// </summary>
    internal double ScaleX()
    {
        return scaleX;
    }

    internal void ScaleX(double value)
    {
        scaleX = value;
    }

    /// <summary>
    /// Vertical scale of the shadow.
    /// </summary>
    internal double ScaleY()
    {
        return scaleY;
    }

    internal void ScaleY(double value)
    {
        scaleY = value;
    }

    /// <summary>
    /// True if the shadow will be adjusted when the shape is rotated.
    /// </summary>
    internal bool RotatesWithShape()
    {
        return rotatesWithShape;
    }

    internal void RotatesWithShape(bool value)
    {
        rotatesWithShape = value;
    }
    #endregion

    #region Shadow Presets
    /// <summary>
    /// Shadow preset type.
    /// </summary>
    internal override ShadowType PresetKind
    {
        // Each check uses exact double equality, unlike the tolerance helper used in Equals, so a
        // Distance of 50800.0001 matches no preset at all. Checks are tried top to bottom and the
        // first match wins. The offsets, the rotation flag and the color are never examined.
        get
        {
            //Shadow type 21
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(2700000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.TopLeft)
                                return ShadowType.Shadow21;

            //Shadow type 22
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(5400000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.Top)
                                return ShadowType.Shadow22;

            //Shadow type 23
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(8100000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.TopRight)
                                return ShadowType.Shadow23;

            //Shadow type 24
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(0))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.Left)
                                return ShadowType.Shadow24;

            //Shadow type 25
            if (Distance().Equals(63500))
                if (Blur().Equals(0))
                    if (Angle().bpaa().Equals(0))
                        if (ScaleY().Equals(1.020))
                            if (ScaleX().Equals(1.020) && Alignment() == AlignmentCode.Center)
                                return ShadowType.Shadow25;

            //Shadow type 26
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(10800000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.Right)
                                return ShadowType.Shadow26;

            //Shadow type 27
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(18900000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomLeft)
                                return ShadowType.Shadow27;

            //Shadow type 28
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(16200000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.Bottom)
                                return ShadowType.Shadow28;

            //Shadow type 29
            if (Distance().Equals(50800))
                if (Blur().Equals(38100))
                    if (Angle().bpaa().Equals(13500000))
                        if (ScaleY().Equals(1))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomRight)
                                return ShadowType.Shadow29;

            //Shadow type 39
            if (Distance().Equals(76200))
                if (Blur().Equals(0))
                    if (Angle().bpaa().Equals(13500000))
                        if (ScaleY().Equals(0.23))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomRight)
                                return ShadowType.Shadow39;

            //Shadow type 40
            if (Distance().Equals(76200))
                if (Blur().Equals(0))
                    if (Angle().bpaa().Equals(18900000))
                        if (ScaleY().Equals(0.23))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomLeft)
                                return ShadowType.Shadow40;

            //Shadow type 41
            if (Distance().Equals(152400))
                if (Blur().Equals(317500))
                    if (Angle().bpaa().Equals(5400000))
                        if (ScaleY().Equals(-0.19))
                            if (ScaleX().Equals(0.9) && Alignment() == AlignmentCode.Bottom)
                                return ShadowType.Shadow41;

            //Shadow type 42
            if (Distance().Equals(76200))
                if (Blur().Equals(12700))
                    if (Angle().bpaa().Equals(8100000))
                        if (ScaleY().Equals(-0.23))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomRight)
                                return ShadowType.Shadow42;

            //Shadow type 43
            if (Distance().Equals(76200))
                if (Blur().Equals(12700))
                    if (Angle().bpaa().Equals(2700000))
                        if (ScaleY().Equals(-0.23))
                            if (ScaleX().Equals(1) && Alignment() == AlignmentCode.BottomLeft)
                                return ShadowType.Shadow43;

            // Anything that matches none of the fourteen listed combinations reports ShadowMixed.
            // That includes a freshly constructed shadow, because no preset has a distance of 0.
            return ShadowType.ShadowMixed;
        }
        // The setter ignores ApplyPreset's result, so assigning ShadowMixed or any other unlisted
        // type leaves every field unchanged.
        set { ApplyPreset(value); }
    }

    /// <summary>
    /// Applies shadow type.
    /// </summary>
    /// <remarks>
    /// Only the parameters that differ from the defaults for the given type are set.
    /// </remarks>
    /// <param name="value">Shadow type.</param>
    /// <returns>If <c>true</c> Applied successfully.</returns>
    internal override bool ApplyPreset(ShadowType value)
    {
        // Only the fields named in each case are written, and everything else keeps its current
        // value. Applying a preset over an already customised shadow can therefore leave
        // PresetKind reporting ShadowMixed.
        switch (value)
        {
            case ShadowType.Shadow21:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(2700000));
                Alignment(AlignmentCode.TopLeft);
                break;

            case ShadowType.Shadow22:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(5400000));
                Alignment(AlignmentCode.Top);
                break;

            case ShadowType.Shadow23:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(8100000));
                Alignment(AlignmentCode.TopRight);
                break;

            // Shadow24 does not reset the angle, yet PresetKind requires an angle of 0 for it, so
            // a previously set direction breaks the match.
            case ShadowType.Shadow24:
                Distance(50800);
                Blur(38100);
                Alignment(AlignmentCode.Left);
                break;

            // Shadow25 leaves Blur and Angle alone, although PresetKind expects both of them to be
            // 0.
            case ShadowType.Shadow25:
                Distance(63500);
                ScaleX(1.020);
                ScaleY(1.020);
                Alignment(AlignmentCode.Center);
                break;

            case ShadowType.Shadow26:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(10800000));
                Alignment(AlignmentCode.Right);
                break;

            case ShadowType.Shadow27:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(18900000));
                Alignment(AlignmentCode.BottomLeft);
                break;

            // No alignment is set here; PresetKind expects Bottom, which is the initial value.
            case ShadowType.Shadow28:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(16200000));
                break;

            case ShadowType.Shadow29:
                Distance(50800);
                Blur(38100);
                Angle(new AngleValue(13500000));
                Alignment(AlignmentCode.BottomRight);
                break;

            // HorizontalOffset is written here and in presets 40, 42 and 43, but PresetKind never
            // compares offsets. Presets 39 to 43 also lower the color's dxnx value below the
            // initial 0.4.
            case ShadowType.Shadow39:
                Distance(76200);
                Angle(new AngleValue(13500000));
                ScaleY(0.23);
                HorizontalOffset(new AngleValue(1200000));
                Alignment(AlignmentCode.BottomRight);
                //Opacity
                ColorFormat.cajl().dxnx(0.2);
                break;

            case ShadowType.Shadow40:
                Distance(76200);
                Angle(new AngleValue(18900000));
                ScaleY(0.23);
                HorizontalOffset(new AngleValue(-1200000));
                Alignment(AlignmentCode.BottomLeft);
                //Opacity
                ColorFormat.cajl().dxnx(0.2);
                break;

            // Shadow41 sets no alignment; as with Shadow28, PresetKind requires Bottom for it.
            case ShadowType.Shadow41:
                Distance(152400);
                Blur(317500);
                Angle(new AngleValue(5400000));
                ScaleY(-0.19);
                ScaleX(0.9);
                //Opacity
                ColorFormat.cajl().dxnx(0.15);
                break;

            case ShadowType.Shadow42:
                Distance(76200);
                Blur(12700);
                Angle(new AngleValue(8100000));
                ScaleY(-0.23);
                HorizontalOffset(new AngleValue(800400));
                Alignment(AlignmentCode.BottomRight);
                //Opacity
                ColorFormat.cajl().dxnx(0.2);
                break;

            case ShadowType.Shadow43:
                Distance(76200);
                Blur(12700);
                Angle(new AngleValue(2700000));
                ScaleY(-0.23);
                HorizontalOffset(new AngleValue(-800400));
                Alignment(AlignmentCode.BottomLeft);
                //Opacity
                ColorFormat.cajl().dxnx(0.2);
                break;

            // Unlisted types, ShadowMixed included, return false without touching any field.
            default:
                return false;
        }

        return true;
    }
    #endregion
}
