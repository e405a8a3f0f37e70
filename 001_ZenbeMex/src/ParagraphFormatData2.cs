/*
 * Holds paragraph formatting as integer-keyed properties on top of ColumnPropertySource, with one
 * shared static instance, DefaultValues, supplying defaults through DefaultStore. Typed getter and
 * setter pairs each map onto one key: most getters read through GetValueOrDefault, so an unset key
 * yields a default, while setters store through SetValue. Line spacing and frame height each keep
 * two fields in one composite object, which setters edit in place through GetValueForWrite. Frame
 * helpers test key presence, compare frame parameters and clear frame keys. The ILegacyCollection
 * members route the legacy interface onto the same store, and FixupAfterRead adjusts list-related
 * indents after a read.
 */
using System;

using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Drawing;

/// <summary>
/// Paragraph formatting.
/// </summary>
internal sealed class ParagraphFormatData2 : ColumnPropertySource, ILegacyCollection
{
    /// <summary>
    /// Keys that ResetFrameProperties removes; keys outside this list, such as 1585, 1592 to 1595,
    /// 1660 and 1670, keep their values through a reset.
    /// </summary>
    internal static readonly int[] ClearableKeys = { 1440, 1450, 1290, 1300, 1292, 1302, 1310, 1430, 1320, 
                                1330, 1340, 1480, 1500, 1490, 1520 };

    /// <summary>
    /// The six border keys, in the same order as the entries added to BorderIdByType, from Top to
    /// Vertical.
    /// </summary>
    internal static readonly int[] BorderKeys = { 1350, 1360, 1370, 1380, 1390, 1400 };

    /// <summary>
    /// Maps each BorderType to its border key; filled once in the static constructor, where
    /// SortedList.Add would throw if a type were added twice.
    /// </summary>
    internal static readonly System.Collections.Generic.SortedList<BorderType, int> BorderIdByType =
        new System.Collections.Generic.SortedList<BorderType, int>();

