/*
 * Stores the layout settings of one table cell in private fields reached through paired Get and
 * Set methods. Each setter stores its argument unchanged, and nothing checks that spans, sizes or
 * the merge flag agree, so keeping them consistent rests with callers.
 */
using ZenbeMex.Tables;

/// <summary>
/// Provides properties for table cell.
/// </summary>
internal sealed class CellFormat2
{
    private int index;
    private int columnSpan;
    private int rowSpan;
    private PreferredWidth preferredWidth;
    /// <summary>
    /// Auto-fit and wrapping start true, so a new cell has both until SetAllowAutoFit or
    /// SetWrapText passes false; every other field starts at its type's default.
    /// </summary>
    private bool allowAutoFit = true;
    private bool wrapText = true;
    private bool isMerged;
    private double width;
    private double height;
    private SizeAccumulator minSize;
    private SizeAccumulator maxSize;
    internal int GetColumnSpan() => columnSpan;
    internal void SetColumnSpan(int value) => columnSpan = value;
    internal int GetRowSpan() => rowSpan;
    internal void SetRowSpan(int value) => rowSpan = value;
    internal int GetIndex() => index;
    internal void SetIndex(int value) => index = value;
    internal PreferredWidth GetPreferredWidth() => preferredWidth;
    internal void SetPreferredWidth(PreferredWidth value) => preferredWidth = value;
    internal bool GetAllowAutoFit() => allowAutoFit;
    internal void SetAllowAutoFit(bool value) => allowAutoFit = value;
    internal bool GetWrapText() => wrapText;
    internal void SetWrapText(bool value) => wrapText = value;
    internal bool GetIsMerged() => isMerged;
    internal void SetIsMerged(bool value) => isMerged = value;
    internal double GetWidth() => width;
    internal void SetWidth(double value) => width = value;
    internal double GetHeight() => height;
    internal void SetHeight(double value) => height = value;
    internal SizeAccumulator GetMinSize() => minSize;
    internal void SetMinSize(SizeAccumulator value) => minSize = value;
    internal SizeAccumulator GetMaxSize() => maxSize;
    internal void SetMaxSize(SizeAccumulator value) => maxSize = value;
}
