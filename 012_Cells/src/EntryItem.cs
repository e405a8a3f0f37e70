/*
 * Holds the settings of one entry attached to a worksheet and exposes them as Get/Set or Is/Set
 * pairs. Most booleans are packed into two bit fields, flags and options, and the fill kind is a
 * mode byte mapped to FillStyle2. The outline, page setup, validation ranges and protection are
 * created on first Get. Chart and print settings, item count, style, active and pinned state live
 * on the HeaderInfo built in the constructor. Colour is kept two ways: a CellColor resolved
 * against the workbook, and a palette index where 64 or more means no colour; FindSheet links the
 * entry to the workbook's data cache by sheetId.
 */
using System;
using System.Drawing;

internal sealed class EntryItem
{
    private int level;

    private int priority;

    private byte mode;

    /// <summary>
    /// Initial bit mask for the option accessors below: 182 has bits 2, 4, 16, 32 and 128 set, so a
    /// new item reports IsWatermarked, IsCompact, IsPrintable and IsFooterRow as true, and
    /// IsUnlocked as true because bit 256 is clear.
    /// </summary>
    private ushort options = 182;

    [Tracked]
    internal Worksheet3 worksheet;

    internal string name;

    [Tracked]
    internal DataCacheInfo dataCache;

    internal string displayName;

    internal AutoFilter outline;

    internal double startValue = -1.0;

    internal double endValue = -1.0;

    internal bool marked;

    internal HeaderInfo headerInfo;

    internal PageSetup pageSetup;

    internal RangeCollection ranges;

    internal CountSource countSource;

    internal FlagPair flagPair;

    internal Guid sheetId;

    internal int index = 1;

    /// <summary>
    /// Packed booleans for the Is/Set pairs below; clearing ANDs with negative masks such as -2,
    /// which is the bitwise complement of the bit being cleared.
    /// </summary>
    internal short flags;

    /// <summary>
    /// 64 means no palette colour: GetPaletteColor returns Color.Empty for any index of 64 or more.
    /// </summary>
    private int paletteIndex = 64;

    internal CellRange6 range;

    internal CellColor cellColor;

    internal EntryItem(Worksheet3 a)
    {
        this.worksheet = a;
        this.cellColor = new CellColor(false);
        // Replaces the field's default of 1 with one more than the worksheet's orp() result.
        this.index = a.orp() + 1;
        this.flags = 0;
        // The chart, print, item-count, style, active and pinned accessors dereference headerInfo
        // without a null check, so it must exist from construction on.
        this.headerInfo = new HeaderInfo(a);
    }

    internal DataCacheInfo FindSheet()
    {
        SheetList2 sheets = this.worksheet.workbook.bcwe();
        // Linear scan of the workbook's sheet list for the entry whose bucg compares equal to
        // sheetId; the first match is cached in dataCache and the loop stops.
        for (int i = 0; i < sheets.Count; i++)
        {
            if (sheets[i].bucg.CompareTo(this.sheetId) == 0)
            {
                this.dataCache = sheets[i];
                break;
            }
        }
        // If nothing matches, whatever dataCache held before, possibly null, is returned
        // unchanged.
        return this.dataCache;
    }

    internal int GetOutlineDepth()
    {
        // Reports 0 without allocating an outline, unlike GetOutline, which creates one on first
        // use.
        if (this.outline == null)
        {
            return 0;
        }
        return this.outline.bnkc();
    }

    internal AutoFilter GetOutline()
    {
        if (this.outline == null)
        {
            this.outline = new AutoFilter(this.worksheet, this);
        }
        return this.outline;
    }

    internal void SetOutline(AutoFilter value)
    {
        this.outline = value;
    }

    internal BorderSet GetChartSettings()
    {
        // The BorderSet is created lazily and stored on headerInfo rather than on this item.
        if (this.headerInfo.aizs == null)
        {
            this.headerInfo.aizs = new BorderSet(this.headerInfo);
        }
        return this.headerInfo.aizs;
    }

    internal void SetChartSettings(BorderSet value)
    {
        this.headerInfo.aizs = value;
    }

    internal SheetList GetPrintSettings()
    {
        if (this.headerInfo.aizt == null)
        {
            this.headerInfo.aizt = new SheetList(this.headerInfo);
        }
        return this.headerInfo.aizt;
    }

    internal void SetPrintSettings(SheetList value)
    {
        this.headerInfo.aizt = value;
    }

    internal PageSetup GetFilter()
    {
        // Created on first call; this class has no Set counterpart for pageSetup.
        if (this.pageSetup == null)
        {
            this.pageSetup = new PageSetup(this.worksheet, this);
        }
        return this.pageSetup;
    }

    internal RangeCollection GetValidation()
    {
        if (this.ranges == null)
        {
            this.ranges = new RangeCollection();
        }
        return this.ranges;
    }

    internal void SetValidation(RangeCollection value)
    {
        this.ranges = value;
    }

