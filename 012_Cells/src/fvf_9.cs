/*
 * PartOptions and ShapeElement keep settings in fields reached through paired getter and setter
 * methods, and ToggleAttribute carries a single bool. PartOptions is a SaveOptions that starts
 * with the Xml format and with visible and enabled set, and it clones itself with its own copy of
 * the offset array. ShapeElement stores position, extent and margins as raw integers converted
 * through UnitConverter3. It also holds fill and line colors, plus a text format, geometry and
 * link that are created only when first needed. Position and extent setters record what was set as
 * bits in FlagBits, which the unit setters check before filling in defaults. Copying, equality and
 * hashing split the fields into a layout group and a details group.
 */
using System;
using System.Diagnostics;
using System.Drawing;

internal sealed class PartOptions : SaveOptions
{
    internal int[] OffsetList;
    internal bool VisibleFlag;
    CellRange6 kind = CellRange6.bhlv;
    internal bool LockedFlag;
    internal string LabelText;
    internal bool PinnedFlag;
    internal bool EnabledFlag = true;
    internal bool CompressedFlag;
    public PartOptions()
    {
        // barr is a SaveOptions field; every new PartOptions starts out with the Xml document
        // format.
        barr = DocumentFormat.Xml;
        VisibleFlag = true;
    }
    internal override SaveOptions Clone()
    {
        // Copies the current field values into the clone.
        PartOptions copy = (PartOptions)this.MemberwiseClone();
        // MemberwiseClone leaves both objects pointing at one array, so it is cloned here; a null
        // list stays null, and LabelText is still shared, which is harmless for an immutable
        // string.
        if (this.OffsetList != null) copy.OffsetList = (int[])this.OffsetList.Clone();
        return copy;
    }

    /// <summary>
    /// Returns the stored array itself, so a caller that edits its elements changes this instance.
    /// </summary>
    public int[] Offsets()
    {
        return this.OffsetList;
    }
    public void Offsets(int[] value)
    {
        this.OffsetList = value;
    }
    public CellRange6 Kind()
    {
        return this.kind;
    }
    public void Kind(CellRange6 value)
    {
        this.kind = value;
    }
    public bool Visible()
    {
        return this.VisibleFlag;
    }
    public void Visible(bool value)
    {
        this.VisibleFlag = value;
    }
    public string Label()
    {
        return this.LabelText;
    }
    public void Label(string value)
    {
        this.LabelText = value;
    }
    public bool Enabled()
    {
        return this.EnabledFlag;
    }
    public void Enabled(bool value)
    {
        this.EnabledFlag = value;
    }
    public bool Compressed()
    {
        return this.CompressedFlag;
    }
    public void Compressed(bool value)
    {
        this.CompressedFlag = value;
    }
}

internal sealed class ShapeElement
{
    [Tracked]
    object owner;
    internal string Name;
    int posX;
    int posY;
    Anchor2 posUnit;
    int extentX;
    int extentY;
    Anchor2 extentUnit;
    /// <summary>
    /// Bit 1 marks the position unit as set, 2 posX, 4 posY, 16 the extent unit, 32 extentX and 64
    /// extentY; masks 6 and 96 cover each x/y pair.
    /// </summary>
    internal short FlagBits;
    internal CellColor FillStyle;
    internal int LeftMarginRaw;
    internal CellColor LineStyle;
    internal int RightMarginRaw;
    internal string Caption;
    internal int TopMarginRaw;
    internal string Text;
    internal SecretSettings TextFormat;
    internal ShapeGeometry5 Geometry;
    internal string Tag;
    internal Hyperlink Link;
    internal ElementType KindValue = ElementType.Default;

    internal ShapeElement(object owner)
    {
        this.owner = owner;
        this.KindValue = ElementType.Default;
    }
    /// <summary>
    /// Checks run in order and stop at the first hit: non-empty Text, Name or Caption, then
    /// HasExtras, then HasStyle.
    /// </summary>
    internal bool HasContent()
    {
        if (!string.IsNullOrEmpty(Text))
            return true;
        if (!string.IsNullOrEmpty(Name))
            return true;
        if (!string.IsNullOrEmpty(Caption))
            return true;
        if (HasExtras())
            return true;
        if (HasStyle())
            return true;
        return false;
    }