    /// <summary>
    /// Builds the shared default store once per type; DefaultStore returns this instance, and
    /// GetDefaultValue reads from it directly.
    /// </summary>
    static ParagraphFormatData2()
    {
        DefaultValues = new ParagraphFormatData2();
        DefaultValues.Put(1000, 0);
        DefaultValues.Put(1020, ParagraphAlignment.Left);
        DefaultValues.Put(1022, false);
        DefaultValues.Put(1030, false);
        DefaultValues.Put(1040, false);
        DefaultValues.Put(1050, false);
        DefaultValues.Put(1060, false);
        DefaultValues.Put(1130, false);
        DefaultValues.Put(1410, false);
        DefaultValues.Put(1470, true);
        DefaultValues.Put(1145, false);
        DefaultValues.Put(1070, true);
        DefaultValues.Put(1080, true);
        DefaultValues.Put(1090, true);
        DefaultValues.Put(1100, false);
        DefaultValues.Put(1240, true);
        DefaultValues.Put(1250, true);
        DefaultValues.Put(1270, true);
        DefaultValues.Put(1510, BaselineAlignment.Auto);
        DefaultValues.Put(1260, true);
        DefaultValues.Put(1560, false);
        DefaultValues.Put(1580, 0);
        DefaultValues.Put(1110, 0);
        DefaultValues.Put(1120, 0);
        DefaultValues.Put(1280, OutlineLevel.BodyText);
        DefaultValues.Put(1160, 0);
        DefaultValues.Put(1150, 0);
        DefaultValues.Put(1170, 0);
        DefaultValues.Put(1210, false);
        DefaultValues.Put(1230, false);
        DefaultValues.Put(1200, 0);
        DefaultValues.Put(1220, 0);
        DefaultValues.Put(1205, 0);
        DefaultValues.Put(1225, 0);
        DefaultValues.Put(1165, 0);
        DefaultValues.Put(1155, 0);
        DefaultValues.Put(1175, 0);
        // Reference-typed defaults start here: a tab stop collection, six Border objects (one per
        // key in BorderKeys), and a Shading.
        DefaultValues.Put(1140, new TabStopCollection());
        DefaultValues.Put(1350, new Border());
        DefaultValues.Put(1360, new Border());
        DefaultValues.Put(1370, new Border());
        DefaultValues.Put(1380, new Border());
        DefaultValues.Put(1390, new Border());
        DefaultValues.Put(1400, new Border());
        DefaultValues.Put(1460, new Shading());
        DefaultValues.Put(1310, 0);
        // Frame height defaults to an automatic rule with height 0; GetRowHeight and GetHeightRule
        // both read this one HeightSpec.
        DefaultValues.Put(1430, new HeightSpec(HeightRule.Auto, 0));
        DefaultValues.Put(1292, 0);
        DefaultValues.Put(1302, 0);
        DefaultValues.Put(1290, HorizontalAlignment.None);
        DefaultValues.Put(1300, VerticalAlignment.None);
        DefaultValues.Put(1520, false);
        DefaultValues.Put(1320, RelativeHorizontalPosition.Column);
        DefaultValues.Put(1330, RelativeVerticalPosition.Margin);
        DefaultValues.Put(1340, WrapType.Inline);
        DefaultValues.Put(1500, 0);
        DefaultValues.Put(1490, 0);
        DefaultValues.Put(1450, 0);
        DefaultValues.Put(1440, DropCapPosition.None);
        DefaultValues.Put(1480, TextOrientation.Horizontal);
        DefaultValues.Put(1660, false);
        DefaultValues.Put(1585, 0);
        DefaultValues.Put(1590, LineDisplayMode.None);
        DefaultValues.Put(1592, 0);
        DefaultValues.Put(1593, 0);
        DefaultValues.Put(1594, 0);
        DefaultValues.Put(1595, 0);
        // Line spacing defaults to 240 with the Multiple rule; GetLineSpacing and
        // GetLineSpacingRule read the two halves of this one LineSpacing2.
        DefaultValues.Put(1650, new LineSpacing2(240, LineSpacingRule.Multiple));
        DefaultValues.Put(1610, ParagraphAlignment.Left);
        DefaultValues.Put(1640, 0);
        DefaultValues.Put(1620, 0);
        DefaultValues.Put(1630, 0);
        DefaultValues.Put(1670, false);

        // Each type maps to the key at the same position in BorderKeys.
        BorderIdByType.Add(BorderType.Top, 1350);
        BorderIdByType.Add(BorderType.Left, 1360);
        BorderIdByType.Add(BorderType.Bottom, 1370);
        BorderIdByType.Add(BorderType.Right, 1380);
        BorderIdByType.Add(BorderType.Horizontal, 1390);
        BorderIdByType.Add(BorderType.Vertical, 1400);
    }

    public ParagraphFormatData2() : base()
    {
    }

    /// <summary>
    /// Only called from reader, handles special case where numbering level is inherited.
    /// </summary>
    internal override void FixupAfterRead()
    {
        // Special cases where indent is inherited from a list.
        if (IsListIdOverridden())
            this.Remove(1160);

        // Same test as the line above, now for end indent key 1170; with no parent style, or a
        // style that stores no list id, IsListIdOverridden is false and both indents stay.
        if (IsListIdOverridden())
            this.Remove(1170);

        // Runs after the removals, passing key 1000 and InheritedKeys (key 1125) to the base
        // class's ApplyInheritedValue.
        this.ApplyInheritedValue(1000, InheritedKeys);
    }

    /// <summary>
    /// Depth lives under key 1000, defaults to 0, and is the key IsDepthOverriddenFromStyle
    /// compares against the parent style.
    /// </summary>
    internal int GetDepth()
    {
        return (int)this.GetValueOrDefault(1000);
    }
    internal void SetDepth(int value)
    {
        this.SetValue(1000, value);
    }

