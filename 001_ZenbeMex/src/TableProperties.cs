/*
 * Stores table formatting as integer-keyed entries of a PropertyCollection: each typed property
 * reads or writes one key, and the static mDefaults, built once in the static constructor, is
 * returned as the base definition of every instance. borderKeys groups the six border keys so
 * operations on the whole border set can loop over them. The *Specified properties combine into
 * IsFloating, which HasSamePositioning compares. The cell helpers combine cell and table padding,
 * spacing and border widths into a left offset. The RowNode members give row code the same
 * key-based access.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

/// <summary>
/// Contains attributes used for formatting tables.
/// </summary>
internal sealed class TableProperties : PropertyCollection, RowNode
{
    private static readonly TableProperties mDefaults;
    /// <summary>
    /// Maps each border side to its key and is iterated in BorderType order. HasBorders and the
    /// border getters list the same six keys directly.
    /// </summary>
    internal static readonly SortedList<BorderType, int> borderKeys;

    /// <summary>
    /// mDefaults holds one value per key and is read by GetBaseDefinition and GetDefaultValue. Keys
    /// 5100 and 5106, used by Revision and IndexSet, get no entry here.
    /// </summary>
    static TableProperties()
    {
        borderKeys = new SortedList<BorderType, int>();
        mDefaults = new TableProperties();
        mDefaults.bedf(4050, new Border());
        mDefaults.bedf(4060, new Border());
        mDefaults.bedf(4070, new Border());
        mDefaults.bedf(4080, new Border());
        mDefaults.bedf(4090, new Border());
        mDefaults.bedf(4100, new Border());
        mDefaults.bedf(4330, new Shading());
        // StyleIndex defaults to 11, not 0.
        mDefaults.bedf(4005, 11);
        mDefaults.bedf(4140, TableStyleOptions.Default);
        mDefaults.bedf(4230, PreferredWidth.Auto);
        mDefaults.bedf(4240, false);
        mDefaults.bedf(4340, 0);
        mDefaults.bedf(4251, PreferredWidth.Auto);
        mDefaults.bedf(4250, PreferredWidth.Auto);
        mDefaults.bedf(4260, PreferredWidth.Auto);
        mDefaults.bedf(4261, PreferredWidth.Auto);
        mDefaults.bedf(4010, TableAlignment.Left);
        mDefaults.bedf(4380, false);
        mDefaults.bedf(4300, 0);
        mDefaults.bedf(4310, 0);
        mDefaults.bedf(4020, 0);
        mDefaults.bedf(4320, 0);
        mDefaults.bedf(4290, PreferredWidth.fjaq);
        mDefaults.bedf(4120, new LineSpacing(HeightRule.Auto, 0));
        mDefaults.bedf(4360, true);
        mDefaults.bedf(4040, false);
        mDefaults.bedf(4350, true);
        mDefaults.bedf(4220, 0);
        mDefaults.bedf(4280, 0);
        mDefaults.bedf(4210, 0);
        mDefaults.bedf(4270, 0);
        mDefaults.bedf(4150, RelativeHorizontalPosition.Column);
        mDefaults.bedf(4160, RelativeVerticalPosition.Margin);
        mDefaults.bedf(4170, 0);
        mDefaults.bedf(4190, 0);
        mDefaults.bedf(4180, HorizontalAlignment.None);
        mDefaults.bedf(4200, VerticalAlignment.None);
        mDefaults.bedf(4500, 0);
        mDefaults.bedf(4510, 0);
        mDefaults.bedf(5000, string.Empty);
        mDefaults.bedf(5010, string.Empty);
        mDefaults.bedf(4520, false);
        mDefaults.bedf(5015, 0);
        mDefaults.bedf(5104, 0);
        mDefaults.bedf(5105, 0);
        mDefaults.bedf(5102, 0);
        mDefaults.bedf(5110, 0);
        mDefaults.bedf(5112, false);
        mDefaults.bedf(5108, 0);
        mDefaults.bedf(5109, 0);
        mDefaults.bedf(5101, TableAlignment.Left);
        // borderKeys is filled after mDefaults is built, and nothing before this point reads it.
        borderKeys.Add(BorderType.Top, 4050);
        borderKeys.Add(BorderType.Left, 4060);
        borderKeys.Add(BorderType.Bottom, 4070);
        borderKeys.Add(BorderType.Right, 4080);
        borderKeys.Add(BorderType.Horizontal, 4090);
        borderKeys.Add(BorderType.Vertical, 4100);
    }

    public TableProperties()
    {
    }

    /// <summary>
    /// Creates table formatting with single borders, 100% width and auto fit.
    /// </summary>
    internal static TableProperties GridTable()
    {
        // The result has padding of 108 on both sides, auto fit and a width of 100 percent. All
        // six border keys get a single-line border of width 4 in colour azgt.
        TableProperties result = new TableProperties();
        result.LeftPadding = 108;
        result.RightPadding = 108;
        result.AllowAutoFit = true;
        result.PreferredWidth = PreferredWidth.FromPercent(100.0);

        foreach (int item in borderKeys.Values)
            result.eekw(item, new Border(LineStyle.Single, 4, ColorValue.azgt));

        return result;
    }

    /// <summary>
    /// Removes all borders.
    /// </summary>
    internal void ClearBorders()
    {
        // Only the six border keys are cleared, and shading stays.
        foreach (int item in borderKeys.Values)
            bedi(item);
    }

    /// <summary>
    /// Removes the shading.
    /// </summary>
    internal void ClearShading()
    {
        bedi(4330);
    }

    internal int StyleIndex
    {
        get { return (int)eeky(4005); }
        set { eekw(4005, value); }
    }

    internal int GridBefore
    {
        get { return (int)eeky(4500); }
    }

    internal int GridAfter
    {
        get { return (int)eeky(4510); }
    }

    /// <summary>
    /// Swaps left and right alignment, other values are returned unchanged.
    /// </summary>
    internal static TableAlignment MirrorAlignment(TableAlignment alignment)
    {
        switch (alignment)
        {
            case TableAlignment.Left:
                return TableAlignment.Right;
            case TableAlignment.Right:
                return TableAlignment.Left;
            default:
                return alignment;
        }
    }

    /// <summary>
    /// XOR with Default2003 flips exactly those bits, so calling it twice returns the original
    /// options.
    /// </summary>
    internal static TableStyleOptions ToggleStyleOptions(TableStyleOptions options)
    {
        return options ^ TableStyleOptions.Default2003;
    }

    /// <summary>
    /// Returns true when both tables are not floating or are floating with the same positioning.
    /// </summary>
    internal bool HasSamePositioning(TableProperties other)
    {
        // Two non-floating tables match even if their offsets or anchors differ. A floating table
        // never matches a non-floating one.
        bool isFloating = IsFloating;
        bool otherIsFloating = other.IsFloating;
        if (!isFloating && !otherIsFloating)
            return true;
        if (isFloating != otherIsFloating)
            return false;
        if (AllowOverlap != other.AllowOverlap)
            return false;
        if (RelativeHorizontalAlignment != other.RelativeHorizontalAlignment)
            return false;
        if (RelativeVerticalAlignment != other.RelativeVerticalAlignment)
            return false;
        if (HorizontalOffset != other.HorizontalOffset)
            return false;
        if (VerticalOffset != other.VerticalOffset)
            return false;
        if (HorizontalAlignment != other.HorizontalAlignment)
            return false;
        if (VerticalAlignment != other.VerticalAlignment)
            return false;
        return true;
    }

    internal bool HasBorders
    {
        // True when bedm holds for any of the six border keys.
        get { return bedm(4050) || bedm(4060) || bedm(4070) || bedm(4080) || bedm(4090) || bedm(4100); }
    }

    /// <summary>
    /// Top border of the table.
    /// </summary>
    internal Border TopBorder
    {
        get { return (Border)eekw(4050); }
    }

    /// <summary>
    /// Left border of the table.
    /// </summary>
    internal Border LeftBorder
    {
        get { return (Border)eekw(4060); }
    }

    /// <summary>
    /// Bottom border of the table.
    /// </summary>
    internal Border BottomBorder
    {
        get { return (Border)eekw(4070); }
    }

    /// <summary>
    /// Right border of the table.
    /// </summary>
    internal Border RightBorder
    {
        get { return (Border)eekw(4080); }
    }

    /// <summary>
    /// Inner horizontal border.
    /// </summary>
    internal Border HorizontalBorder
    {
        get { return (Border)eekw(4090); }
    }

    /// <summary>
    /// Inner vertical border.
    /// </summary>
    internal Border VerticalBorder
    {
        get { return (Border)eekw(4100); }
    }

    /// <summary>
    /// Returns or sets a background shading for the table.
    /// </summary>
    internal Shading Shading
    {
        get { return (Shading)eekw(4330); }
        set { eekw(4330, value); }
    }

    internal TableStyleOptions StyleOptions
    {
        get { return (TableStyleOptions)eeky(4140); }
    }

    /// <summary>
    /// Preferred width of the table.
    /// </summary>
    internal PreferredWidth PreferredWidth
    {
        get { return (PreferredWidth)eeky(4230); }
        set { eekw(4230, value); }
    }

    internal bool AllowAutoFit
    {
        get { return (bool)eeky(4240); }
        set { eekw(4240, value); }
    }

    internal TableAlignment Alignment
    {
        get { return (TableAlignment)eeky(4010); }
        set { eekw(4010, value); }
    }

    internal bool Bidi
    {
        get { return (bool)eeky(4380); }
        set { eekw(4380, value); }
    }

    internal int TopPadding
    {
        get { return (int)eeky(4300); }
        set { eekw(4300, value); }
    }

    internal int BottomPadding
    {
        get { return (int)eeky(4310); }
        set { eekw(4310, value); }
    }

    internal int LeftPadding
    {
        get { return (int)eeky(4020); }
        set { eekw(4020, value); }
    }

    internal int RightPadding
    {
        get { return (int)eeky(4320); }
        set { eekw(4320, value); }
    }

    internal PreferredWidth CellSpacing
    {
        get { return (PreferredWidth)eeky(4290); }
    }

    internal HeightRule HeightRule
    {
        get { return ((LineSpacing)eeky(4120)).bcno(); }
        // The setter changes the LineSpacing object returned by aqxl in place instead of storing a
        // new one; Height works the same way.
        set { ((LineSpacing)aqxl(4120)).bcno(value); }
    }

    internal int Height
    {
        get { return ((LineSpacing)eeky(4120)).bcnp(); }
        set { ((LineSpacing)aqxl(4120)).bcnp(value); }
    }

    internal bool AllowBreakAcrossPages
    {
        get { return (bool)eeky(4360); }
    }

    internal bool HeadingFormat
    {
        get { return (bool)eeky(4040); }
    }

    internal bool AllowOverlap
    {
        get { return (bool)eeky(4350); }
    }

    internal int DistanceRight
    {
        get { return (int)eeky(4220); }
    }

    internal int DistanceBottom
    {
        get { return (int)eeky(4280); }
    }

    internal int DistanceTop
    {
        get { return (int)eeky(4270); }
    }

    internal int DistanceLeft
    {
        get { return (int)eeky(4210); }
    }

    internal bool HorizontalAnchorSpecified
    {
        // An anchor left at Column, the default, does not count even when the key is present.
        // VerticalAnchorSpecified treats Margin the same way.
        get { return bedm(4150) && RelativeHorizontalAlignment != RelativeHorizontalPosition.Column; }
    }

    internal RelativeHorizontalPosition RelativeHorizontalAlignment
    {
        get { return (RelativeHorizontalPosition)eeky(4150); }
        set { eekw(4150, value); }
    }

    internal bool VerticalAnchorSpecified
    {
        get { return bedm(4160) && RelativeVerticalAlignment != RelativeVerticalPosition.Margin; }
    }

    internal RelativeVerticalPosition RelativeVerticalAlignment
    {
        get { return (RelativeVerticalPosition)eeky(4160); }
        set { eekw(4160, value); }
    }

    internal bool VerticalOffsetSpecified
    {
        // Only presence is checked, so an explicit offset of 0 still counts, unlike the anchor and
        // alignment checks, which ignore their default values.
        get { return bedm(4190); }
    }

    internal int VerticalOffset
    {
        get { return (int)eeky(4190); }
        set { eekw(4190, value); }
    }

    internal bool VerticalAlignmentSpecified
    {
        get { return bedm(4200) && VerticalAlignment != VerticalAlignment.None; }
    }

    internal VerticalAlignment VerticalAlignment
    {
        get { return (VerticalAlignment)eeky(4200); }
    }

    internal bool HorizontalOffsetSpecified
    {
        get { return bedm(4170); }
    }

    internal int HorizontalOffset
    {
        get { return (int)eeky(4170); }
        set { eekw(4170, value); }
    }

    internal bool HorizontalAlignmentSpecified
    {
        get { return bedm(4180) && HorizontalAlignment != HorizontalAlignment.None; }
    }

    internal HorizontalAlignment HorizontalAlignment
    {
        get { return (HorizontalAlignment)eeky(4180); }
    }

    internal bool IsFloating
    {
        get
        {
            // A vertical anchor makes the table floating only when it is neither Margin nor Page.
            // For example, a table with only RelativeVerticalAlignment = Page set is not floating.
            return HorizontalOffsetSpecified || VerticalOffsetSpecified || HorizontalAnchorSpecified
                || HorizontalAlignmentSpecified || VerticalAlignmentSpecified
                || (VerticalAnchorSpecified && RelativeVerticalAlignment != RelativeVerticalPosition.Page);
        }
    }

    internal int LeftIndent
    {
        get { return (int)eeky(4340); }
        set { eekw(4340, value); }
    }

    internal LinearIndexSet IndexSet
    {
        get { return (LinearIndexSet)eekw(5106); }
        set { eekw(5106, value); }
    }

    internal int OriginalGridBefore
    {
        get { return (int)eeky(5104); }
    }

    internal int OriginalGridAfter
    {
        get { return (int)eeky(5105); }
    }

    internal PreferredWidth WidthBefore
    {
        get { return (PreferredWidth)eeky(4250); }
        set { eekw(4250, value); }
    }

    internal PreferredWidth OriginalWidthBefore
    {
        get { return (PreferredWidth)eeky(4251); }
    }

    internal int WidthBeforeValue
    {
        get { return ((PreferredWidth)eeky(4250)).fjav(); }
        set
        {
            // Values of 0 or below store Auto, and 1440 stores fjar(1440). The getter reads the
            // number back through fjav().
            PreferredWidth width = value > 0 ? PreferredWidth.fjar(value) : PreferredWidth.Auto;
            eekw(4250, width);
        }
    }

    internal PreferredWidth WidthAfter
    {
        get { return (PreferredWidth)eeky(4260); }
        set { eekw(4260, value); }
    }

    internal int WidthAfterValue
    {
        get { return ((PreferredWidth)eeky(4260)).fjav(); }
        set
        {
            PreferredWidth width = value > 0 ? PreferredWidth.fjar(value) : PreferredWidth.Auto;
            eekw(4260, width);
        }
    }

    internal PreferredWidth GetPreferredWidth(int key)
    {
        return (PreferredWidth)eekw(key);
    }

    internal string Title
    {
        get { return (string)eeky(5000); }
        set { eekw(5000, value); }
    }

    internal string Description
    {
        get { return (string)eeky(5010); }
        set { eekw(5010, value); }
    }

    internal bool OptionFlag
    {
        get { return (bool)eeky(4520); }
        set { eekw(4520, value); }
    }

    internal int Tag
    {
        get { return (int)eeky(5015); }
        set { eekw(5015, value); }
    }

    /// <summary>
    /// Returns the left padding of the cell, or the table's left padding when the cell has none.
    /// </summary>
    internal int GetCellLeftPadding(CellPropertyBag cell)
    {
        // Key 3090 is the cell's own left padding. Only a null value falls back to the table's
        // LeftPadding, so a cell padding of 0 still wins.
        object value = cell.eekw(3090);
        if (value == null)
            return LeftPadding;
        return (int)value;
    }

    internal int GetContentStart(CellPropertyBag cell, bool borderOnly)
    {
        // With LeftIndent 0 and a cell offset of 108, the content start is -108.
        return LeftIndent - GetCellOffset(cell, borderOnly);
    }

    internal int GetCellOffset(CellPropertyBag cell, bool borderOnly)
    {
        // In the border-only case the result is half the left border width, negated. A width of 11
        // gives (-11)/2 = -5, because integer division truncates toward zero.
        if (borderOnly)
            return -GetLeftBorderWidth(cell) / 2;

        int padding = GetCellLeftPadding(cell);
        int spacing = CellSpacing.fjat() * 2;
        // The border counts only when padding is 0 or spacing exists, and it is halved without
        // spacing. Padding 108 with no spacing gives 108; padding 0, no spacing and border 10 give
        // 5; padding 108, fjat() 15 and border 10 give 108 + 30 + 10 = 148.
        int borderWidth = padding == 0 || spacing > 0 ? GetLeftBorderWidth(cell) : 0;
        if (spacing == 0)
            borderWidth /= 2;
        int spacingOffset = spacing > 0 ? spacing : 0;
        return padding + spacingOffset + borderWidth;
    }

    private int GetLeftBorderWidth(CellPropertyBag cell)
    {
        // The cell's left border comes first, then the table's LeftBorder; if both are null the
        // width is 0.
        Border border = cell.GetLeftBorder();
        if (border == null)
            border = LeftBorder;
        if (border == null)
            return 0;
        return PointConverter.dorv(border.fcqm());
    }

    internal irw Revision
    {
        get { return (irw)eekw(5100); }
    }

    internal void ClearRevision()
    {
        // Key 5100 is removed here and, when aqxv() returns a revision, also from the collection
        // its clsr() returns.
        bedi(5100);
        kxf revision = aqxv();
        if (revision != null)
            revision.clsr().bedi(5100);
    }

    internal TableProperties GetOriginal()
    {
        // Without aqxp() the instance is its own original; otherwise the revision's clsr()
        // collection is returned as TableProperties.
        if (!aqxp())
            return this;
        return (TableProperties)(object)aqxv().clsr();
    }

    /// <summary>
    /// Every instance gets the same shared mDefaults object as its base definition.
    /// </summary>
    protected override AttributeContainer GetBaseDefinition()
    {
        return mDefaults;
    }

    /// <summary>
    /// Reads from mDefaults directly, so values set on an instance are never returned here.
    /// </summary>
    internal static object GetDefaultValue(int key)
    {
        return mDefaults.eeky(key);
    }

    /// <summary>
    /// The RowNode members forward to the same key accessors as the typed properties, so both see
    /// the same values.
    /// </summary>
    object RowNode.enxs(int key)
    {
        return eekw(key);
    }

    object RowNode.enxt(int key)
    {
        return eeky(key);
    }

    object RowNode.enxu(int key)
    {
        return eekz(key);
    }

    void RowNode.enxs(int key, object value)
    {
        eekw(key, value);
    }

    void RowNode.enxs()
    {
        base.bedj();
    }

    /// <summary>
    /// Forwards to the parameterless enxs, so both parameterless members end in base.bedj.
    /// </summary>
    void RowNode.enxt()
    {
        ((RowNode)this).enxs();
    }
}