    /// <summary>
    /// A Workbook owner is returned directly and an IFillOwner supplies its aggn; any other owner,
    /// including null, gives null.
    /// </summary>
    internal Workbook GetSource()
    {
        if (this.owner is Workbook)
        {
            return (Workbook)this.owner;
        }
        else if (this.owner is IFillOwner)
        {
            return ((IFillOwner)owner).aggn;
        }
        return null;
    }
    public double PosX()
    {
        return UnitConverter3.mtd(this.PosXRaw());
    }
    public void PosX(double value)
    {
        // EnsureDefaults first makes sure TextFormat and Geometry exist; a positive value then
        // gets an Absolute unit if none was chosen, and the raw setter stores the converted value
        // and sets bit 2.
        EnsureDefaults();
        this.EnsurePosUnit(value);
        this.PosXRaw(UnitConverter3.mtd(value));
    }
    public double PosY()
    {
        return UnitConverter3.mtd(this.PosYRaw());
    }
    public void PosY(double value)
    {
        EnsureDefaults();
        this.EnsurePosUnit(value);
        // EnsurePosUnit may write 76200 into posY, so the raw store has to follow it or the
        // caller's value would be overwritten.
        this.PosYRaw(UnitConverter3.mtd(value));
    }
    public Anchor2 PosUnit()
    {
        return this.PosUnitValue();
    }
    public void PosUnit(Anchor2 value)
    {
        EnsureDefaults();
        this.PosUnitValue(value);
        // Choosing no unit zeroes both coordinates and clears their bits, so a later unit choice
        // can fill defaults again.
        if (value == Anchor2.None)
        {
            this.posY = (this.posX = 0);
            this.ClearFlag(6);
            return;
        }
        // HasFlag(6) is true if either coordinate was set, so PointConverter.bjwn defaults replace
        // x and y only when neither was; after PosX alone, a unit change keeps the stored values.
        if (!this.HasFlag(6))
        {
            int[] array = PointConverter.bjwn(value);
            this.posX = array[0];
            this.posY = array[1];
        }
    }
    public double ExtentX()
    {
        return UnitConverter3.mtd(this.ExtentXRaw());
    }
    public void ExtentX(double value)
    {
        this.EnsureDefaults();
        this.EnsureExtentUnit(value);
        this.ExtentXRaw(UnitConverter3.mtd(value));
    }
    public double ExtentY()
    {
        return UnitConverter3.mtd(this.ExtentYRaw());
    }
    public void ExtentY(double value)
    {
        EnsureDefaults();
        this.EnsureExtentUnit(value);
        this.ExtentYRaw(UnitConverter3.mtd(value));
    }
    public Anchor2 ExtentUnit()
    {
        return this.ExtentUnitValue();
    }
    public void ExtentUnit(Anchor2 value)
    {
        EnsureDefaults();
        this.ExtentUnitValue(value);
        // Same as PosUnit, with mask 96 covering the extentX and extentY bits.
        if (value == Anchor2.None)
        {
            this.extentY = (this.extentX = 0);
            this.ClearFlag(96);
            return;
        }
        if (!this.HasFlag(96))
        {
            int[] array = PointConverter.bjwn(value);
            this.extentX = array[0];
            this.extentY = array[1];
        }
    }

    /// <summary>
    /// Zero or negative values leave the unit alone. posUnit and posY are written directly rather
    /// than through PosUnitValue and PosYRaw, so bits 1 and 4 stay clear.
    /// </summary>
    void EnsurePosUnit(double requiredWidth)
    {
        if (requiredWidth <= 0.0) { return; }
        if (posUnit == Anchor2.None)
        {
            this.posUnit = Anchor2.Absolute;
            posY = 76200;
        }
    }

    internal int PosXRaw()
    {
        return this.posX;
    }
    internal void PosXRaw(int value)
    {
        this.posX = value;
        this.SetFlag(2);
    }
    internal int PosYRaw()
    {
        return this.posY;
    }
    internal void PosYRaw(int value)
    {
        this.posY = value;
        this.SetFlag(4);
    }
    internal Anchor2 PosUnitValue()
    {
        return this.posUnit;
    }
    internal void PosUnitValue(Anchor2 value)
    {
        this.posUnit = value;
        this.SetFlag(1);
    }

    /// <summary>
    /// Mirrors EnsurePosUnit for the extent, again leaving bits 16 and 64 clear.
    /// </summary>
    void EnsureExtentUnit(double requiredheight)
    {
        if (requiredheight <= 0) { return; }
        if (extentUnit == Anchor2.None)
        {
            extentUnit = Anchor2.Absolute;
            extentY = 76200;
        }
    }