    /// <summary>
    /// Gets or sets alignment of the paragraph.
    /// </summary>
    internal ParagraphAlignment GetAlignment()
    {
        return (ParagraphAlignment)this.GetValueOrDefault(1020);
    }
    internal void SetAlignment(ParagraphAlignment value)
    {
        this.SetValue(1020, value);
    }

    internal bool GetKeepTogether()
    {
        return (bool)this.GetValueOrDefault(1022);
    }
    internal void SetKeepTogether(bool value)
    {
        this.SetValue(1022, value);
    }

    internal bool GetKeepWithNext()
    {
        return (bool)this.GetValueOrDefault(1030);
    }
    internal void SetKeepWithNext(bool value)
    {
        this.SetValue(1030, value);
    }

    internal bool GetWidowControl()
    {
        return (bool)this.GetValueOrDefault(1040);
    }
    internal void SetWidowControl(bool value)
    {
        this.SetValue(1040, value);
    }

    internal bool GetPageBreakBefore()
    {
        return (bool)this.GetValueOrDefault(1050);
    }
    internal void SetPageBreakBefore(bool value)
    {
        this.SetValue(1050, value);
    }

    internal bool GetSuppressLineNumbers()
    {
        return (bool)this.GetValueOrDefault(1060);
    }
    internal void SetSuppressLineNumbers(bool value)
    {
        this.SetValue(1060, value);
    }

    internal bool GetAllowAutoSpace()
    {
        return (bool)this.GetValueOrDefault(1070);
    }
    internal void SetAllowAutoSpace(bool value)
    {
        this.SetValue(1070, value);
    }

    internal bool GetBidi()
    {
        return (bool)this.GetValueOrDefault(1080);
    }
    internal void SetBidi(bool value)
    {
        this.SetValue(1080, value);
    }

    internal bool GetHidden()
    {
        return (bool)this.GetValueOrDefault(1090);
    }
    internal void SetHidden(bool value)
    {
        this.SetValue(1090, value);
    }

    internal bool GetSnapToGrid()
    {
        return (bool)this.GetValueOrDefault(1100);
    }
    internal void SetSnapToGrid(bool value)
    {
        this.SetValue(1100, value);
    }

    internal int GetListLevelNumber()
    {
        return (int)this.GetValueOrDefault(1110);
    }
    internal void SetListLevelNumber(int value)
    {
        // The stored level is whatever ListLevel.NormalizeLevel returns, so GetListLevelNumber may
        // read back a different value than was passed in.
        value = ListLevel.NormalizeLevel(value);
        this.SetValue(1110, value);
    }

    internal int GetListId()
    {
        return (int)this.GetValueOrDefault(1120);
    }
    internal void SetListId(int value)
    {
        this.SetValue(1120, value);
    }

    internal bool HasNoList()
    {
        // True only when key 1120 is stored explicitly as 0. An unset key also reads as 0 through
        // the default but returns false here: a fresh instance gives false, while SetListId(0)
        // makes it true.
        return HasKey(1120) && GetListId() == 0;
    }

    internal FontBuilder GetListTemplate()
    {
        // Key 1125 has no entry in DefaultValues and is read with plain GetValue; HasListTemplate
        // and EnsureListTemplate treat a null result as having no template.
        return (FontBuilder)this.GetValue(1125);
    }

    internal void SetListTemplate(FontBuilder value)
    {
        this.SetValue(1125, value);
    }

    internal bool HasListTemplate()
    {
        return this.GetListTemplate() != null;
    }

    internal bool GetContextualSpacing()
    {
        return (bool)this.GetValueOrDefault(1130);
    }
    internal void SetContextualSpacing(bool value)
    {
        this.SetValue(1130, value);
    }

    /// <summary>
    /// Custom tab stops specification.
    /// </summary>
    internal TabStopCollection GetTabStops()
    {
        // Read with GetValue rather than GetValueOrDefault, so the result can be null, which
        // ClearTabStops checks for.
        return (TabStopCollection)this.GetValue(1140);
    }
    internal void SetTabStops(TabStopCollection value)
    {
        this.SetValue(1140, value);
    }

