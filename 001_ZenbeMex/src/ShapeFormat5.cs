/*
 * Exposes drawing-shape properties as typed values over the attributes of one ShapeBase, with each
 * property addressed by a fixed integer key. Reads go through cnvi.ferj or the fevz() collection
 * and writes through cnvi.feri or fevz(); many values pass through UnitConverter4 or ImageData
 * conversions on the way. Shadow handling is table-driven: a lazily built static dictionary maps
 * each ShadowType to 14 attribute values, which the ShadowType setter writes and the getter
 * matches back. The OLE format, fill, text path and adjustment objects are created on first access
 * and kept for the life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using ZenbeMex.Drawing;

internal sealed class ShapeFormat5 : ShapeFormatBase
{
    internal ShapeFormat5(ZenbeMex.Drawing.ShapeBase shapeBase)
    {
        // Every member reads and writes its attributes through this shape, so all instances built
        // on the same ShapeBase see the same values.
        cnvi = shapeBase;
    }

    /// <summary>
    /// Key 4127 is also read by NativeWidth, which has no setter, so this method is the only way to
    /// change it from here; a negative value is replaced as described in SetIntAttr.
    /// </summary>
    internal override void SetNativeWidth(int value)
    {
        SetIntAttr(4127, value);
    }

    internal override void SetNativeHeight(int value)
    {
        SetIntAttr(4128, value);
    }

    /// <summary>
    /// The value is converted by ShapePositionCalculator.away, using the flag and a table string,
    /// before it is stored at 4131; SetHeightUnits does the same for 4132.
    /// </summary>
    internal override void SetWidthUnits(double value, bool flag)
    {
        cnvi.feri(4131, (object)ShapePositionCalculator.away(cnvi, value, flag, StringTable.cgza(1247139337)));
    }

    internal override void SetHeightUnits(double value, bool flag)
    {
        cnvi.feri(4132, (object)ShapePositionCalculator.away(cnvi, value, flag, StringTable.cgza(1247139313)));
    }

    /// <summary>
    /// Removes 18 keys: the enable flag 574, color 513, opacity 516, every key the ShadowType
    /// presets write, and 523 and 525, whose presence alone makes the getter report ShadowMixed.
    /// </summary>
    internal override void ResetShadowDefaults()
    {
        ShapeAttributes shapeAttrs = cnvi.fevz();
        shapeAttrs.bedi(574);
        shapeAttrs.bedi(512);
        shapeAttrs.bedi(513);
        shapeAttrs.bedi(514);
        shapeAttrs.bedi(268);
        shapeAttrs.bedi(516);
        shapeAttrs.bedi(517);
        shapeAttrs.bedi(518);
        shapeAttrs.bedi(528);
        shapeAttrs.bedi(529);
        shapeAttrs.bedi(521);
        shapeAttrs.bedi(523);
        shapeAttrs.bedi(522);
        shapeAttrs.bedi(524);
        shapeAttrs.bedi(519);
        shapeAttrs.bedi(520);
        shapeAttrs.bedi(525);
        shapeAttrs.bedi(526);
    }

    /// <summary>
    /// A negative value means "use ferk(key)" instead; for example, SetNativeHeight(-1) stores
    /// whatever ferk(4128) returns, cast to int.
    /// </summary>
    private void SetIntAttr(int key, int value)
    {
        if (value < 0)
        {
            value = (int)cnvi.ferk(key);
        }
        cnvi.feri(key, (object)value);
    }

    /// <summary>
    /// Reads keys 327 to 336 and numbers them as guides 1 to 10, so key 329 becomes guide 3. A key
    /// missing on the shape falls back to the cached attributes for its ShapeType, and keys missing
    /// in both are skipped, which can leave gaps in the numbering.
    /// </summary>
    private ZenbeMex.Drawing.AdjustmentCollection BuildAdjustments()
    {
        ShapeAttributes types = ShapeImageCache.GetShapeImage(ShapeType);
        AdjustmentCollection col = new AdjustmentCollection();
        for (int i = 327; i <= 336; i++)
        {
            object rawVal = cnvi.fevz()[i];
            if (rawVal == null && types != null)
            {
                rawVal = types[i];
            }

            if (rawVal != null)
            {
                int guideIndex = i - 327 + 1;
                // The value is unboxed straight to int, so a stored value of any other boxed type
                // throws InvalidCastException.
                int value = (int)rawVal;
                col.fdim(new ZenbeMex.Drawing.Adjustment(guideIndex, value, cnvi));
            }
        }
        return col;
    }

    /// <summary>
    /// A null preset slot means the key should be absent, so the key is removed rather than set to
    /// null.
    /// </summary>
    private void SetOrRemoveAttr(int key, object value)
    {
        if (value == null)
        {
            cnvi.fevz().bedi(key);
            return;
        }
        cnvi.fevz()[key] = value;
    }

    /// <summary>
    /// Values outside [-1, 1] throw before anything is written; accepted values are converted with
    /// dotf, the same conversion Rotation uses.
    /// </summary>
    private void SetFraction(int key, double value)
    {
        if (value < -1 || value > 1)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1247246192));
        }
        cnvi.feri(key, (object)UnitConverter4.dotf(value));
    }

    public override bool IsLocked
    {
        get { return (bool)cnvi.ferj(948); }
    }

    public override bool IsFilled
    {
        // The raw flag at key 241 is passed through ValueFormatter.IsShapeTypeEnabled for the
        // current ShapeType, so the flag alone does not decide the result.
        get { return ValueFormatter.IsShapeTypeEnabled(ShapeType, (bool)cnvi.ferj(241)); }
    }

    public override string AlternateText
    {
        // Title, ShapeName and IsDecorative also go through eeky/eekw on the attribute collection
        // instead of ferj/feri.
        get { return (string)cnvi.fevz().eeky(896); }
        set { cnvi.fevz().eekw(896, (object)value); }
    }

    public override string Title
    {
        get { return (string)cnvi.fevz().eeky(897); }
        set { cnvi.fevz().eekw(897, (object)value); }
    }

    public override bool HasTitle
    {
        // Compares Title with one fixed table string instead of testing for any title, so a shape
        // with some other title reports false.
        get { return (string)cnvi.fevz().eeky(897) == StringTable.cgza(1247186365); }
        set
        {
            // Setting true overwrites any existing Title with that string; setting false removes
            // key 897 only while it still holds that string, so other titles are kept.
            if (value)
            {
                cnvi.fevz().eekw(897, (object)StringTable.cgza(1247186365));
                return;
            }

            if ((string)cnvi.fevz().eeky(897) == StringTable.cgza(1247186365))
            {
                cnvi.fevz().bedi(897);
            }
        }
    }

    public override string ShapeName
    {
        get { return (string)cnvi.fevz().eeky(4157); }
        set { cnvi.fevz().eekw(4157, (object)value); }
    }

    internal override bool IsDecorative
    {
        get { return (bool)cnvi.fevz().eeky(958); }
        set { cnvi.fevz().eekw(958, (object)value); }
    }

    public override ZenbeMex.Drawing.ShapeType ShapeType
    {
        get { return (ZenbeMex.Drawing.ShapeType)cnvi.fevz().eeky(4155); }
    }

    public override ZenbeMex.Drawing.OleFormat OleFormat
    {
        get
        {
            // When fevl() is false the result is null and nothing is cached; otherwise one
            // OleFormat is built on the first read and reused.
            if (!cnvi.fevl())
                return null;
            if (m_oleFormat == null)
                m_oleFormat = new ZenbeMex.Drawing.OleFormat(cnvi);
            return m_oleFormat;
        }
    }

    public override ZenbeMex.Drawing.FlipOrientation FlipOrientation
    {
        get { return (ZenbeMex.Drawing.FlipOrientation)cnvi.ferj(4096); }
        set { cnvi.feri(4096, (object)value); }
    }

    public override double Rotation
    {
        // Stored at key 4 through dotf and read back through dote; unlike the four edge
        // properties, no range is enforced here.
        get { return UnitConverter4.dote((int)cnvi.ferj(4)); }
        set { cnvi.feri(4, (object)UnitConverter4.dotf(value)); }
    }

    public override ZenbeMex.Drawing.AdjustmentCollection Adjustments
    {
        get
        {
            // Built only once, so keys in 327 to 336 that get a value after the first read are not
            // added to the cached collection.
            if (m_adjustments == null)
                m_adjustments = BuildAdjustments();
            return m_adjustments;
        }
    }

    public override ZenbeMex.Drawing.TextPath TextPath
    {
        get
        {
            if (m_textPath == null)
                m_textPath = new ZenbeMex.Drawing.TextPath(cnvi);
            return m_textPath;
        }
    }

    public override bool HasTextPath
    {
        get { return (bool)cnvi.ferj(700); }
    }

    public override bool HasShadow
    {
        get { return (bool)cnvi.ferj(574); }
    }

    public override double ImageBrightness
    {
        // Converted twice in each direction: on read, the raw int at 265 goes through dote and
        // then ImageData.fehr; on write, the value goes through fehu and then dotf. ImageContrast
        // follows the same pattern at 264 with fehv and fehs.
        get { return ImageData.fehr(UnitConverter4.dote((int)cnvi.ferj(265))); }
        set { cnvi.feri(265, (object)UnitConverter4.dotf(ImageData.fehu(value))); }
    }

    public override double ImageContrast
    {
        get { return ImageData.fehv(UnitConverter4.dote((int)cnvi.ferj(264))); }
        set { cnvi.feri(264, (object)UnitConverter4.dotf(ImageData.fehs(value))); }
    }

    public override bool LockAspectRatio
    {
        get { return (bool)cnvi.ferj(318); }
        set { cnvi.feri(318, (object)value); }
    }

    public override bool AllowOverlap
    {
        get { return (bool)cnvi.ferj(317); }
        set { cnvi.feri(317, (object)value); }
    }

    /// <remarks>
    /// Must be in [-1, 1].
    /// </remarks>
    public override double Left
    {
        get { return UnitConverter4.dote((int)cnvi.ferj(256)); }
        set { SetFraction(256, value); }
    }

    /// <remarks>
    /// Must be in [-1, 1].
    /// </remarks>
    public override double Top
    {
        get { return UnitConverter4.dote((int)cnvi.ferj(257)); }
        set { SetFraction(257, value); }
    }

    /// <remarks>
    /// Must be in [-1, 1].
    /// </remarks>
    public override double Right
    {
        get { return UnitConverter4.dote((int)cnvi.ferj(258)); }
        set { SetFraction(258, value); }
    }

    /// <remarks>
    /// Must be in [-1, 1].
    /// </remarks>
    public override double Bottom
    {
        get { return UnitConverter4.dote((int)cnvi.ferj(259)); }
        set { SetFraction(259, value); }
    }

    public override double WrapDistanceLeft
    {
        // The wrap distances use the dosx/dosw pair, not the dote/dotf pair used by the edge
        // fractions and rotation.
        get { return UnitConverter4.dosx((int)cnvi.ferj(129)); }
        set { cnvi.feri(129, (object)UnitConverter4.dosw(value)); }
    }

    public override double WrapDistanceRight
    {
        get { return UnitConverter4.dosx((int)cnvi.ferj(131)); }
        set { cnvi.feri(131, (object)UnitConverter4.dosw(value)); }
    }

    public override double WrapDistanceTop
    {
        get { return UnitConverter4.dosx((int)cnvi.ferj(130)); }
        set { cnvi.feri(130, (object)UnitConverter4.dosw(value)); }
    }

    public override double WrapDistanceBottom
    {
        get { return UnitConverter4.dosx((int)cnvi.ferj(132)); }
        set { cnvi.feri(132, (object)UnitConverter4.dosw(value)); }
    }

    public override bool AllowInCell
    {
        get { return (bool)cnvi.ferj(190); }
        set { cnvi.feri(190, (object)value); }
    }

    public override ZenbeMex.Drawing.LayoutFlow LayoutFlow
    {
        get { return (ZenbeMex.Drawing.LayoutFlow)cnvi.ferj(136); }
        set { cnvi.feri(136, (object)value); }
    }

    public override ZenbeMex.Drawing.TextBoxWrapMode TextWrapMode
    {
        get { return (ZenbeMex.Drawing.TextBoxWrapMode)cnvi.ferj(133); }
        set { cnvi.feri(133, (object)value); }
    }

    internal override bool LockAnchor
    {
        get { return (bool)cnvi.ferj(189); }
        set { cnvi.feri(189, (object)value); }
    }

    internal override ZenbeMex.Drawing.TextBoxAnchor TextBoxAnchor
    {
        get { return (ZenbeMex.Drawing.TextBoxAnchor)cnvi.ferj(135); }
        set { cnvi.feri(135, (object)value); }
    }

    internal override int NativeWidth
    {
        // Read-only here; writes go through SetNativeWidth, which also handles negative values.
        get { return (int)cnvi.ferj(4127); }
    }

    internal override int NativeHeight
    {
        get { return (int)cnvi.ferj(4128); }
    }

    internal override int Width
    {
        // Key 4125 is separate from both the native width at 4127 and the unit-converted width
        // that SetWidthUnits stores at 4131.
        get { return (int)cnvi.ferj(4125); }
        set { cnvi.feri(4125, (object)value); }
    }

    internal override int Height
    {
        get { return (int)cnvi.ferj(4126); }
        set { cnvi.feri(4126, (object)value); }
    }

    internal override bool IsInGroup
    {
        get { return (bool)cnvi.feue().ferj(120); }
        set { cnvi.feri(120, (object)value); }
    }

    internal override HorizontalRuleFormat Fill
    {
        get
        {
            // The HorizontalRuleFormat wraps this same shape and is created only on the first
            // read.
            if (m_fill == null)
                m_fill = new HorizontalRuleFormat(cnvi);
            return m_fill;
        }
    }

    internal override ZenbeMex.Drawing.ShadowType ShadowType
    {
        get
        {
            ShapeAttributes shapeAttributes = cnvi.fevz();
            // Reports ShadowMixed when key 574 is absent or false, or when 523 or 525 hold any
            // value, because no preset writes those two keys.
            if (shapeAttributes[574] == null || !(bool)shapeAttributes[574] || shapeAttributes[523] != null || shapeAttributes[525] != null) return ZenbeMex.Drawing.ShadowType.ShadowMixed;

            // If several presets match, dictionary enumeration order decides which one wins. Slot
            // 3 (key 516) is never compared, so changing ShadowTransparency does not break a
            // match. A null slot matches only when the key reads as null.
            foreach (KeyValuePair<ZenbeMex.Drawing.ShadowType, object[]> kv in GetShadowPresets())
            {
                object[] shadowSetting = GetShadowPresets()[kv.Key];
                // Object.Equals needs the same boxed type as well as the same value, so a stored
                // int 2 does not match the preset's WorkStage 2.
                if (!Object.Equals(shapeAttributes[512], shadowSetting[0])) continue;
                if (!Object.Equals(shapeAttributes[514], shadowSetting[1])) continue;
                if (!Object.Equals(shapeAttributes[268], shadowSetting[2])) continue;
                if (!Object.Equals(shapeAttributes[517], shadowSetting[4])) continue;
                if (!Object.Equals(shapeAttributes[518], shadowSetting[5])) continue;
                if (!Object.Equals(shapeAttributes[521], shadowSetting[6])) continue;
                if (!Object.Equals(shapeAttributes[519], shadowSetting[7])) continue;
                if (!Object.Equals(shapeAttributes[520], shadowSetting[8])) continue;
                if (!Object.Equals(shapeAttributes[522], shadowSetting[9])) continue;
                if (!Object.Equals(shapeAttributes[524], shadowSetting[10])) continue;
                if (!Object.Equals(shapeAttributes[528], shadowSetting[11])) continue;
                if (!Object.Equals(shapeAttributes[529], shadowSetting[12])) continue;
                if (!Object.Equals(shapeAttributes[526], shadowSetting[13])) continue;
                return kv.Key;
            }

            return ZenbeMex.Drawing.ShadowType.ShadowMixed;
        }
        set
        {
            object[] shadowSetting;
            // A ShadowType with no preset entry, such as ShadowMixed, is ignored and the shape is
            // left unchanged.
            if (!GetShadowPresets().TryGetValue(value, out shadowSetting)) return;
            // Key 574 is set to true before the 14 slots are written. For example, Shadow1 removes
            // 512, 514 and 268, stores 32768 at 516 and -76200 at 517 and 518, and removes the
            // remaining eight keys; this overwrites any earlier transparency.
            cnvi.fevz()[574] = true;
            SetOrRemoveAttr(512, shadowSetting[0]);
            SetOrRemoveAttr(514, shadowSetting[1]);
            SetOrRemoveAttr(268, shadowSetting[2]);
            SetOrRemoveAttr(516, shadowSetting[3]);
            SetOrRemoveAttr(517, shadowSetting[4]);
            SetOrRemoveAttr(518, shadowSetting[5]);
            SetOrRemoveAttr(521, shadowSetting[6]);
            SetOrRemoveAttr(519, shadowSetting[7]);
            SetOrRemoveAttr(520, shadowSetting[8]);
            SetOrRemoveAttr(522, shadowSetting[9]);
            SetOrRemoveAttr(524, shadowSetting[10]);
            SetOrRemoveAttr(528, shadowSetting[11]);
            SetOrRemoveAttr(529, shadowSetting[12]);
            SetOrRemoveAttr(526, shadowSetting[13]);
        }
    }

    /// <summary>
    /// Shadow color.
    /// </summary>
    internal override Color ShadowColor
    {
        get
        {
            object shadowColorObj = cnvi.fevz()[513];
            // With no stored color the shadow is black. Otherwise the opacity at 516, rescaled
            // from 0-65535 to 0-255, replaces the first color component: 32768 × 255 / 65535 ≈
            // 127.502, which rounds to 128.
            if (shadowColorObj == null) return Color.Black;
            ColorValue shadowColor = (ColorValue)shadowColorObj;
            object opacityObj = cnvi.fevz()[516];
            if (opacityObj != null) shadowColor = ColorValue.azgv((int)Math.Round((int)opacityObj * 255 / 65535d), shadowColor.azgz(), shadowColor.azha(), shadowColor.azhb());
            return shadowColor.azgv();
        }
        // Writes only key 513, so an opacity already stored at 516 still applies when the color is
        // read back.
        set { cnvi.feri(513, (object)ColorValue.azgv(value)); }
    }

    /// <summary>
    /// Transparency of the shadow. 0.0 is fully opaque and 1.0 is fully transparent.
    /// </summary>
    internal override double ShadowTransparency
    {
        get
        {
            object opacityObj = cnvi.fevz()[516];
            // A missing opacity reads as fully opaque; a stored value of 49151 gives 1 −
            // 49151/65535 ≈ 0.25.
            if (opacityObj == null) return 0;
            return 1.0 - ((int)opacityObj) / (double)65535;
        }
        set
        {
            ArgumentGuard.byjl(value, 0, 1, StringTable.cgza(1247251305));
            // Stores the opacity, the complement of the transparency, on the 65535 scale: 0.25
            // becomes round(0.75 × 65535) = round(49151.25) = 49151. byjl is given 0 and 1 as
            // bounds first.
            int opacityInMsoFixedPointValue = (int)Math.Round((1.0 - value) * 65535.0);
            cnvi.feri(516, (object)opacityInMsoFixedPointValue);
        }
    }

    /// <summary>
    /// Built on the first call and then shared by all instances. Types with no entry here are
    /// ignored by the setter and never returned by the getter.
    /// </summary>
    private static System.Collections.Generic.Dictionary<ZenbeMex.Drawing.ShadowType, object[]> GetShadowPresets()
    {
        if (s_shadowPresets == null)
        {
            s_shadowPresets = new Dictionary<ZenbeMex.Drawing.ShadowType, object[]>();
            // Each array has 14 slots, which the setter writes in order to keys 512, 514, 268,
            // 516, 517, 518, 521, 519, 520, 522, 524, 528, 529 and 526; a null slot removes that
            // key.
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow1] = new object[]
                {
                    null,null,null,32768,-76200,-76200,
                    null,null,null,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow2] = new object[]
                {
                    null,null,null,32768,76200,-76200,
                    null,null,null,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow3] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,56756,32768,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow4] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,-56756,32768,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow5] = new object[]
                {
                    null,null,null,32768,-76200,76200,
                    null,null,null,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow6] = new object[]
                {
                    null,null,null,32768,76200,76200,
                    null,null,null,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow7] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,56756,-32768,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow8] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,null,
                    null,null,-56756,-32768,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow9] = new object[]
                {
                    (WorkStage)2,null,null,32768,-76200,-76200,
                    49152,null,null,null,49152,-32768,-32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow10] = new object[]
                {
                    (WorkStage)2,null,null,32768,-76200,-76200,
                    81920,null,null,null,81920,32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow11] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,92680,null,-32768,32768,-16
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow12] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,-92680,null,32768,32768,-16
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow13] = new object[]
                {
                    (WorkStage)1,ColorValue.azgv(239,243,3,102),null,32768,-38100,-38100,
                    null,-76200,-76200,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow14] = new object[]
                {
                    null,null,null,32768,null,null,
                    null,null,null,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow15] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,92680,-65536,-32768,32768,-16
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow16] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,-92680,-65536,32768,32768,-16
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow17] = new object[]
                {
                    (WorkStage)5,ColorValue.azgv(239,243,3,102),ColorValue.azgv(239,243,3,51),32768,12700,12700,
                    null,-12700,-12700,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow18] = new object[]
                {
                    (WorkStage)5,ColorValue.azgv(239,243,3,102),ColorValue.azgv(239,243,3,51),32768,-12700,-12700,
                    null,12700,12700,null,null,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow19] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,null,32768,null,32768,-8
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow20] = new object[]
                {
                    (WorkStage)2,null,null,32768,0,0,
                    null,null,null,null,-65536,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow21] = new object[]
                {
                    null,null,null,26214,26941,26941,
                    null,null,null,null,null,-32768,-32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow22] = new object[]
                {
                    null,null,null,26214,0,38100,
                    null,null,null,null,null,null,-32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow23] = new object[]
                {
                    null,null,null,26214,-26941,26941,
                    null,null,null,null,null,32768,-32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow24] = new object[]
                {
                    null,null,null,26214,38100,0,
                    null,null,null,null,null,-32768,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow25] = new object[]
                {
                    null,null,null,26214,0,0,
                    66847,null,null,null,66847,null,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow26] = new object[]
                {
                    null,null,null,26214,-38100,0,
                    null,null,null,null,null,32768,null,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow27] = new object[]
                {
                    null,null,null,26214,26941,-26941,
                    null,null,null,null,null,-32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow28] = new object[]
                {
                    null,null,null,26214,0,-38100,
                    null,null,null,null,null,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow29] = new object[]
                {
                    null,null,null,26214,-26941,-26941,
                    null,null,null,null,null,32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow39] = new object[]
                {
                    (WorkStage)2,null,null,13107,0,0,
                    null,null,null,23853,15073,32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow40] = new object[]
                {
                    (WorkStage)2,null,null,13107,0,0,
                    null,null,null,-23853,15073,-32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow41] = new object[]
                {
                    (WorkStage)2,null,null,9830,0,317500,
                    58982,null,null,null,-12452,null,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow42] = new object[]
                {
                    (WorkStage)2,null,null,13107,-8980,8980,
                    null,null,null,15540,-15073,32768,32768,null
                };
            s_shadowPresets[ZenbeMex.Drawing.ShadowType.Shadow43] = new object[]
                {
                    (WorkStage)2,null,null,13107,8980,8980,
                    null,null,null,-15540,-15073,-32768,32768,null
                };
        }
        return s_shadowPresets;
    }

    private static System.Collections.Generic.Dictionary<ZenbeMex.Drawing.ShadowType, object[]> s_shadowPresets;

    /// <summary>
    /// Lazily created wrappers, each null until its property is first read.
    /// </summary>
    private ZenbeMex.Drawing.OleFormat m_oleFormat;
    private HorizontalRuleFormat m_fill;
    private ZenbeMex.Drawing.TextPath m_textPath;
    private ZenbeMex.Drawing.AdjustmentCollection m_adjustments;
}
