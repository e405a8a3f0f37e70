/*
 * Exposes a shape's settings as typed values by reading and writing integer-keyed attributes on
 * the wrapped ShapeBase, either through FetchShapeAttr/SetShapeAttr or straight on the
 * GetShapeProperties bag. Most accessors convert on the way: fixed-point to double, EMUs to
 * points, normalised coordinates to positions, and raw values to enums or bools. OLE data, text
 * path, layout info and adjustments are built on first request and cached per instance. Shadow
 * presets come from a lazily built static table of 14-slot arrays; SetShadow writes a preset onto
 * the shape and Shadow matches the current keys back against it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using ZenbeMex.Drawing;

internal sealed class ShapeShadowFormat : ShapeAccessorBase
{
    /// <summary>
    /// Filled by OleData on its first call for an OLE shape; stays null for other shapes.
    /// </summary>
    private OleFormat mOleFormat;
    /// <summary>
    /// Created by LayoutInfo on first call and reused afterwards.
    /// </summary>
    private HorizontalRuleFormat mLayoutInfo;
    private TextPath mTextPath;
    /// <summary>
    /// Built once by Adjustments through LoadAdjustments; this class never rebuilds it, so it
    /// reflects keys 327-336 as they were at that first call.
    /// </summary>
    private AdjustmentCollection mAdjustments;

    /// <summary>
    /// Shared by all instances; filled on first access to PredefinedShadowFormats and never
    /// cleared.
    /// </summary>
    private static Dictionary<ShadowType, object[]> predefShadowFormat;

    /// <summary>
    /// Creates new instance of the class.
    /// </summary>
    /// <param name="drawing">Drawing element this object represents.</param>
    internal ShapeShadowFormat(ShapeBase drawing)
    {
        // Every accessor below reads or writes through this shape.
        Drawing = drawing;
    }

    /// <summary>
    /// Negative values ask for the default, e.g. SetWidth(-1) stores FetchDefaultShapeAttr(4127)
    /// instead of -1.
    /// </summary>
    internal override void SetWidth(int value)
    {
        SetNullableIntValue(4127, value);
    }

    internal override void SetHeight(int value)
    {
        SetNullableIntValue(4128, value);
    }

    internal override void SetWidthScaled(double value, bool percents)
    {
        // LineFactory.NormalizeValue turns the value, the percents flag and a looked-up name into
        // what key 4131 stores; SetHeightScaled does the same for key 4132.
        Drawing.SetShapeAttr(4131,
            LineFactory.NormalizeValue(Drawing, value, percents, StringTable2.Lookup(-2076904362)));
    }

    internal override void SetHeightScaled(double value, bool percents)
    {
        Drawing.SetShapeAttr(4132,
            LineFactory.NormalizeValue(Drawing, value, percents, StringTable2.Lookup(-2076904322)));
    }

    internal override void Reset()
    {
        // Removes key 574 and every key that SetShadow, Shadow, FillColor and StrokeWeight use, so
        // afterwards Shadow returns ShadowMixed, FillColor returns Black and StrokeWeight returns
        // 0.
        Drawing.GetShapeProperties().Remove(574);
        Drawing.GetShapeProperties().Remove(512);
        Drawing.GetShapeProperties().Remove(513);
        Drawing.GetShapeProperties().Remove(514);
        Drawing.GetShapeProperties().Remove(268);
        Drawing.GetShapeProperties().Remove(516);
        Drawing.GetShapeProperties().Remove(517);
        Drawing.GetShapeProperties().Remove(518);
        Drawing.GetShapeProperties().Remove(528);
        Drawing.GetShapeProperties().Remove(529);
        Drawing.GetShapeProperties().Remove(521);
        Drawing.GetShapeProperties().Remove(523);
        Drawing.GetShapeProperties().Remove(522);
        Drawing.GetShapeProperties().Remove(524);
        Drawing.GetShapeProperties().Remove(519);
        Drawing.GetShapeProperties().Remove(520);
        Drawing.GetShapeProperties().Remove(525);
        Drawing.GetShapeProperties().Remove(526);
    }

    private void SetNullableIntValue(int key, int value)
    {
        // Any negative value is replaced by the key's default from FetchDefaultShapeAttr; zero and
        // positive values are stored as given.
        if (value < 0)
            value = (int)Drawing.FetchDefaultShapeAttr(key);
        Drawing.SetShapeAttr(key, value);
    }

    private AdjustmentCollection LoadAdjustments()
    {
        // Template defaults for the current shape kind; when null, only values set on the shape
        // itself count.
        DrawingDefaults shapeTypeProperties = ShapeNameResolver.GetShapeTemplate(Kind());
        AdjustmentCollection col = new AdjustmentCollection();
        // Ten keys, 327 to 336; a value set on the shape wins over the template's.
        for (int i = 327; i <= 336; i++)
        {
            object value = Drawing.GetShapeProperties()[i];
            if (value == null && shapeTypeProperties != null)
                value = shapeTypeProperties[i];
            if (value != null)
            {
                // Indexes are 1-based: key 327 becomes 1, key 336 becomes 10. Keys missing from
                // both sources are skipped, so indexes can have gaps, e.g. 1 and 3 with no 2.
                int nIndex = i - 327 + 1;
                int nValue = (int)value;
                col.Add(new Adjustment(nIndex, nValue, Drawing));
            }
        }
        return col;
    }

    private void SetNullableValue(int key, object value)
    {
        // Null removes the key instead of storing null, so readers that test for null see it as
        // absent.
        if (value == null)
        {
            Drawing.GetShapeProperties().Remove(key);
            return;
        }
        Drawing.GetShapeProperties()[key] = value;
    }

    private void SetFixedValue(int key, double value)
    {
        // Accepts -1 to 1 inclusive; e.g. 1.5 throws ArgumentOutOfRangeException before anything
        // is written.
        if (value < -1d || value > 1d)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076815280));
        Drawing.SetShapeAttr(key, UnitConverter.DoubleToFixed(value));
    }

    public override bool IsLocked()
    {
        return (bool)Drawing.FetchShapeAttr(948);
    }

    public override bool IsVisible()
    {
        // Visibility combines the bool under key 241 with the shape kind through
        // UnitFormatter.ShouldIncludeShapeType.
        return UnitFormatter.ShouldIncludeShapeType(Kind(), (bool)Drawing.FetchShapeAttr(241));
    }

    public override string Title()
    {
        return (string)Drawing.GetShapeProperties().GetValueOrDefault(896);
    }

    public override void SetTitle(string value)
    {
        Drawing.GetShapeProperties().SetValue(896, value);
    }

    public override string Name()
    {
        return (string)Drawing.GetShapeProperties().GetValueOrDefault(897);
    }

    public override void SetName(string value)
    {
        Drawing.GetShapeProperties().SetValue(897, value);
    }

    /// <summary>
    /// Anchoring is stored as a marker value in the name key 897, which Name and SetName also use,
    /// so while anchored Name returns that marker and SetName clears the anchor.
    /// </summary>
    public override bool IsAnchored()
    {
        return (string)Drawing.GetShapeProperties().GetValueOrDefault(897) == StringTable2.Lookup(-2076726688);
    }

    public override void SetAnchored(bool value)
    {
        if (value)
        {
            Drawing.GetShapeProperties().SetValue(897, StringTable2.Lookup(-2076726688));
            return;
        }
        // Clearing removes the name only while it still equals the marker, so a name set through
        // SetName is kept.
        if ((string)Drawing.GetShapeProperties().GetValueOrDefault(897) == StringTable2.Lookup(-2076726688))
            Drawing.GetShapeProperties().Remove(897);
    }

    public override string Description()
    {
        return (string)Drawing.GetShapeProperties().GetValueOrDefault(4157);
    }

    public override void SetDescription(string value)
    {
        Drawing.GetShapeProperties().SetValue(4157, value);
    }

    internal override bool IsInline()
    {
        return (bool)Drawing.GetShapeProperties().GetValueOrDefault(958);
    }

    internal override void SetInline(bool value)
    {
        Drawing.GetShapeProperties().SetValue(958, value);
    }

    public override ShapeType Kind()
    {
        // Shape kind from key 4155; IsVisible and LoadAdjustments both depend on it.
        return (ShapeType)Drawing.GetShapeProperties().GetValueOrDefault(4155);
    }

    /// <summary>
    /// Gets OLE object properties. 
    /// </summary>
    public override OleFormat OleData()
    {
        // Non-OLE shapes get null and nothing is cached; for an OLE shape the same OleFormat is
        // returned on every call.
        if (!Drawing.IsOleShape())
            return null;

        if (mOleFormat == null)
            mOleFormat = new OleFormat(Drawing);
        return mOleFormat;
    }

    /// <summary>
    /// Gets how a shape is flipped. 
    /// </summary>
    public override FlipOrientation Flip()
    {
        return (FlipOrientation)Drawing.FetchShapeAttr(4096);
    }

    public override void SetFlip(FlipOrientation value)
    {
        Drawing.SetShapeAttr(4096, value);
    }

    public override double Rotation()
    {
        // Key 4 holds rotation as a fixed-point int, converted both ways through UnitConverter.
        return UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(4));
    }

    public override void SetRotation(double value)
    {
        Drawing.SetShapeAttr(4, UnitConverter.DoubleToFixed(value));
    }

    /// <summary>
    /// Gets shape parameters that affect its position, dimension and other attributes (like a shape-specific secondary radius, arrowhead size, or rounded corner size).
    /// </summary>
    public override AdjustmentCollection Adjustments()
    {
        if (mAdjustments == null)
            mAdjustments = LoadAdjustments();
        return mAdjustments;
    }

    /// <summary>
    /// Gets text formatted along a path. 
    /// </summary>
    public override TextPath TextPathInfo()
    {
        if (mTextPath == null)
            mTextPath = new TextPath(Drawing);
        return mTextPath;
    }

    public override bool HasAltText()
    {
        return (bool)Drawing.FetchShapeAttr(700);
    }

    public override bool IsFixed()
    {
        return (bool)Drawing.FetchShapeAttr(574);
    }

    public override double Left()
    {
        // Key 265 holds a fixed-point normalised coordinate: it is turned into a double, then
        // mapped by ImageData.FromNormalHorizontal; SetLeft runs the inverse steps in reverse
        // order.
        return ImageData.FromNormalHorizontal(UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(265)));
    }

    public override void SetLeft(double value)
    {
        Drawing.SetShapeAttr(265, UnitConverter.DoubleToFixed(ImageData.ToNormalHorizontal(value)));
    }

    public override double Top()
    {
        // Same two-step conversion as Left, on key 264 with the vertical mapping.
        return ImageData.FromNormalVertical(UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(264)));
    }

    public override void SetTop(double value)
    {
        Drawing.SetShapeAttr(264, UnitConverter.DoubleToFixed(ImageData.ToNormalVertical(value)));
    }

    public override bool IsFlipH()
    {
        return (bool)Drawing.FetchShapeAttr(318);
    }

    public override void SetFlipH(bool value)
    {
        Drawing.SetShapeAttr(318, value);
    }

    public override bool IsFlipV()
    {
        return (bool)Drawing.FetchShapeAttr(317);
    }

    public override void SetFlipV(bool value)
    {
        Drawing.SetShapeAttr(317, value);
    }

    public override double Brightness()
    {
        return UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(256));
    }

    public override void SetOpacity(double value)
    {
        // Range-checked to -1..1 by SetFixedValue and stored fixed-point under key 256.
        SetFixedValue(256, value);
    }

    public override double Contrast()
    {
        return UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(257));
    }

    /// <summary>
    /// Same -1..1 check and fixed-point storage, on key 257; the two setters below do the same on
    /// keys 258 and 259.
    /// </summary>
    public override void SetBrightness(double value)
    {
        SetFixedValue(257, value);
    }

    public override double Saturation()
    {
        return UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(258));
    }

    public override void SetContrast(double value)
    {
        SetFixedValue(258, value);
    }

    public override double Gamma()
    {
        return UnitConverter.FixedToDouble((int)Drawing.FetchShapeAttr(259));
    }

    public override void SetSaturation(double value)
    {
        SetFixedValue(259, value);
    }

    /// <summary>
    /// Keys 129 to 132 hold integer EMU values; getters convert them with EmuToPoint and setters
    /// back with PointToEmu.
    /// </summary>
    public override double Blur()
    {
        return UnitConverter.EmuToPoint((int)Drawing.FetchShapeAttr(129));
    }

    public override void SetGamma(double value)
    {
        Drawing.SetShapeAttr(129, UnitConverter.PointToEmu(value));
    }

    public override double Sharpness()
    {
        return UnitConverter.EmuToPoint((int)Drawing.FetchShapeAttr(131));
    }

    public override void SetBlur(double value)
    {
        Drawing.SetShapeAttr(131, UnitConverter.PointToEmu(value));
    }

    public override double Glow()
    {
        return UnitConverter.EmuToPoint((int)Drawing.FetchShapeAttr(130));
    }

    public override void SetSharpness(double value)
    {
        Drawing.SetShapeAttr(130, UnitConverter.PointToEmu(value));
    }

    public override double GlowRadius()
    {
        return UnitConverter.EmuToPoint((int)Drawing.FetchShapeAttr(132));
    }

    public override void SetGlow(double value)
    {
        Drawing.SetShapeAttr(132, UnitConverter.PointToEmu(value));
    }

    public override bool HasEffects()
    {
        return (bool)Drawing.FetchShapeAttr(190);
    }

    public override void SetHasEffects(bool value)
    {
        Drawing.SetShapeAttr(190, value);
    }

    public override LayoutFlow TextFlow()
    {
        return (LayoutFlow)Drawing.FetchShapeAttr(136);
    }

    public override void SetTextFlow(LayoutFlow value)
    {
        Drawing.SetShapeAttr(136, value);
    }

    /// <summary>
    /// Gets the wrap mode for text within this shape.
    /// </summary>
    public override TextBoxWrapMode WrapMode()
    {
        return (TextBoxWrapMode)Drawing.FetchShapeAttr(133);
    }

    public override void SetWrapMode(TextBoxWrapMode value)
    {
        Drawing.SetShapeAttr(133, value);
    }

    internal override bool IsAutoSize()
    {
        return (bool)Drawing.FetchShapeAttr(189);
    }

    internal override void SetAutoSize(bool value)
    {
        Drawing.SetShapeAttr(189, value);
    }

    /// <summary>
    /// Gets the vertical anchor for text within this shape.
    /// </summary>
    internal override TextBoxAnchor TextAnchor()
    {
        return (TextBoxAnchor)Drawing.FetchShapeAttr(135);
    }

    internal override void SetTextAnchor(TextBoxAnchor value)
    {
        Drawing.SetShapeAttr(135, value);
    }

    internal override int Index()
    {
        return (int)Drawing.FetchShapeAttr(4127);
    }

    internal override int Order()
    {
        return (int)Drawing.FetchShapeAttr(4128);
    }

    internal override int ZIndex()
    {
        return (int)Drawing.FetchShapeAttr(4125);
    }

    internal override void SetZIndex(int value)
    {
        Drawing.SetShapeAttr(4125, value);
    }

    internal override int Rank()
    {
        return (int)Drawing.FetchShapeAttr(4126);
    }

    internal override void SetRank(int value)
    {
        Drawing.SetShapeAttr(4126, value);
    }

    internal override bool IsBehind()
    {
        // Read from Drawing.GetTopLevelShape() rather than from Drawing itself.
        return (bool)Drawing.GetTopLevelShape().FetchShapeAttr(120);
    }

    internal override void SetBehind(bool value)
    {
        Drawing.SetShapeAttr(120, value);
    }

    internal override HorizontalRuleFormat LayoutInfo()
    {
        if (mLayoutInfo == null)
            mLayoutInfo = new HorizontalRuleFormat(Drawing);
        return mLayoutInfo;
    }

    internal override ShadowType Shadow()
    {
        DrawingDefaults props = Drawing.GetShapeProperties();
        // Anything short of key 574 present and true with keys 523 and 525 both absent counts as
        // ShadowMixed; e.g. right after Reset key 574 is gone, so the result is ShadowMixed.
        if (props[574] == null || (bool)props[574] == false || props[523] != null || props[525] != null)
            return ShadowType.ShadowMixed;
        // Each preset is compared slot by slot with Object.Equals, so an absent key matches only a
        // null slot and boxed values must agree in type and value. Slot 3 (key 516) is not
        // compared. The first preset that matches in full is returned.
        foreach (ShadowType t in PredefinedShadowFormats.Keys)
        {
            object[] p = PredefinedShadowFormats[t];
            if (Object.Equals(props[512], p[0]) && Object.Equals(props[514], p[1]) && Object.Equals(props[268], p[2]) && Object.Equals(props[517], p[4]) && Object.Equals(props[518], p[5]) && Object.Equals(props[521], p[6]) && Object.Equals(props[519], p[7]) && Object.Equals(props[520], p[8]) && Object.Equals(props[522], p[9]) && Object.Equals(props[524], p[10]) && Object.Equals(props[528], p[11]) && Object.Equals(props[529], p[12]) && Object.Equals(props[526], p[13]))
                return t;
        }
        // No preset matched, e.g. because one key was changed by hand after SetShadow.
        return ShadowType.ShadowMixed;
    }

    internal override void SetShadow(ShadowType value)
    {
        object[] props;
        // ShadowType values without a table entry, such as ShadowMixed, leave the shape unchanged.
        if (!PredefinedShadowFormats.TryGetValue(value, out props))
            return;
        // Switches the shadow on first, written straight into the property bag rather than through
        // SetShapeAttr.
        Drawing.GetShapeProperties()[574] = true;
        // Slots 0-13 map to keys 512, 514, 268, 516, 517, 518, 521, 519, 520, 522, 524, 528, 529,
        // 526; a null slot removes its key, so no value left by an earlier preset survives.
        SetNullableValue(512, props[0]);
        SetNullableValue(514, props[1]);
        SetNullableValue(268, props[2]);
        SetNullableValue(516, props[3]);
        SetNullableValue(517, props[4]);
        SetNullableValue(518, props[5]);
        SetNullableValue(521, props[6]);
        SetNullableValue(519, props[7]);
        SetNullableValue(520, props[8]);
        SetNullableValue(522, props[9]);
        SetNullableValue(524, props[10]);
        SetNullableValue(528, props[11]);
        SetNullableValue(529, props[12]);
        SetNullableValue(526, props[13]);
    }

    internal override System.Drawing.Color FillColor()
    {
        object val = Drawing.GetShapeProperties()[513];

        // With no color under key 513 the result is opaque Black, whatever key 516 holds.
        if (val == null)
            return System.Drawing.Color.Black;

        ColorValue2 color = (ColorValue2)val;
        // Key 516, when present, replaces the alpha: it is scaled from 0-65535 to 0-255 and
        // rounded, e.g. 32768 gives 8355840 / 65535 ≈ 127.5, rounded to 128.
        object shadowBrushIntensity = Drawing.GetShapeProperties()[516];
        if (shadowBrushIntensity != null)
            color = ColorValue2.FromArgb(
                (int)Math.Round((int)shadowBrushIntensity * 255 / 65535d), color.GetRed(), color.GetGreen(), color.GetBlue());
        return color.ToColor();
    }

    internal override void SetFillColor(System.Drawing.Color value)
    {
        Drawing.SetShapeAttr(513, ColorValue2.FromColor(value));
    }

    internal override double StrokeWeight()
    {
        // Key 516 doubles as the weight, stored inverted: 0 reads as 1.0 and 65535 as 0.0; an
        // absent key reads as 0.
        object val = Drawing.GetShapeProperties()[516];

        if (val == null)
            return 0D;

        return (1.0 - (int)val / 65535d);
    }

    internal override void SetStrokeWeight(double value)
    {
        // The value and the bounds 0 and 1 go to ArgumentGuard.Require with a looked-up message
        // before anything is written.
        ArgumentGuard.Require(value, 0d, 1d, StringTable2.Lookup(-2076789687));
        // Inverse of StrokeWeight: 0.5 gives Math.Round(32767.5) = 32768 under the default
        // round-to-even, which reads back as about 0.49999.
        int intVal = (int)Math.Round((1.0 - value) * 65535d);
        Drawing.SetShapeAttr(516, intVal);
    }

    /// <summary>
    /// Built on first access. Each array has 14 slots in SetShadow's key order; a null slot means
    /// SetShadow removes the key and Shadow needs it to read as null. ShadowType values with no
    /// entry can be neither set nor detected.
    /// </summary>
    private static Dictionary<ShadowType, object[]> PredefinedShadowFormats
    {
        get
        {
            if (predefShadowFormat == null)
            {
                predefShadowFormat = new Dictionary<ShadowType, object[]>();
                predefShadowFormat.Add(ShadowType.Shadow1, new object[] { null, null, null, 32768, -76200, -76200, null, null, null, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow2, new object[] { null, null, null, 32768, 76200, -76200, null, null, null, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow3, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, 56756, 32768, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow4, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, -56756, 32768, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow5, new object[] { null, null, null, 32768, -76200, 76200, null, null, null, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow6, new object[] { null, null, null, 32768, 76200, 76200, null, null, null, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow7, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, 56756, -32768, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow8, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, -56756, -32768, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow9, new object[] { ChoiceSetSeven.Rich, null, null, 32768, -76200, -76200, 49152, null, null, null, 49152, -32768, -32768, null });
                predefShadowFormat.Add(ShadowType.Shadow10, new object[] { ChoiceSetSeven.Rich, null, null, 32768, -76200, -76200, 81920, null, null, null, 81920, 32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow11, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, 92680, null, -32768, 32768, -16 });
                predefShadowFormat.Add(ShadowType.Shadow12, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, -92680, null, 32768, 32768, -16 });
                predefShadowFormat.Add(ShadowType.Shadow13, new object[] { ChoiceSetSeven.Double, ColorValue2.FromArgb(239, 243, 3, 102), null, 32768, -38100, -38100, null, -76200, -76200, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow14, new object[] { null, null, null, 32768, null, null, null, null, null, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow15, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, 92680, -65536, -32768, 32768, -16 });
                predefShadowFormat.Add(ShadowType.Shadow16, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, -92680, -65536, 32768, 32768, -16 });
                predefShadowFormat.Add(ShadowType.Shadow17, new object[] { ChoiceSetSeven.EmbossOrEngrave, ColorValue2.FromArgb(239, 243, 3, 102), ColorValue2.FromArgb(239, 243, 3, 51), 32768, 12700, 12700, null, -12700, -12700, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow18, new object[] { ChoiceSetSeven.EmbossOrEngrave, ColorValue2.FromArgb(239, 243, 3, 102), ColorValue2.FromArgb(239, 243, 3, 51), 32768, -12700, -12700, null, 12700, 12700, null, null, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow19, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, null, 32768, null, 32768, -8 });
                predefShadowFormat.Add(ShadowType.Shadow20, new object[] { ChoiceSetSeven.Rich, null, null, 32768, 0, 0, null, null, null, null, -65536, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow21, new object[] { null, null, null, 26214, 26941, 26941, null, null, null, null, null, -32768, -32768, null });
                predefShadowFormat.Add(ShadowType.Shadow22, new object[] { null, null, null, 26214, 0, 38100, null, null, null, null, null, null, -32768, null });
                predefShadowFormat.Add(ShadowType.Shadow23, new object[] { null, null, null, 26214, -26941, 26941, null, null, null, null, null, 32768, -32768, null });
                predefShadowFormat.Add(ShadowType.Shadow24, new object[] { null, null, null, 26214, 38100, 0, null, null, null, null, null, -32768, null, null });
                predefShadowFormat.Add(ShadowType.Shadow25, new object[] { null, null, null, 26214, 0, 0, 66847, null, null, null, 66847, null, null, null });
                predefShadowFormat.Add(ShadowType.Shadow26, new object[] { null, null, null, 26214, -38100, 0, null, null, null, null, null, 32768, null, null });
                predefShadowFormat.Add(ShadowType.Shadow27, new object[] { null, null, null, 26214, 26941, -26941, null, null, null, null, null, -32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow28, new object[] { null, null, null, 26214, 0, -38100, null, null, null, null, null, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow29, new object[] { null, null, null, 26214, -26941, -26941, null, null, null, null, null, 32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow39, new object[] { ChoiceSetSeven.Rich, null, null, 13107, 0, 0, null, null, null, 23853, 15073, 32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow40, new object[] { ChoiceSetSeven.Rich, null, null, 13107, 0, 0, null, null, null, -23853, 15073, -32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow41, new object[] { ChoiceSetSeven.Rich, null, null, 9830, 0, 317500, 58982, null, null, null, -12452, null, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow42, new object[] { ChoiceSetSeven.Rich, null, null, 13107, -8980, 8980, null, null, null, 15540, -15073, 32768, 32768, null });
                predefShadowFormat.Add(ShadowType.Shadow43, new object[] { ChoiceSetSeven.Rich, null, null, 13107, 8980, 8980, null, null, null, -15540, -15073, -32768, 32768, null });
            }
            return predefShadowFormat;
        }
    }
}