    internal int ExtentXRaw()
    {
        return this.extentX;
    }
    internal void ExtentXRaw(int value)
    {
        this.extentX = value;
        this.SetFlag(32);
    }
    internal int ExtentYRaw()
    {
        return this.extentY;
    }
    internal void ExtentYRaw(int value)
    {
        this.extentY = value;
        this.SetFlag(64);
    }
    internal Anchor2 ExtentUnitValue()
    {
        return this.extentUnit;
    }
    internal void ExtentUnitValue(Anchor2 value)
    {
        this.extentUnit = value;
        this.SetFlag(16);
    }
    internal bool HasFlag(int mask)
    {
        return (this.FlagBits & mask) != 0;
    }
    internal void SetFlag(int mask)
    {
        this.FlagBits |= (short)mask;
    }
    internal void ClearFlag(int mask)
    {
        // The mask is inverted before the cast; for ClearFlag(6), ~6 keeps every bit except 2 and
        // 4.
        this.FlagBits &= (short)~mask;
    }
    internal void ResetFlags()
    {
        this.FlagBits = 0;
    }
    public ElementType ElementKind()
    {
        return this.KindValue;
    }
    public void ElementKind(ElementType value)
    {
        this.KindValue = value;
        // EnsureDefaults runs after the kind is stored, so any kind change also creates TextFormat
        // and Geometry if they are missing.
        this.EnsureDefaults();
    }
    public Fill3 FillPaint()
    {
        // The black fallback is built on each call and not stored, so reading the fill does not
        // make HasStyle true.
        if (this.FillStyle == null)
        {
            return new Fill3(this.GetSource(), new CellColor(false, ColorModel.Rgb, System.Drawing.Color.Black.ToArgb()));
        }
        return new Fill3(this.GetSource(), this.FillStyle);
    }
    public void FillPaint(Fill3 value)
    {
        // Only the color taken from the given Fill3 is kept, not the Fill3 itself.
        this.FillStyle = value.bvpp;
        this.EnsureDefaults();
    }
    public double LeftMargin()
    {
        return UnitConverter3.mtd(this.LeftMarginRaw);
    }
    public void LeftMargin(double value)
    {
        // Margins are stored straight into their raw fields; no FlagBits bit tracks them.
        this.LeftMarginRaw = UnitConverter3.mtd(value);
        this.EnsureDefaults();
    }
    public Fill3 LinePaint()
    {
        if (this.LineStyle == null)
        {
            return new Fill3(this.GetSource(), new CellColor(false, ColorModel.Rgb, System.Drawing.Color.Black.ToArgb()));
        }
        return new Fill3(this.GetSource(), this.LineStyle);
    }
    public void LinePaint(Fill3 value)
    {
        this.LineStyle = value.bvpp;
        this.EnsureDefaults();
    }
    public double RightMargin()
    {
        return UnitConverter3.mtd(this.RightMarginRaw);
    }
    public void RightMargin(double value)
    {
        this.RightMarginRaw = UnitConverter3.mtd(value);
        this.EnsureDefaults();
    }
    public double TopMargin()
    {
        return UnitConverter3.mtd(this.TopMarginRaw);
    }
    public void TopMargin(double value)
    {
        this.TopMarginRaw = UnitConverter3.mtd(value);
        this.EnsureDefaults();
    }


    internal void CopyCore(ShapeElement src, CopyContext d)
    {
        // Name is copied first, and the remaining layout fields are copied only when the copied
        // Name is null.
        Name = src.Name;
        if (Name == null)
        {
            TopMarginRaw = src.TopMarginRaw;
            Caption = src.Caption;
            LeftMarginRaw = src.LeftMarginRaw;
            RightMarginRaw = src.RightMarginRaw;
            if (src.FillStyle != null)
            {
                // The color goes into a fresh CellColor filled by anis rather than reusing the
                // source's instance.
                FillStyle = new CellColor(true); ;
                FillStyle.anis(src.FillStyle);
            }
            if (src.LineStyle != null)
            {
                LineStyle = new CellColor(true);
                LineStyle.anis(src.LineStyle);
            }
            KindValue = src.KindValue;
            // Extent and position fields are assigned directly, not through the raw setters, so
            // this element's FlagBits is left as it was.
            extentY = src.extentY;
            extentUnit = src.extentUnit;
            extentX = src.extentX;
            posY = src.posY;
            posUnit = src.posUnit;
            posX = src.posX;
        }
    }

    internal bool HasExtras()
    {
        // TextFormat counts only with nonzero Options, Geometry only when its orientation is not
        // None, and any Link counts.
        if (this.TextFormat != null && this.TextFormat.Options != 0) return true;
        if (this.Geometry != null && Geometry.bhjg() != ValueKind8.None) return true;
        if (Link != null) return true;
        return false;
    }