    internal int GetIndentStart()
    {
        return (int)this.GetValueOrDefault(1160);
    }
    internal void SetIndentStart(int value)
    {
        this.SetValue(1160, value);
    }

    internal int GetIndentEnd()
    {
        return (int)this.GetValueOrDefault(1170);
    }
    internal void SetIndentEnd(int value)
    {
        this.SetValue(1170, value);
    }

    internal int GetFirstLineIndent()
    {
        return (int)this.GetValueOrDefault(1150);
    }
    internal void SetFirstLineIndent(int value)
    {
        this.SetValue(1150, value);
    }

    /// <summary>
    /// Specifies line spacing of the paragraph.
    /// </summary>
    internal int GetLineSpacing()
    {
        // Spacing comes from the LineSpacing2 under key 1650, which is 240 from the defaults when
        // nothing else is stored.
        return ((LineSpacing2)this.GetValueOrDefault(1650)).GetSpacing();
    }
    /// <summary>
    /// Changes only the spacing inside the LineSpacing2 returned by GetValueForWrite for key 1650;
    /// the rule in that same object is left untouched.
    /// </summary>
    internal void SetLineSpacing(int value)
    {
        ((LineSpacing2)this.GetValueForWrite(1650)).SetSpacing(value);
    }

    /// <summary>
    /// Specifies line spacing rule of the paragraph.
    /// </summary>
    internal LineSpacingRule GetLineSpacingRule()
    {
        return ((LineSpacing2)this.GetValueOrDefault(1650)).GetRule();
    }
    /// <summary>
    /// Edits only the rule of that same LineSpacing2 object, leaving its spacing value as it was.
    /// </summary>
    internal void SetLineSpacingRule(LineSpacingRule value)
    {
        ((LineSpacing2)this.GetValueForWrite(1650)).SetRule(value);
    }

    /// <summary>
    /// Specifies space before the paragraph.
    /// </summary>
    internal int GetSpaceBefore()
    {
        return (int)this.GetValueOrDefault(1200);
    }
    internal void SetSpaceBefore(int value)
    {
        this.SetValue(1200, value);
    }

    internal bool GetSuppressHyphenation()
    {
        return (bool)this.GetValueOrDefault(1210);
    }
    internal void SetSuppressHyphenation(bool value)
    {
        this.SetValue(1210, value);
    }

    /// <summary>
    /// Specifies space after the paragraph.
    /// </summary>
    internal int GetSpaceAfter()
    {
        return (int)this.GetValueOrDefault(1220);
    }
    internal void SetSpaceAfter(int value)
    {
        this.SetValue(1220, value);
    }

    internal bool GetMirrorIndents()
    {
        return (bool)this.GetValueOrDefault(1230);
    }
    internal void SetMirrorIndents(bool value)
    {
        this.SetValue(1230, value);
    }

    /// <summary>
    /// Specifies outline level of the paragraph.
    /// </summary>
    internal OutlineLevel GetOutlineLevel()
    {
        return (OutlineLevel)this.GetValueOrDefault(1280);
    }
    internal void SetOutlineLevel(OutlineLevel value)
    {
        this.SetValue(1280, value);
    }

    /// <summary>
    /// Has methods test only whether the key is stored on this instance, not its value, so an
    /// explicitly stored None still counts as present.
    /// </summary>
    internal bool HasHorizontalAlignment()
    {
        return this.HasKey(1290);
    }

    internal HorizontalAlignment GetHorizontalAlignment()
    {
        return (HorizontalAlignment)this.GetValueOrDefault(1290);
    }

    internal void SetHorizontalAlignment(HorizontalAlignment value)
    {
        this.SetValue(1290, value);
    }

    internal bool HasVerticalAlignment()
    {
        return this.HasKey(1300);
    }