    internal CountSource GetProtection()
    {
        if (this.countSource == null)
        {
            this.countSource = new CountSource();
        }
        return this.countSource;
    }

    internal void SetProtection(CountSource value)
    {
        this.countSource = value;
    }

    internal FlagPair GetComments()
    {
        // Unlike the other getters this creates no default, so it returns null unless flagPair has
        // been assigned.
        return this.flagPair;
    }

    internal void SetComments(FlagPair value)
    {
        this.flagPair = value;
    }

    public Guid GetSheetId()
    {
        return this.sheetId;
    }

    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    public int GetPriority()
    {
        return this.priority;
    }

    public void SetPriority(int value)
    {
        // If ValidateColumn throws, priority keeps its old value because the assignment comes
        // after the check.
        FormatUtilities.ValidateColumn(value);
        this.priority = value;
    }

    internal bool IsEnabled()
    {
        return (this.flags & 1) != 0;
    }

    internal void SetEnabled(bool value)
    {
        if (value)
        {
            this.flags |= 1;
            return;
        }
        this.flags &= -2;
    }

    internal bool IsSelected()
    {
        return (this.flags & 2) != 0;
    }

    internal void SetSelected(bool value)
    {
        if (value)
        {
            this.flags |= 2;
            return;
        }
        this.flags &= -3;
    }

    internal bool IsLinked()
    {
        return (this.flags & 4) != 0;
    }

    internal void SetLinked(bool value)
    {
        if (value)
        {
            this.flags |= 4;
            return;
        }
        this.flags &= -5;
    }

    internal bool IsLocked()
    {
        return (this.flags & 8) != 0;
    }

    internal void SetLocked(bool value)
    {
        if (value)
        {
            this.flags |= 8;
            return;
        }
        this.flags &= -9;
    }

    internal bool IsExpanded()
    {
        return (this.flags & 32) != 0;
    }

    internal void SetExpanded(bool value)
    {
        if (value)
        {
            this.flags |= 32;
            return;
        }
        this.flags &= -33;
    }

    internal bool IsCollapsed()
    {
        return (this.flags & 128) != 0;
    }

    internal void SetCollapsed(bool value)
    {
        if (value)
        {
            this.flags |= 128;
            return;
        }
        this.flags &= -129;
    }

    internal bool IsWrapped()
    {
        return (this.flags & 256) != 0;
    }

    internal void SetWrapped(bool value)
    {
        if (value)
        {
            this.flags |= 256;
            return;
        }
        this.flags &= -257;
    }

    internal bool IsMerged()
    {
        return (this.flags & 512) != 0;
    }

    internal void SetMerged(bool value)
    {
        if (value)
        {
            this.flags |= 512;
            return;
        }
        this.flags &= -513;
    }

    internal bool IsShrunk()
    {
        return (this.flags & 1024) != 0;
    }

    internal void SetShrunk(bool value)
    {
        if (value)
        {
            this.flags |= 1024;
            return;
        }
        this.flags &= -1025;
    }

    internal bool IsFrozen()
    {
        return (this.flags & 2048) != 0;
    }

    internal void SetFrozen(bool value)
    {
        if (value)
        {
            this.flags |= 2048;
            return;
        }
        this.flags &= -2049;
    }

    internal bool IsSummary()
    {
        return (this.flags & 4096) != 0;
    }

    internal void SetSummary(bool value)
    {
        if (value)
        {
            this.flags |= 4096;
            return;
        }
        this.flags &= -4097;
    }

    internal ushort GetOptions()
    {
        return this.options;
    }

    internal void SetOptions(ushort value)
    {
        this.options = value;
    }

    internal bool IsAutoFit()
    {
        return (this.options & 1) != 0;
    }

    internal void SetAutoFit(bool value)
    {
        if (value)
        {
            this.options |= 1;
            return;
        }
        this.options &= 65534;
    }

    public bool IsWatermarked()
    {
        return (this.options & 2) != 0;
    }

    public void SetWatermarked(bool value)
    {
        if (value)
        {
            this.options |= 2;
            return;
        }
        this.options &= 65533;
    }

    public bool IsCompact()
    {
        return (this.options & 4) != 0;
    }

    public void SetCompact(bool value)
    {
        if (value)
        {
            this.options |= 4;
            return;
        }
        this.options &= 65531;
    }

    internal bool IsReadOnly()
    {
        return (this.options & 8) != 0;
    }

    internal void SetReadOnly(bool value)
    {
        if (value)
        {
            this.options |= 8;
            return;
        }
        this.options &= 65527;
    }

    /// <summary>
    /// Inverted sense: the item counts as unlocked while bit 256 is clear, so SetUnlocked(true)
    /// clears the bit and SetUnlocked(false) sets it.
    /// </summary>
    internal bool IsUnlocked()
    {
        return (this.options & 256) == 0;
    }

    internal void SetUnlocked(bool value)
    {
        if (value)
        {
            this.options &= 65279;
            return;
        }
        this.options |= 256;
    }