    internal bool HasStyle()
    {
        // Zero margins, the Default kind, None units and null colors are the untouched state;
        // anything else counts as style.
        if (this.TopMarginRaw != 0) return true;
        if (this.RightMarginRaw != 0) return true;
        if (this.LeftMarginRaw != 0) return true;

        if (this.KindValue != ElementType.Default) return true;
        if (this.extentUnit != Anchor2.None) return true;
        if (this.posUnit != Anchor2.None) return true;

        if (this.LineStyle != null) return true;
        if (this.FillStyle != null) return true;

        return false;
    }

    /// <summary>
    /// Covers the fields CopyCore copies except Name, which is not compared.
    /// </summary>
    internal bool SameLayout(ShapeElement src)
    {
        if (this.TopMarginRaw != src.TopMarginRaw) return false;
        if (this.Caption != src.Caption) return false;
        if (this.LeftMarginRaw != src.LeftMarginRaw) return false;
        if (this.RightMarginRaw != src.RightMarginRaw) return false;

        // Two null colors match, one null color is a mismatch, and two present colors are compared
        // with anim.
        if (this.FillStyle != null || src.FillStyle != null)
        {
            if (this.FillStyle == null || src.FillStyle == null) return false;
            if (!this.FillStyle.anim(src.FillStyle)) return false;
        }
        if (this.LineStyle != null || src.LineStyle != null)
        {
            if (this.LineStyle == null || src.LineStyle == null) return false;
            if (!this.LineStyle.anim(src.LineStyle)) return false;
        }

        if (this.KindValue != src.KindValue) return false;
        if (this.extentY != src.extentY) return false;
        if (this.extentX != src.extentX) return false;
        if (this.extentUnit != src.extentUnit) return false;
        if (this.posY != src.posY) return false;
        if (this.posX != src.posX) return false;
        if (this.posUnit != src.posUnit) return false;

        return true;
    }

    /// <summary>
    /// Only missing objects are created; an existing TextFormat or Geometry keeps its settings.
    /// Geometry orientation is set through the same bhjh call that Orientation uses.
    /// </summary>
    void EnsureDefaults()
    {
        if (TextFormat == null) { EnsureTextFormat().SetAlgorithm(KeyAlgorithm.None); }
        if (Geometry == null)
        {
            EnsureGeometry().bhjh(ValueKind8.Horizontal);
            EnsureGeometry().bhjh(Visibility.Default);
        }
    }
    public double PaddingLeft()
    {
        // Returns 0 without creating Geometry, unlike the setters.
        if (Geometry == null) return 0f;
        return UnitConverter3.mtf(Geometry.bhjl());
    }
    public void GeometryIndent(double value)
    {
        EnsureDefaults();
        EnsureGeometry().bhji(UnitConverter3.mti(value));
    }
    public ValueKind8 Orientation()
    {
        if (Geometry == null)
        {
            return ValueKind8.None;
        }
        return Geometry.bhjg();
    }
    public void Orientation(ValueKind8 value)
    {
        EnsureDefaults();
        EnsureGeometry().bhjh(value);
    }
    public Visibility Alignment()
    {
        if (Geometry == null)
        {
            return Visibility.Default;
        }
        return Geometry.bhji();
    }
    public void Alignment(Visibility value)
    {
        EnsureDefaults();
        EnsureGeometry().bhjh(value);
    }
    public double PaddingLeft2()
    {
        if (TextFormat == null) return 0;
        return UnitConverter3.mtf(TextFormat.GetKeyLength());
    }
    public void Spacing(double value)
    {
        EnsureDefaults();
        EnsureTextFormat().SetKeyLength(UnitConverter3.mti(value));
    }
    public double PaddingRight()
    {
        // Reading goes through EnsureTextFormat, so even this getter creates a TextFormat when
        // none exists.
        return UnitConverter3.mtf(EnsureTextFormat().GetParallelism());
    }
    public void PaddingLeft(double value)
    {
        EnsureTextFormat().SetParallelism(UnitConverter3.mti(value));
    }
    public double PaddingTop()
    {
        return UnitConverter3.mtf(EnsureTextFormat().GetRounds());
    }
    public void PaddingRight(double value)
    {
        EnsureTextFormat().SetRounds(UnitConverter3.mti(value));
    }
    public double PaddingBottom()
    {
        return UnitConverter3.mtf(EnsureTextFormat().GetMemoryCost());
    }
    public void PaddingTop(double value)
    {
        EnsureTextFormat().SetMemoryCost(UnitConverter3.mti(value));
    }
    public KeyAlgorithm Separator()
    {
        // The algorithm is reported only when TextFormat exists and option bit 1 is set; otherwise
        // the answer is None.
        if (TextFormat == null || !TextFormat.HasOption(1)) return KeyAlgorithm.None;
        return TextFormat.GetAlgorithm();
    }
    public void Separator(KeyAlgorithm value)
    {
        // Reset runs before SetAlgorithm, so the new algorithm is applied after the reset.
        EnsureTextFormat().Reset(value);
        EnsureTextFormat().SetAlgorithm(value);
    }
    /// <summary>
    /// Each Ensure method creates its object on first use and afterward returns the same stored
    /// instance.
    /// </summary>
    internal SecretSettings EnsureTextFormat()
    {
        if (this.TextFormat == null) this.TextFormat = new SecretSettings();
        return this.TextFormat;
    }
    internal ShapeGeometry5 EnsureGeometry()
    {
        if (this.Geometry == null) this.Geometry = new ShapeGeometry5();
        return this.Geometry;
    }
    internal Hyperlink EnsureLink()
    {
        if (this.Link == null) this.Link = new Hyperlink();
        return this.Link;
    }