    /// <summary>
    /// True if any one of eight frame keys is stored, whatever its value; for example, calling only
    /// SetHorizontalAlignment(HorizontalAlignment.None) already makes this true.
    /// </summary>
    internal bool HasFrameLayout()
    {
        return this.HasRowHeight() || this.HasWrapDistance() || this.HasHorizontalOffset() || this.HasVerticalOffset() ||
            this.HasHorizontalAlignment() || this.HasVerticalAlignment() || this.HasRelativeHorizontalPosition() || this.HasRelativeVerticalPosition();
    }

    internal VerticalAlignment GetVerticalAlignment()
    {
        return (VerticalAlignment)this.GetValueOrDefault(1300);
    }

    internal void SetVerticalAlignment(VerticalAlignment value)
    {
        this.SetValue(1300, value);
    }

    internal int GetHorizontalOffset()
    {
        return (int)this.GetValueOrDefault(1292);
    }

    internal void SetHorizontalOffset(int value)
    {
        this.SetValue(1292, value);
    }

    internal bool HasHorizontalOffset()
    {
        return this.HasKey(1292);
    }

    internal int GetVerticalOffset()
    {
        return (int)this.GetValueOrDefault(1302);
    }

    internal void SetVerticalOffset(int value)
    {
        this.SetValue(1302, value);
    }

    internal bool HasVerticalOffset()
    {
        return this.HasKey(1302);
    }

    internal int GetWrapDistance()
    {
        return (int)this.GetValueOrDefault(1310);
    }

    internal void SetWrapDistance(int value)
    {
        this.SetValue(1310, value);
    }

    internal bool HasWrapDistance()
    {
        return this.HasKey(1310);
    }

    /// <summary>
    /// Height comes from the HeightSpec under key 1430, which is 0 with rule Auto from the
    /// defaults.
    /// </summary>
    internal int GetRowHeight()
    {
        return ((HeightSpec)this.GetValueOrDefault(1430)).GetHeight();
    }

    /// <summary>
    /// Edits the height inside the HeightSpec returned by GetValueForWrite; the height rule held in
    /// that object is not changed.
    /// </summary>
    internal void SetRowHeight(int value)
    {
        ((HeightSpec)this.GetValueForWrite(1430)).SetHeight(value);
    }

    internal HeightRule GetHeightRule()
    {
        return ((HeightSpec)this.GetValueOrDefault(1430)).GetRule();
    }

    internal void SetHeightRule(HeightRule value)
    {
        ((HeightSpec)this.GetValueForWrite(1430)).SetRule(value);
    }

    internal bool HasRowHeight()
    {
        return this.HasKey(1430);
    }

    internal RelativeHorizontalPosition GetRelativeHorizontalPosition()
    {
        return (RelativeHorizontalPosition)this.GetValueOrDefault(1320);
    }

    internal bool HasRelativeHorizontalPosition()
    {
        return this.HasKey(1320);
    }

    internal RelativeVerticalPosition GetRelativeVerticalPosition()
    {
        return (RelativeVerticalPosition)this.GetValueOrDefault(1330);
    }

    internal bool HasRelativeVerticalPosition()
    {
        return this.HasKey(1330);
    }

    internal WrapType GetWrapType()
    {
        return (WrapType)this.GetValueOrDefault(1340);
    }

    internal bool GetSuppressOverlap()
    {
        return (bool)this.GetValueOrDefault(1660);
    }

    internal void SetSuppressOverlap(bool value)
    {
        this.SetValue(1660, value);
    }

    internal Border GetTopBorder()
    {
        return (Border)this.GetValueOrDefault(1350);
    }

    internal void SetTopBorder(Border value)
    {
        this.SetValue(1350, value);
    }

    internal Border GetLeftBorder()
    {
        return (Border)this.GetValueOrDefault(1360);
    }

    internal void SetLeftBorder(Border value)
    {
        this.SetValue(1360, value);
    }

    internal Border GetBottomBorder()
    {
        return (Border)this.GetValueOrDefault(1370);
    }

    internal void SetBottomBorder(Border value)
    {
        this.SetValue(1370, value);
    }