    public bool IsPrintable()
    {
        return (this.options & 16) != 0;
    }

    public void SetPrintable(bool value)
    {
        if (value)
        {
            this.options |= 16;
            return;
        }
        this.options &= 65519;
    }

    public bool IsHeaderRow()
    {
        return (this.options & 64) != 0;
    }

    public void SetHeaderRow(bool value)
    {
        if (value)
        {
            this.options |= 64;
            return;
        }
        this.options &= 65471;
    }

    public bool IsFooterRow()
    {
        return (this.options & 128) != 0;
    }

    public void SetFooterRow(bool value)
    {
        if (value)
        {
            this.options |= 128;
            return;
        }
        this.options &= 65407;
    }

    public bool IsDirty()
    {
        return (this.options & 512) != 0;
    }

    public void SetDirty(bool value)
    {
        if (value)
        {
            this.options |= 1536;
            return;
        }
        this.options &= 65023;
    }

    internal bool IsHighlighted()
    {
        return (this.options & 1024) != 0;
    }

    internal void SetHighlighted(bool value)
    {
        if (value)
        {
            this.options |= 1536;
            return;
        }
        this.options &= 64511;
    }

    public int GetItemCount()
    {
        return this.headerInfo.ajak();
    }

    public void SetItemCount(int value)
    {
        this.headerInfo.ajaa(value);
    }

    public PrintMode GetCurrentStyle()
    {
        return this.headerInfo.aizy;
    }

    public void SetCurrentStyle(PrintMode value)
    {
        this.headerInfo.aizy = value;
    }

    internal byte GetMode()
    {
        return this.mode;
    }

    internal void SetModeValue(byte value)
    {
        this.mode = value;
    }

    public FillStyle2 GetKind()
    {
        // Mode 1 maps to Solid and 2 to Pattern; 0 and any other byte that SetModeValue may have
        // stored read as None.
        switch (this.mode)
        {
            case 1:
                return FillStyle2.Solid;
            case 2:
                return FillStyle2.Pattern;
        }
        return FillStyle2.None;
    }

    public void SetKind(FillStyle2 value)
    {
        // Enum values other than None, Solid and Pattern reach the default branch and leave mode
        // unchanged.
        switch (value)
        {
            case FillStyle2.None:
                this.mode = 0;
                return;
            case FillStyle2.Solid:
                this.mode = 1;
                return;
            case FillStyle2.Pattern:
                this.mode = 2;
                return;
            default:
                return;
        }
    }

    public bool IsActive()
    {
        return this.headerInfo.ajam();
    }

    public void SetActive(bool value)
    {
        this.headerInfo.ajam(value);
    }

    public bool IsPinned()
    {
        return this.headerInfo.aizx;
    }

    public void SetPinned(bool value)
    {
        this.headerInfo.aizx = value;
    }

    public Color GetColor()
    {
        // A colour flagged empty through cellColor.anij yields Color.Empty; otherwise the stored
        // colour is resolved against the workbook's bcwg() result.
        if (this.cellColor.anij())
        {
            return Color.Empty;
        }
        return this.cellColor.anii(this.worksheet.workbook.bcwg());
    }

    public void SetColor(Color value)
    {
        // An empty colour only sets the anij flag; any other colour is stored under ColorModel.Rgb
        // as its ARGB integer.
        if (ColorHelper.IsEmptyColor(value))
        {
            this.cellColor.anij(true);
            return;
        }
        this.cellColor.anii(ColorModel.Rgb, value.ToArgb());
    }

    internal void SetColorRgb(int value)
    {
        // The value is stored as an indexed colour: for example 10 stores index 10 with
        // ColorModel.Indexed, while 64 or more marks the colour empty instead.
        if (value >= 64)
        {
            this.cellColor.anij(true);
            return;
        }
        this.cellColor.anii(ColorModel.Indexed, value);
    }

    internal int GetColorArgb()
    {
        // An empty colour reads back as 64, matching SetColorRgb, where 64 or more means empty;
        // otherwise anii resolves it against the workbook and the out flag is discarded.
        if (this.cellColor.anij())
        {
            return 64;
        }
        bool flag;
        return this.cellColor.anii(this.worksheet.workbook, 64, false, out flag);
    }

    internal Color GetPaletteColor()
    {
        if (this.paletteIndex >= 64)
        {
            return Color.Empty;
        }
        return this.worksheet.workbook.bcwf().pwh(this.paletteIndex);
    }

    internal void SetPaletteColor(Color value)
    {
        // pwg returns -1 when the colour has no palette entry; the exception is thrown before
        // paletteIndex is changed.
        int num = this.worksheet.workbook.bcwf().pwg(value);
        if (num == -1)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187701513));
        }
        this.paletteIndex = num;
    }

    internal int GetPaletteIndex()
    {
        return this.paletteIndex;
    }

    internal void SetPaletteIndex(int value)
    {
        // No range check: storing 64 or more makes GetPaletteColor return Color.Empty.
        this.paletteIndex = value;
    }
}