    /// <summary>
    /// Text is copied first, and Link, Geometry, TextFormat and Tag are copied only when the copied
    /// Text is null; each object is rebuilt as a new instance filled from the source.
    /// </summary>
    internal void CopyText(ShapeElement src, CopyContext d)
    {
        Text = src.Text;
        if (this.Text == null)
        {
            if (src.Link != null)
            {
                Link = new Hyperlink();
                EnsureLink().bxqe(src.Link);
            }
            if (src.Geometry != null)
            {
                Geometry = new ShapeGeometry5();
                Geometry.bhjh(src.Geometry);
            }
            if (src.TextFormat != null)
            {
                TextFormat = new SecretSettings();
                TextFormat.CopyFrom(src.TextFormat);
            }
            Tag = src.Tag;
        }

    }

    /// <summary>
    /// Link, Geometry and TextFormat follow one rule: both absent matches, one absent fails, and
    /// both present must pass their own comparison. Tag is compared last by string value.
    /// </summary>
    internal bool SameDetails(ShapeElement src)
    {
        if (this.Link != null || src.Link != null)
        {
            if (this.Link != null && src.Link != null)
            {
                if (!Link.bxqf(src.Link))
                    return false;
            }
            else
            {
                return false;
            }
        }
        if (this.Geometry != null || src.Geometry != null)
        {
            if (this.Geometry != null && src.Geometry != null)
            {
                if (!this.Geometry.bhjg(src.Geometry))
                    return false;
            }
            else
            {
                return false;
            }
        }
        if (this.TextFormat != null || src.TextFormat != null)
        {
            if (this.TextFormat != null && src.TextFormat != null)
            {
                if (!this.TextFormat.Matches(src.TextFormat))
                    return false;
            }
            else
            {
                return false;
            }
        }
        if (this.Tag != src.Tag)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// CopyText runs before CopyCore; each one decides on its own group from the source's Text and
    /// Name respectively.
    /// </summary>
    internal void CopyFrom(ShapeElement src, CopyContext d)
    {
        CopyText(src, d);
        CopyCore(src, d);
    }

    /// <summary>
    /// The hash is built from fields that Equals compares by value, so equal elements hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            // Multiply-by-31 folding, where overflow wraps inside unchecked. For example,
            // TopMarginRaw 2 and LeftMarginRaw 3 give 2*31+3 = 65 before the next field. Colors,
            // units and the lazily created objects are left out, which only widens collisions.
            int h = TopMarginRaw;
            h = h * 31 + LeftMarginRaw;
            h = h * 31 + RightMarginRaw;
            h = h * 31 + posX;
            h = h * 31 + posY;
            h = h * 31 + extentX;
            h = h * 31 + extentY;
            h = h * 31 + KindValue.GetHashCode();
            h = h * 31 + (Caption == null ? 0 : Caption.GetHashCode());
            h = h * 31 + (Tag == null ? 0 : Tag.GetHashCode());
            return h;
        }
    }
    public override bool Equals(Object obj)
    {
        if (obj == null) return false;
        // A non-ShapeElement is never equal.
        ShapeElement obj1 = obj as ShapeElement;
        if (obj1 == null) return false;
        // Name, Text, FlagBits and owner are in neither comparison, so elements that differ only
        // there are equal.
        if (!obj1.SameLayout(this))
            return false;
        if (!obj1.SameDetails(this))
            return false;
        return true;
    }
}

/// <summary>
/// Marks a constructor, method or property with one bool; it can be applied at most once and is
/// inherited by overrides.
/// </summary>
[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
internal sealed class ToggleAttribute : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public readonly bool IsEnabled;
    public ToggleAttribute(bool enabled)
    {
        IsEnabled = enabled;
    }
}