    internal Border GetRightBorder()
    {
        return (Border)this.GetValueOrDefault(1380);
    }

    internal void SetRightBorder(Border value)
    {
        this.SetValue(1380, value);
    }

    internal Border GetHorizontalBorder()
    {
        return (Border)this.GetValueOrDefault(1390);
    }

    internal void SetHorizontalBorder(Border value)
    {
        this.SetValue(1390, value);
    }

    internal Border GetVerticalBorder()
    {
        return (Border)this.GetValueOrDefault(1400);
    }

    internal void SetVerticalBorder(Border value)
    {
        this.SetValue(1400, value);
    }

    internal bool GetSuppressAutoFit()
    {
        return (bool)this.GetValueOrDefault(1410);
    }

    internal void SetSuppressAutoFit(bool value)
    {
        this.SetValue(1410, value);
    }

    internal DropCapPosition GetDropCap()
    {
        return (DropCapPosition)this.GetValueOrDefault(1440);
    }

    internal void SetDropCap(DropCapPosition value)
    {
        this.SetValue(1440, value);
    }

    internal int GetDropCapLines()
    {
        return (int)this.GetValueOrDefault(1450);
    }

    internal void SetDropCapLines(int value)
    {
        this.SetValue(1450, value);
    }

    internal Shading GetShading()
    {
        return (Shading)this.GetValueOrDefault(1460);
    }

    internal void SetShading(Shading value)
    {
        this.SetValue(1460, value);
    }

    internal bool GetKeepLinesFlag()
    {
        return (bool)this.GetValueOrDefault(1470);
    }

    internal void SetKeepLinesFlag(bool value)
    {
        this.SetValue(1470, value);
    }

    internal int GetFrameSpacing()
    {
        return (int)this.GetValueOrDefault(1585);
    }

    internal void SetFrameSpacing(int value)
    {
        this.SetValue(1585, value);
    }

    internal TextOrientation GetTextOrientation()
    {
        return (TextOrientation)this.GetValueOrDefault(1480);
    }

    internal int GetFrameWidth()
    {
        return (int)this.GetValueOrDefault(1500);
    }

    internal int GetFrameHeight()
    {
        return (int)this.GetValueOrDefault(1490);
    }

    internal bool GetFrameOverlap()
    {
        return (bool)this.GetValueOrDefault(1520);
    }

    internal BaselineAlignment GetBaselineAlignment()
    {
        return (BaselineAlignment)this.GetValueOrDefault(1510);
    }
    internal void SetBaselineAlignment(BaselineAlignment value)
    {
        this.SetValue(1510, value);
    }

    internal bool GetAutoSpaceDe()
    {
        return (bool)this.GetValueOrDefault(1560);
    }

    internal void SetAutoSpaceDe(bool value)
    {
        this.SetValue(1560, value);
    }

    internal bool GetIsFrameLocked()
    {
        return (bool)this.GetValueOrDefault(1670);
    }

    internal void SetIsFrameLocked(bool value)
    {
        this.SetValue(1670, value);
    }

    /// <summary>
    /// Border distances use keys 1592 to 1595, which all default to 0 and are not among the
    /// ClearableKeys.
    /// </summary>
    internal int GetBorderDistanceLeft()
    {
        return (int)this.GetValueOrDefault(1594);
    }

    internal int GetBorderDistanceRight()
    {
        return (int)this.GetValueOrDefault(1595);
    }

    internal int GetBorderDistanceTop()
    {
        return (int)this.GetValueOrDefault(1592);
    }

    internal int GetBorderDistanceBottom()
    {
        return (int)this.GetValueOrDefault(1593);
    }



    /// <summary>
    /// Frame detection is handed to FrameFormat.IsFrame with this instance.
    /// </summary>
    internal bool IsFrameFormat()
    {
        return ZenbeMex.FrameFormat.IsFrame(this);
    }

    /// <summary>
    /// Returns true if this object has the same frame parameters as the specified object.
    /// </summary>
    internal bool EqualsFormat(ParagraphFormatData2 other)
    {
        // The other format must not be null, because IsFrameFormat is called on it first. Two
        // non-frame formats count as equal whatever their other values, and a frame never equals a
        // non-frame; the fourteen comparisons below run only when both are frames.
        bool thisIsFrame = this.IsFrameFormat();
        bool prevIsFrame = other.IsFrameFormat();

        if (!thisIsFrame && !prevIsFrame)
            return true;
        if (thisIsFrame != prevIsFrame)
            return false;

        // Each comparison goes through a getter with defaults, so an unset key and an explicitly
        // stored default value compare equal. Borders, shading and border distances play no part.
        if (this.GetRelativeHorizontalPosition() != other.GetRelativeHorizontalPosition())
            return false;
        if (this.GetRelativeVerticalPosition() != other.GetRelativeVerticalPosition())
            return false;
        if (this.GetHorizontalOffset() != other.GetHorizontalOffset())
            return false;
        if (this.GetVerticalOffset() != other.GetVerticalOffset())
            return false;
        if (this.GetHorizontalAlignment() != other.GetHorizontalAlignment())
            return false;
        if (this.GetVerticalAlignment() != other.GetVerticalAlignment())
            return false;
        if (this.GetWrapDistance() != other.GetWrapDistance())
            return false;
        // Row height and height rule are compared separately, though both come from the same
        // HeightSpec under key 1430.
        if (this.GetRowHeight() != other.GetRowHeight())
            return false;
        if (this.GetHeightRule() != other.GetHeightRule())
            return false;
        if (this.GetFrameWidth() != other.GetFrameWidth())
            return false;
        if (this.GetFrameHeight() != other.GetFrameHeight())
            return false;
        if (this.GetWrapType() != other.GetWrapType())
            return false;
        if (this.GetFrameOverlap() != other.GetFrameOverlap())
            return false;
        if (this.GetTextOrientation() != other.GetTextOrientation())
            return false;

        return true;
    }

    internal void ResetFrameProperties()
    {
        // Removing a key makes its getter read the default again; for example, after a reset
        // GetWrapType gives WrapType.Inline and GetDropCap gives DropCapPosition.None.
        foreach (int id in ClearableKeys)
            this.Remove(id);
    }

    internal void ClearTabStops()
    {
        // Empties the stored collection in place rather than removing key 1140; with no stored
        // collection, nothing happens.
        TabStopCollection tabStops = GetTabStops();
        if (tabStops != null)
            tabStops.ClearTabs();
    }

    internal void EnsureListTemplate()
    {
        // Creates a template only when none is stored, so repeated calls keep the first
        // FontBuilder.
        if (this.GetListTemplate() == null)
            this.SetListTemplate(new FontBuilder());
    }

    internal static ParagraphAlignment MirrorAlignment(ParagraphAlignment alignment)
    {
        // Only Left and Right swap; every other alignment is returned unchanged, so mirroring
        // twice gives back the input.
        switch (alignment)
        {
            case ParagraphAlignment.Left: return ParagraphAlignment.Right;
            case ParagraphAlignment.Right: return ParagraphAlignment.Left;
            default: return alignment;
        }
    }

    protected override PropertyMap DefaultStore()
    {
        return DefaultValues;
    }

    /// <summary>
    /// Reads straight from the shared defaults and ignores any instance values; for example,
    /// GetDefaultValue(1650) gives the LineSpacing2 built with 240 and Multiple.
    /// </summary>
    internal static object GetDefaultValue(int key)
    {
        return DefaultValues.GetValueOrDefault(key);
    }

    internal void CopyFrameAlignmentTo(ParagraphFormatData2 target)
    { 
        // Reads this instance and removes keys from the target. A set vertical alignment removes
        // the target's offset key 1302; otherwise a positive vertical offset removes the target's
        // alignment key 1300. For example, alignment None with offset 200 removes 1300 from the
        // target, while None with offset 0 or below leaves the target as it is.
        if (GetVerticalAlignment() != VerticalAlignment.None)
            target.Remove(1302);            
        else if (GetVerticalOffset() > 0)
            target.Remove(1300);

        // Same rule for the horizontal axis: an alignment removes offset key 1292, otherwise a
        // positive offset removes alignment key 1290.
        if (GetHorizontalAlignment() != HorizontalAlignment.None)
            target.Remove(1292);
        else if (GetHorizontalOffset() > 0)            
            target.Remove(1290);
    }

    internal static bool IsValidForFormat(int value, LoadFormat format)
    {
        // Doc accepts any value up to 31679, negatives included; Rtf accepts values from -31681 to
        // 31681; every other format accepts anything. For example, -40000 passes for Doc but fails
        // for Rtf.
        switch (format)
        {
            case LoadFormat.Doc:
                return value <= 31679;
            case LoadFormat.Rtf:
                return Math.Abs(value) <= 31681;
            default:
                return true;
        }
    }

    internal static bool IsListRelatedKey(int key)
    {
        // Recognises exactly four keys: the start and end indents 1160 and 1170, and keys 1165 and
        // 1175.
        switch (key)
        {
            case 1160:
            case 1170:
            case 1165:
            case 1175:
                return true;
            default:
                return false;
        }
    }

    internal bool IsDepthOverriddenFromStyle()
    {
        // Without a parent style the result is false. Otherwise key 1000 is read with
        // GetValueOrDefault on both sides, so when neither side stores it, both read 0 and the
        // result is false.
        if (this.GetParentStyle() == null)
            return false;

        return (int)this.GetValueOrDefault(1000) != (int)this.GetParentStyle().GetParagraphFormatData().GetValueOrDefault(1000);
    }

    internal bool IsListIdOverridden()
    {
        if (this.GetParentStyle() == null)
            return false;

        // The style side uses the raw indexer, with no default, so a style that does not store key
        // 1120 means the list id counts as not overridden.
        object styleValue = this.GetParentStyle().GetParagraphFormatData()[1120];
        if (styleValue == null)
            return false;

        int styleListId = (int)styleValue;
        object ownValue = this[1120];
        // A missing own value counts as 0. Style list id 5 with no own value gives 0 != 5, so
        // true; style list id 0 with no own value gives false.
        return (ownValue != null ? (int)ownValue : 0) != styleListId;
    }

    protected override int StoreVersion
    {
        get { return 2; }
    }

    object ILegacyCollection.GetValue(int key)
    {
        return this.GetValue(key);
    }

    object ILegacyCollection.GetValueForView(int key, RevisionsView view)
    {
        return this.GetRevisionValue(key, view);
    }

    object ILegacyCollection.GetState(int key)
    {
         // Legacy GetState returns the base class default for the key rather than any stored
         // value.
         return this.GetDefault(key);
    }

    object ILegacyCollection.GetLength(int key)
    {
        // Returns the stored value when there is one, and otherwise falls back to GetState, which
        // gives the default.
        object x = this.GetValue(key);
        if (x == null)
            return ((ILegacyCollection)this).GetState(key);
        else
            return x;
    }

    void ILegacyCollection.SetValue(int key, object value)
    {
        this.SetValue(key, value);
    }

    void ILegacyCollection.Discard(int key)
    {
        // Discard removes a single key, while Reset clears the whole store through Clear.
        this.Remove(key);
    }

    void ILegacyCollection.Reset()
    {
        this.Clear();
    }

    /// <summary>
    /// Shared default instance, assigned only in the static constructor and returned by
    /// DefaultStore.
    /// </summary>
    private static readonly ParagraphFormatData2 DefaultValues;
    /// <summary>
    /// Keys passed along with key 1000 to ApplyInheritedValue in FixupAfterRead; the only entry is
    /// the list template key 1125.
    /// </summary>
    static readonly int[] InheritedKeys = { 1125 };

}
