/*
 * Holds one sheet's state inside a workbook: its name, ids, visibility, protection, views,
 * drawings, print data and many lazily built collections, while cell data lives in a companion
 * Worksheet2 held in `sheet`. Most public setters call MarkChanged(1) before changing anything,
 * and IsChanged combines that mask with the companion's own change check. View settings all go
 * through the first entry of sheetViews. Renaming, hiding and moving touch sibling sheets through
 * the owning workbook, so a sheet's index and name must stay consistent with that list. Formula
 * conversion, evaluation and calculation either borrow a parser, formatter or context from the
 * workbook's change notifier or build and dispose local ones, depending on saveOptions
 * permissions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal sealed class Worksheet3 : IDisposable
{
    /// <summary>
    /// Bit mask of pending changes. MarkChanged ORs bits in and ClearChanged zeroes it. Most
    /// setters pass 1, and RefreshAll passes 2, so the two kinds of change stay distinguishable
    /// until the mask is cleared.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int changeMask;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string sheetName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string id;

    /// <summary>
    /// Companion object that holds the cell data. CopyFrom replaces it with a fresh instance, and
    /// Dispose disposes it and sets the field to null, after which almost every method here would
    /// fail on it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Worksheet2 sheet;

    /// <summary>
    /// Readonly option holder. Its HasPermission and HasFlag checks decide whether formula work
    /// borrows shared parser, formatter and context objects, and whether Calculate brackets row
    /// updates.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FlagHolder saveOptions;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal SheetProtection protection;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Workbook3 workbook;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal EntryList3 hyperlinks;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal RangeItemCollection images;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal List<HeaderInfo> sheetViews;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ShapeCollection pivotTables;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ConnectionList connections;

    /// <summary>
    /// Per-workbook numeric id. Each constructor increments the workbook's lastSheetId and takes
    /// the new value, so sheets created in sequence get increasing ids. SetSheetId can also raise
    /// the counter.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int sheetId;

    /// <summary>
    /// Position of this sheet in the workbook list. It is set to the workbook count at construction
    /// and rewritten for every sheet by MoveTo. GetIndex, HideSheet, GetPrintPages and FindAll read
    /// it directly.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal RegionCollection ranges;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AutoFilter autoFilter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool marked;

    /// <summary>
    /// Bit field. Bit 0x2000 backs the transition-entry flag and bit 0x4000 backs the
    /// transition-evaluation flag. The initial value 1217 leaves both bits clear. CopyViewsFrom
    /// copies the whole field from a source sheet.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short flags;

    /// <summary>
    /// Raw visibility code: 0 is visible, 1 hidden and 2 very hidden. GetVisibilityType reports any
    /// other code as Visible, but IsVisible is true only for 0.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte visibility;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal SheetRangeFormatter definedNames;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PrintSettings printSettings;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal GroupCollection sparklineGroups;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SeriesCollection2 charts;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal AnchorCollection rows;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EntryCollection entries;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ItemCollection11 itemCollection;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private OutlineList outlines;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ItemCollection10 itemList;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ShapeCollection2 cells;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal IndexCollection vbaProject;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal EntryCollection6 controls;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ColumnList columnList;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private OutlineSettings outlineSettings;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CommentList comments;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FlagPair flagPair;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellColor tabColor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal string codeName;

    /// <summary>
    /// Row-height cache. GetRowHeights fills it on first use, and ResetRowHeights drops it so the
    /// next read measures again.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal double[] rowHeights;

    /// <summary>
    /// Background picture stored as a list of byte-array parts. GetBackgroundImage rebuilds a PNG
    /// from these parts when no image bytes are stored. Both background setters clear this list so
    /// only one form stays active.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList backgroundParts;

    /// <summary>
    /// Background picture as ready image bytes. GetBackgroundImage prefers it over backgroundParts,
    /// while GetBackgroundData prefers the parts.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] backgroundImage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal CellRowCollection protectedRanges;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArrayList extraRecords;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AttributeCollection attributes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private CellRangeCollection3 cellRanges;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal EntryList metadata;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal EntryCollection12 headerFooter;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ExtensionSet extensions;

    /// <summary>
    /// Kind of sheet. Chart changes how CopyFrom, CopyDrawingsFrom and GetPageSetup behave, and
    /// Macro changes code-name generation. SetState changes it without marking the sheet changed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SheetState state = SheetState.Normal;

    /// <summary>
    /// Builds an unnamed sheet numbered as the next position in the owner. index is taken from
    /// owner.Count before the sheet joins the list, so the owner should append it right after.
    /// Example: an owner with 3 sheets and lastSheetId 5 gives index 3 and sheetId 6.
    /// </summary>
    internal Worksheet3(Workbook3 owner)
    {
        workbook = owner;
        index = owner.Count;
        owner.lastSheetId++;
        sheetId = owner.lastSheetId;
        charts = new SeriesCollection2(this);
        rows = new AnchorCollection(this);
        flags = 1217;
        ranges = new RegionCollection(this);
        sheet = new Worksheet2(this);
        columnList = new ColumnList(this);
        outlineSettings = new OutlineSettings(this);
        flagPair = new FlagPair();
        sheetName = string.Empty;
        tabColor = new CellColor(false);
        // The tab colour starts as automatic, so GetTabColor returns Color.Empty and
        // GetTabColorIndex returns 64 until a colour is set.
        tabColor.SetAutomatic(true);
        Guid guid = Guid.NewGuid();
        // Builds the id from a fresh GUID placed between two pooled strings, so each sheet gets a
        // distinct id.
        id = StringPool.Lookup(-187699798) + guid.ToString() + StringPool.Lookup(-187720493);
        saveOptions = new FlagHolder(this);
        // Creates the single default view. GetView reads sheetViews[0], so every view accessor
        // depends on this call.
        InitViews();
    }

    /// <summary>
    /// Same setup as the unnamed constructor, but it stores the given name as is: no length,
    /// character or duplicate check is done here, unlike in Rename.
    /// </summary>
    internal Worksheet3(Workbook3 owner, string name)
    {
        workbook = owner;
        index = owner.Count;
        owner.lastSheetId++;
        sheetId = owner.lastSheetId;
        charts = new SeriesCollection2(this);
        rows = new AnchorCollection(this);
        flags = 1217;
        ranges = new RegionCollection(this);
        sheet = new Worksheet2(this);
        columnList = new ColumnList(this);
        outlineSettings = new OutlineSettings(this);
        flagPair = new FlagPair();
        sheetName = name;
        tabColor = new CellColor(false);
        tabColor.SetAutomatic(true);
        Guid guid = Guid.NewGuid();
        id = StringPool.Lookup(-187699798) + guid.ToString() + StringPool.Lookup(-187720493);
        saveOptions = new FlagHolder(this);
        InitViews();
    }

    internal void MarkChanged(int flag)
    {
        changeMask |= flag;
    }

    /// <summary>
    /// Reports a change when this object's mask has any bit set or when the companion reports its
    /// own changes. Both sources are cleared together by ClearChanged.
    /// </summary>
    internal bool IsChanged()
    {
        if (changeMask != 0)
        {
            return true;
        }
        if (sheet.HasChanges())
        {
            return true;
        }
        return false;
    }

    internal void ClearChanged()
    {
        changeMask = 0;
        sheet.ClearChanges();
    }

    /// <summary>
    /// Disposes the companion and drops references to most collections and to the workbook. Any
    /// later call that goes through workbook or sheet fails with NullReferenceException.
    /// Finalization is suppressed because all cleanup is done here.
    /// </summary>
    public void Dispose()
    {
        autoFilter = null;
        if (sheet != null)
        {
            sheet.Dispose();
        }
        sheet = null;
        protectedRanges = null;
        ranges = null;
        outlineSettings = null;
        backgroundImage = null;
        codeName = null;
        attributes = null;
        metadata = null;
        rowHeights = null;
        comments = null;
        pivotTables = null;
        flagPair = null;
        protection = null;
        backgroundParts = null;
        headerFooter = null;
        cellRanges = null;
        columnList = null;
        sheetViews = null;
        printSettings = null;
        images = null;
        hyperlinks = null;
        workbook = null;
        tabColor = null;
        extraRecords = null;
        charts = null;
        rows = null;
        outlines = null;
        itemList = null;
        cells = null;
        sparklineGroups = null;
        itemCollection = null;
        entries = null;
        vbaProject = null;
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Creates an empty protection object on first use. Protect and IsProtected test the raw field
    /// instead, so calling this getter alone is enough to make protection non-null, and Unprotect
    /// then verifies passwords against it.
    /// </summary>
    public SheetProtection GetProtection()
    {
        if (protection == null)
        {
            protection = new SheetProtection();
        }
        return protection;
    }

    public string GetId()
    {
        return id;
    }

    public void SetId(string value)
    {
        MarkChanged(1);
        id = value;
    }

    /// <summary>
    /// Borders come from the first view, not from the companion.
    /// </summary>
    public BorderSet GetBorders()
    {
        return GetView().Borders;
    }

    internal Workbook GetOwnerWorkbook()
    {
        return workbook.GetWorkbook();
    }

    public Workbook GetWorkbook()
    {
        return workbook.GetWorkbook();
    }

    public Worksheet2 GetSheet()
    {
        return sheet;
    }

    public EntryList3 GetHyperlinks()
    {
        if (hyperlinks == null)
        {
            hyperlinks = new EntryList3();
        }
        return hyperlinks;
    }

    public RangeItemCollection GetImages()
    {
        if (images == null)
        {
            images = new RangeItemCollection(this);
        }
        return images;
    }

    /// <summary>
    /// Fits the sheet's content to a 65536-row by 256-column grid. Each collection is walked from
    /// its end so that removals do not shift items not yet visited. Empty or missing collections
    /// are skipped.
    /// </summary>
    internal void TrimToLegacyLimits()
    {
        sheet.ClampToLegacyLimits();
        if (cells != null)
        {
            for (int num = GetCells().Count - 1; num >= 0; num--)
            {
                CellData cellData = GetCells()[num];
                switch (cellData.GetKind())
                {
                    case ShapeKind4.Range:
                        {
                            DiagramShape shape = ((SpreadsheetRange)cellData).Bounds();
                            // A range-shaped drawing is removed as a whole, never clipped, when
                            // its Width exceeds 65535 or its Height exceeds 255.
                            if (shape.Width() > 65535 || shape.Height() > 255)
                            {
                                GetCells().RemoveRecursive(cellData);
                            }
                            break;
                        }
                    case ShapeKind4.Binding:
                        {
                            BuildOptions options = ((ViewBinding)cellData).TargetValue().GetOptions();
                            // The unsigned cast keeps only option values from 73 to 80 inclusive:
                            // 80 gives 7, which passes, while 72 wraps to a huge unsigned value
                            // and fails. Bindings whose target has one of these options are
                            // removed.
                            if ((uint)(options - 73) <= 7u)
                            {
                                GetCells().RemoveRecursive(cellData);
                            }
                            break;
                        }
                }
            }
        }
        if (ranges != null && ranges.Count > 0)
        {
            for (int i = ranges.Count - 1; i >= 0; i--)
            {
                CellRange6 area = ranges[i].GetAddress();
                // A range that starts beyond the limit is removed. Otherwise only its end is
                // clamped. Example: rows 100 to 70000 and columns 0 to 300 become rows 100 to
                // 65535 and columns 0 to 255.
                if (area.StartRow > 65535 || area.StartColumn > 255)
                {
                    ranges.RemoveCell(i);
                }
                else if (area.EndRow > 65535)
                {
                    // This branch clamps the row and, if needed, the column at once, so the final
                    // column-only branch handles ranges whose rows already fit.
                    area.EndRow = 65535;
                    if (area.EndColumn > 255)
                    {
                        area.EndColumn = 255;
                    }
                    ranges[i].SetAddress(area);
                }
                else if (area.EndColumn > 255)
                {
                    area.EndColumn = 255;
                    ranges[i].SetAddress(area);
                }
            }
        }
        // The view clamps its own selection and pane data to the same limits.
        GetView().ClampToLegacyLimits();
        if (columnList != null && columnList.Count > 0)
        {
            for (int num2 = columnList.Count - 1; num2 >= 0; num2--)
            {
                SequenceMatcher matcher = columnList[num2].Area;
                // Removes the parts of the area below row 65535 and right of column 255. An area
                // left with size 0 lay wholly outside the grid and is dropped.
                matcher.ExcludeRows(65536, 1048575, null);
                matcher.ClipRange(256, 16383, null);
                if (matcher.Size() == 0)
                {
                    columnList.RemoveAt(num2);
                }
            }
        }
        // Protected ranges get the same row and column clipping as the column list.
        if (protectedRanges == null || protectedRanges.Count <= 0)
        {
            return;
        }
        for (int num3 = protectedRanges.Count - 1; num3 >= 0; num3--)
        {
            SequenceMatcher matcher2 = protectedRanges[num3].Area;
            matcher2.ExcludeRows(65536, 1048575, null);
            matcher2.ClipRange(256, 16383, null);
            if (matcher2.Size() == 0)
            {
                protectedRanges.RemoveAt(num3);
            }
        }
    }

    public SheetState GetState()
    {
        return state;
    }

    public void SetState(SheetState value)
    {
        state = value;
    }

    public string GetName()
    {
        return sheetName;
    }

    /// <summary>
    /// A null or empty name is ignored without error. ValidateName throws FormulaException when the
    /// name is too long, has a forbidden character, or matches another sheet.
    /// </summary>
    public void Rename(string newName)
    {
        if (!string.IsNullOrEmpty(newName))
        {
            string text = ValidateName(newName);
            // References are rewritten before sheetName changes because the matching below
            // compares against the old name. Every sheet's charts and ranges are scanned,
            // including this one's.
            for (int i = 0; i < workbook.Count; i++)
            {
                Worksheet3 other = workbook[i];
                foreach (ChartItem item in other.charts)
                {
                    string text2 = item.GetSourceReference();
                    if (text2 != null)
                    {
                        int num = text2.IndexOf('!');
                        // The sheet prefix before the first '!' is compared to the old name
                        // ignoring case. The kept tail still starts with '!'. Example: "Old!A1:B2"
                        // becomes "New!A1:B2".
                        if (num != -1 && StringHelpers.EqualsIgnoreCase(text2.Substring(0, num), sheetName))
                        {
                            string text3 = text2.Substring(num);
                            item.SetSourceReference(text + text3);
                        }
                    }
                }
                // value and value2 wrap the old and new names in the same pooled prefix and
                // suffix, for paths that begin with an apostrophe.
                string value = StringPool.Lookup(-187750150) + sheetName + StringPool.Lookup(-187720210);
                string value2 = StringPool.Lookup(-187750150) + text + StringPool.Lookup(-187720210);
                foreach (CellLink item2 in other.GetRanges())
                {
                    string path = item2.Path;
                    if (path != null && path.IndexOf('!') != -1)
                    {
                        // Quoted paths replace the wrapped old name. Other paths replace the old
                        // name followed by a pooled suffix. In both cases string.Replace changes
                        // every occurrence in the path, not just the first.
                        path = ((path[0] == '\'') ? path.Replace(value, value2) : path.Replace(sheetName + StringPool.Lookup(-187751250), text + StringPool.Lookup(-187751250)));
                        item2.Path = path;
                    }
                }
            }
            // The workbook's name cache is cleared and its references refreshed after the new name
            // is stored, so lookups see the new name.
            sheetName = text;
            workbook.ClearNameCache();
            workbook.RefreshReferences();
        }
    }

    /// <summary>
    /// In strict mode every rule violation throws. In lenient mode the name is repaired instead.
    /// Names of 32 characters or more are cut to 31, and each of * / : ? [ \ ] becomes '_'.
    /// Example: lenient "Q1/Q2" gives "Q1_Q2".
    /// </summary>
    internal string NormalizeName(string value, bool strict)
    {
        if (value.Length >= 32)
        {
            if (strict)
            {
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188252092));
            }
            value = value.Substring(0, 31);
        }
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            switch (value[i])
            {
                default:
                    stringBuilder.Append(value[i]);
                    continue;
                case '*':
                case '/':
                case ':':
                case '?':
                case '[':
                case '\\':
                case ']':
                    if (strict)
                    {
                        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188252117));
                    }
                    stringBuilder.Append('_');
                    continue;
            }
        }
        // In strict mode the builder's output is ignored. Any forbidden character would already
        // have thrown, so the original string is returned.
        if (!strict)
        {
            value = stringBuilder.ToString();
        }
        // A name equal to this sheet's current name, ignoring case, skips the duplicate check. A
        // lenient clash with another sheet falls back to this sheet's current name instead of
        // changing it.
        if (!StringHelpers.EqualsIgnoreCase(value, sheetName))
        {
            for (int j = 0; j < workbook.Count; j++)
            {
                if (workbook[j] != this && StringHelpers.EqualsIgnoreCase(workbook[j].GetName(), value))
                {
                    if (strict)
                    {
                        throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188251962));
                    }
                    value = GetName();
                    break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Strict-only check used by Rename. It returns the input unchanged or throws FormulaException
    /// for a length of 32 or more, a forbidden character, or a case-insensitive clash with another
    /// sheet's name.
    /// </summary>
    internal string ValidateName(string value)
    {
        if (value.Length >= 32)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188252092));
        }
        for (int i = 0; i < value.Length; i++)
        {
            switch (value[i])
            {
                case '*':
                case '/':
                case ':':
                case '?':
                case '[':
                case '\\':
                case ']':
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188252117));
            }
        }
        if (!StringHelpers.EqualsIgnoreCase(value, sheetName))
        {
            for (int j = 0; j < workbook.Count; j++)
            {
                if (StringHelpers.EqualsIgnoreCase(workbook[j].GetName(), value))
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188251962));
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Stores the name without validation and without rewriting any chart or range references.
    /// </summary>
    internal void SetNameInternal(string value)
    {
        sheetName = value;
    }

    private void InitViews()
    {
        sheetViews = new List<HeaderInfo>();
        HeaderInfo item = new HeaderInfo(this);
        sheetViews.Add(item);
    }

    /// <summary>
    /// Assumes sheetViews is non-empty. Every view getter and setter below goes through this entry.
    /// </summary>
    internal HeaderInfo GetView()
    {
        return sheetViews[0];
    }

    public bool GetShowGridlines()
    {
        return GetView().GetShowGridlines();
    }

    /// <summary>
    /// View setters call MarkChanged(1) before delegating, while view getters never mark a change.
    /// </summary>
    public void SetShowGridlines(bool value)
    {
        MarkChanged(1);
        GetView().SetShowGridlines(value);
    }

    public bool GetShowHeadings()
    {
        return GetView().GetShowHeadings();
    }

    public void SetShowHeadings(bool value)
    {
        MarkChanged(1);
        GetView().SetShowHeadings(value);
    }

    public bool GetShowZeros()
    {
        return GetView().GetShowZeros();
    }

    public void SetShowZeros(bool value)
    {
        MarkChanged(1);
        GetView().SetShowZeros(value);
    }

    public Kind2 GetViewKind()
    {
        return GetView().GetViewKind();
    }

    internal bool GetViewFlag()
    {
        return GetView().GetViewFlag();
    }

    /// <summary>
    /// Unlike the public view setters, this one does not mark the sheet changed.
    /// </summary>
    internal void SetViewFlag(bool value)
    {
        GetView().SetViewFlag(value);
    }

    public bool GetRightToLeft()
    {
        return GetView().GetRightToLeft();
    }

    public void SetRightToLeft(bool value)
    {
        MarkChanged(1);
        GetView().SetRightToLeft(value);
    }

    public bool GetShowFormulas()
    {
        return GetView().GetShowFormulas();
    }

    public void SetShowFormulas(bool value)
    {
        MarkChanged(1);
        GetView().SetShowFormulas(value);
    }

    public bool GetShowRuler()
    {
        return GetView().GetShowRuler();
    }

    public void SetShowRuler(bool value)
    {
        MarkChanged(1);
        GetView().SetShowRuler(value);
    }

    public bool IsSelected()
    {
        return GetView().GetSelected();
    }

    public void SetSelected(bool value)
    {
        MarkChanged(1);
        GetView().SetSelected(value);
    }

    public void SetFreezePanes(int row, int column, int frozenRows, int frozenColumns)
    {
        MarkChanged(1);
        GetView().FreezePanes(row, column, frozenRows, frozenColumns);
    }

    /// <summary>
    /// When the view has no freeze data, all four outputs are set to 0 and false is returned.
    /// Otherwise the array is read in the order row, column, frozen rows, frozen columns.
    /// </summary>
    public bool TryGetFreezePanes(out int row, out int column, out int frozenRows, out int frozenColumns)
    {
        int[] array = GetView().GetFreezePanes();
        if (array == null)
        {
            int num = (column = (frozenRows = (frozenColumns = 0)));
            row = num;
            return false;
        }
        row = array[0];
        column = array[1];
        frozenRows = array[2];
        frozenColumns = array[3];
        return true;
    }

    public void UnfreezePanes()
    {
        MarkChanged(1);
        GetView().Unfreeze();
    }

    public void SetFreezePanes(string cellName, int frozenRows, int frozenColumns)
    {
        MarkChanged(1);
        GetView().FreezePanes(cellName, frozenRows, frozenColumns);
    }

    public void RemoveSplit()
    {
        MarkChanged(1);
        GetView().RemoveSplit();
    }

    public void Split()
    {
        MarkChanged(1);
        GetView().Split();
    }

    /// <summary>
    /// Returns the field as it is, possibly null, so callers can test for pivot tables without
    /// creating an empty collection the way GetPivotTables does.
    /// </summary>
    internal ShapeCollection GetPivotTablesInternal()
    {
        return pivotTables;
    }

    public ShapeCollection GetPivotTables()
    {
        if (pivotTables == null)
        {
            pivotTables = new ShapeCollection(this);
        }
        return pivotTables;
    }

    internal ConnectionList GetConnections()
    {
        if (connections == null)
        {
            connections = new ConnectionList(this);
        }
        return connections;
    }

    public int GetSheetId()
    {
        return sheetId;
    }

    /// <summary>
    /// Raising the workbook's lastSheetId keeps later constructors from reusing this id. Example:
    /// with lastSheetId 4, SetSheetId(10) makes the next new sheet get 11. A lower value leaves the
    /// counter unchanged.
    /// </summary>
    public void SetSheetId(int value)
    {
        MarkChanged(1);
        sheetId = value;
        if (value > workbook.lastSheetId)
        {
            workbook.lastSheetId = value;
        }
    }

    public RangeCollection GetRangeCollection()
    {
        return sheet.GetRangeCollection();
    }

    public CountSource GetCountSource()
    {
        return sheet.GetCountSource();
    }

    public void AddAt(string cellName)
    {
        MarkChanged(1);
        // The cell name is parsed into a row and column, and both the range collection and the
        // count source insert at that same position.
        DateConverter3.ParseCellName(cellName, out var row, out var column);
        GetRangeCollection().AddFullRangeAt(row, column);
        GetCountSource().InsertAt(row, column);
    }

    public RegionCollection GetRanges()
    {
        return ranges;
    }

    public void CopyFrom(Worksheet3 source)
    {
        CopyFrom(source, null);
    }

    /// <summary>
    /// A null source or the sheet itself is ignored. A missing context is replaced by a new one
    /// whose Begin and phase 0 are set before any copying. The companion, column list, outline
    /// settings and flag pair are rebuilt empty so that no old content survives.
    /// </summary>
    public void CopyFrom(Worksheet3 source, CopyContext context)
    {
        if (source == null || this == source)
        {
            return;
        }
        MarkChanged(1);
        CopyContext copyContext = context ?? new CopyContext();
        copyContext.Begin(source, this);
        copyContext.SetPhase(0);
        sheet = new Worksheet2(this);
        columnList = new ColumnList(this);
        outlineSettings = new OutlineSettings(this);
        flagPair = new FlagPair();
        // This test reads this sheet's own state. It is replaced by the source's state only inside
        // the branch, at the assignment of state below.
        if (state != SheetState.Chart)
        {
            if (copyContext.IsPhaseSet())
            {
                copyContext.SetLinkMode(0);
            }
            // Hyperlinks are copied only for a whole-workbook copy or in link mode.
            if (copyContext.IsWorkbookCopy() || copyContext.IsLinkMode())
            {
                if (source.hyperlinks != null)
                {
                    hyperlinks = new EntryList3();
                    hyperlinks.MergeInto(this, source.hyperlinks, copyContext);
                }
            }
            if (source.pivotTables != null)
            {
                pivotTables = new ShapeCollection(this);
                pivotTables.CopyFrom(source.pivotTables, copyContext);
            }
            if (source.cellRanges != null)
            {
                cellRanges = new CellRangeCollection3(this);
                cellRanges.CopyFrom(source.cellRanges);
            }
            state = source.state;
            if (source.autoFilter != null)
            {
                GetAutoFilter().CopyFrom(source.autoFilter, context);
            }
            else
            {
                autoFilter = null;
            }
            if (source.protectedRanges != null)
            {
                protectedRanges = new CellRowCollection(this);
                protectedRanges.CopyFromWithContext(source.protectedRanges, copyContext);
            }
            else
            {
                protectedRanges = null;
            }
            if (source.columnList.Count > 0)
            {
                columnList.Clear();
                columnList.CopyFrom(source.columnList, copyContext);
            }
            if (source.outlineSettings.Count > 0)
            {
                outlineSettings.Clear();
                outlineSettings.CopyFrom(source.outlineSettings);
            }
            // When copying inside the same workbook from the active sheet, this copy becomes the
            // selected sheet.
            if (!copyContext.IsWorkbookCopy() && workbook == source.workbook && workbook.GetActiveSheetIndex() == source.GetIndex())
            {
                workbook.SelectSheet(GetIndex());
            }
            if (source.protection != null)
            {
                protection = new SheetProtection();
                protection.CopyFrom(source.protection);
            }
            else
            {
                protection = null;
            }
            sheet.CopyFrom(source.sheet, copyContext);
            if (source.ranges.Count > 0)
            {
                ranges.CopyFrom(source.ranges, copyContext);
            }
            if (source.images != null && source.images.Count != 0)
            {
                images = new RangeItemCollection(this);
                GetImages().CopyFrom(source.images, copyContext);
            }
            else
            {
                images = null;
            }
            // The flag pair is assigned by reference, so the source and this sheet end up sharing
            // one FlagPair object.
            flagPair = source.flagPair;
            if (source.extensions != null)
            {
                GetExtensions().CopyFrom(source.extensions);
            }
        }
        // Views, visibility, tab colour and flags are copied for chart and non-chart sheets alike.
        CopyViewsFrom(source);
        if (!copyContext.IsWorkbookCopy() && index != workbook.GetActiveSheetIndex())
        {
            SetSelected(false);
        }
        // A hidden source copied into a workbook that holds only this sheet is made visible and
        // selected, so the workbook keeps a visible sheet.
        if (!source.IsVisible() && workbook.Count == 1)
        {
            SetVisible(true);
            workbook.SelectSheet(0);
        }
        // Drawings are copied after views so that ClearDrawings inside CopyDrawingsFrom runs on
        // the rebuilt sheet.
        CopyDrawingsFrom(source, copyContext);
        if (source.attributes != null)
        {
            attributes = new AttributeCollection();
            attributes.CopyFrom(source.attributes);
        }
        // A whole-workbook copy keeps the source's sheet id, code name and print settings (the
        // print settings object is shared), then returns early.
        if (copyContext.IsWorkbookCopy())
        {
            sheetId = source.sheetId;
            codeName = source.codeName;
            if (source.printSettings != null)
            {
                printSettings = source.printSettings;
            }
            return;
        }
        // Inside the same workbook, a calc context that needs a sheet refresh gets the source's
        // code name renamed to the one generated for this sheet. A code name is generated only
        // when this sheet has none and the source had one.
        if (source.workbook == workbook)
        {
            if (workbook.GetWorkbook().NeedsSheetRefresh())
            {
                CalcContext calcContext = workbook.calcContext;
                calcContext?.RenameCodeName(source.GetCodeName(), GetCodeName());
            }
            if (source.printSettings != null && printSettings == null)
            {
                printSettings = new PrintSettings();
            }
            if (codeName == null && !string.IsNullOrEmpty(source.codeName))
            {
                codeName = GetCodeName();
            }
            return;
        }
        // When copying from another workbook, the source's code name is reused unless a different
        // sheet here already holds it, in which case a generated name is used.
        Worksheet3 existing = workbook.FindByCodeName(source.codeName);
        if (existing == null || existing == this)
        {
            codeName = source.codeName;
        }
        else
        {
            codeName = GetCodeName();
        }
    }

    /// <summary>
    /// Copies visibility, tab colour, flags and both background forms (array references are shared,
    /// not cloned). A view is kept only if its WindowIndex is below the workbook's window count.
    /// Example: source views for windows 0 and 1 with one workbook window keep just the view for
    /// window 0.
    /// </summary>
    private void CopyViewsFrom(Worksheet3 source)
    {
        visibility = source.visibility;
        tabColor.CopyFrom(source.tabColor);
        flags = source.flags;
        backgroundParts = source.backgroundParts;
        backgroundImage = source.backgroundImage;
        sheetViews.Clear();
        foreach (HeaderInfo item in source.sheetViews)
        {
            if (item.WindowIndex < workbook.GetWorkbook().GetSettings().windows.Count)
            {
                HeaderInfo view = new HeaderInfo(this);
                view.CopyFrom(item);
                sheetViews.Add(view);
            }
        }
    }

    /// <summary>
    /// Fits one column over the given row span. The other column overloads default to rows 0 to
    /// 1048575 and columns 0 to 16383, the whole sheet.
    /// </summary>
    public void AutoFitColumn(int column, int firstRow, int lastRow)
    {
        FormatUtilities.ValidateColumn(column);
        FormatUtilities.ValidateRowSpan(firstRow, lastRow);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, firstRow, lastRow, column, column, null);
    }

    public void AutoFitColumns()
    {
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, 0, 1048575, 0, 16383, null);
    }

    public void AutoFitColumns(LayoutOptions options)
    {
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, 0, 1048575, 0, 16383, options);
    }

    public void AutoFitColumn(int column)
    {
        FormatUtilities.ValidateColumn(column);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, 0, 1048575, column, column, null);
    }

    public void AutoFitColumns(int firstColumn, int lastColumn)
    {
        FormatUtilities.ValidateColumn(firstColumn);
        FormatUtilities.ValidateColumn(lastColumn);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, 0, 1048575, firstColumn, lastColumn, null);
    }

    public void AutoFitColumns(int firstColumn, int lastColumn, LayoutOptions options)
    {
        FormatUtilities.ValidateColumn(firstColumn);
        FormatUtilities.ValidateColumn(lastColumn);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, 0, 1048575, firstColumn, lastColumn, options);
    }

    /// <summary>
    /// This overload validates only the column bounds. The row bounds go to the layout as given.
    /// </summary>
    public void AutoFitColumns(int firstRow, int firstColumn, int lastRow, int lastColumn)
    {
        FormatUtilities.ValidateColumn(firstColumn);
        FormatUtilities.ValidateColumn(lastColumn);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, firstRow, lastRow, firstColumn, lastColumn, null);
    }

    public void AutoFitColumns(int firstRow, int firstColumn, int lastRow, int lastColumn, LayoutOptions options)
    {
        FormatUtilities.ValidateColumn(firstColumn);
        FormatUtilities.ValidateColumn(lastColumn);
        MarkChanged(1);
        new ColumnAutoFitter().ApplyLayout(sheet, firstRow, lastRow, firstColumn, lastColumn, options);
    }

    /// <summary>
    /// Delegates to the four-argument AutoFitRows, which validates and marks the change again.
    /// </summary>
    public void AutoFitRow(int row, int firstColumn, int lastColumn)
    {
        FormatUtilities.ValidateRow(row);
        FormatUtilities.ValidateColumnSpan(firstColumn, lastColumn);
        MarkChanged(1);
        AutoFitRows(row, row, firstColumn, lastColumn);
    }

    public void AutoFitRow(int row, int firstColumn, int lastColumn, LayoutOptions options)
    {
        FormatUtilities.ValidateRow(row);
        FormatUtilities.ValidateColumnSpan(firstColumn, lastColumn);
        MarkChanged(1);
        CellRowLayout.LayoutRange(sheet, row, row, firstColumn, lastColumn, options);
    }

    /// <summary>
    /// Does nothing on a sheet with no stored rows. The last row span ends at GetCount of the last
    /// stored row, and the column span ends at the companion's maximum column, while the other
    /// whole-sheet overloads use 16383.
    /// </summary>
    public void AutoFitRows()
    {
        if (sheet.GetRows().GetRowCount() != 0)
        {
            MarkChanged(1);
            Row lastRow = sheet.GetRows().GetRowAt(sheet.GetRows().GetRowCount() - 1);
            LayoutOptions layoutOptions = new LayoutOptions();
            layoutOptions.CoversAllRows = true;
            layoutOptions.CoversAllColumns = true;
            CellRowLayout.LayoutRange(sheet, 0, lastRow.GetCount(), 0, sheet.GetMaxColumn((short)0), layoutOptions);
        }
    }

    public void AutoFitRows(bool onlyAuto)
    {
        if (sheet.GetRows().GetRowCount() != 0)
        {
            MarkChanged(1);
            Row lastRow = sheet.GetRows().GetRowAt(sheet.GetRows().GetRowCount() - 1);
            LayoutOptions layoutOptions = new LayoutOptions();
            layoutOptions.SetOnlyAuto(onlyAuto);
            layoutOptions.CoversAllRows = true;
            layoutOptions.CoversAllColumns = true;
            CellRowLayout.LayoutRange(sheet, 0, lastRow.GetCount(), 0, 16383, layoutOptions);
        }
    }

    public void AutoFitRows(LayoutOptions options)
    {
        if (sheet.GetRows().GetRowCount() != 0)
        {
            MarkChanged(1);
            // Sets the coverage flags on the caller's own options object, so those flags stay set
            // after the call returns.
            options.CoversAllRows = true;
            options.CoversAllColumns = true;
            Row lastRow = sheet.GetRows().GetRowAt(sheet.GetRows().GetRowCount() - 1);
            CellRowLayout.LayoutRange(sheet, 0, lastRow.GetCount(), 0, 16383, options);
        }
    }

    public void AutoFitRows(int startRow, int endRow)
    {
        FormatUtilities.ValidateRow(startRow);
        FormatUtilities.ValidateRow(endRow);
        MarkChanged(1);
        LayoutOptions layoutOptions = new LayoutOptions();
        layoutOptions.CoversAllColumns = true;
        layoutOptions.CoversAllColumns = true;
        CellRowLayout.LayoutRange(sheet, startRow, endRow, 0, 16383, layoutOptions);
    }

    public void AutoFitRows(int startRow, int endRow, LayoutOptions options)
    {
        FormatUtilities.ValidateRow(startRow);
        FormatUtilities.ValidateRow(endRow);
        MarkChanged(1);
        options.CoversAllColumns = true;
        CellRowLayout.LayoutRange(sheet, startRow, endRow, 0, 16383, options);
    }

    /// <summary>
    /// The layout is told that all columns are covered only when the span is exactly 0 to 16383.
    /// </summary>
    public void AutoFitRows(int startRow, int endRow, int startColumn, int endColumn)
    {
        FormatUtilities.ValidateRange(startRow, startColumn, endRow, endColumn);
        MarkChanged(1);
        LayoutOptions layoutOptions = new LayoutOptions();
        layoutOptions.CoversAllColumns = startColumn == 0 && endColumn == 16383;
        CellRowLayout.LayoutRange(sheet, startRow, endRow, startColumn, endColumn, layoutOptions);
    }

    public void AutoFitRow(int row)
    {
        FormatUtilities.ValidateRow(row);
        MarkChanged(1);
        LayoutOptions layoutOptions = new LayoutOptions();
        layoutOptions.CoversAllColumns = true;
        CellRowLayout.LayoutRange(sheet, row, row, 0, 16383, layoutOptions);
    }

    /// <summary>
    /// A chart sheet with at least one chart uses its first chart's page setup. Any other sheet, or
    /// a chart sheet with no charts, uses the companion's.
    /// </summary>
    public PageSetup GetPageSetup()
    {
        if (state == SheetState.Chart && charts.Count > 0)
        {
            return charts[0].GetPageSetup();
        }
        return sheet.GetPageSetup();
    }

    public AutoFilter GetAutoFilter()
    {
        if (autoFilter == null)
        {
            autoFilter = new AutoFilter(this, this);
        }
        return autoFilter;
    }

    public void ApplyRangeSelection(bool inPlace, string sourceRange, string criteriaRange, string targetRange, bool uniqueOnly)
    {
        MarkChanged(1);
        new RangeApplier(sheet).ApplySelection(inPlace, sourceRange, criteriaRange, targetRange, uniqueOnly);
    }

    public void RemoveAutoFilter()
    {
        MarkChanged(1);
        autoFilter = null;
    }

    /// <summary>
    /// A filter object created by GetAutoFilter but holding no filters counts as no auto filter.
    /// </summary>
    public bool HasAutoFilter()
    {
        if (autoFilter != null)
        {
            return autoFilter.GetFilterCount() != 0;
        }
        return false;
    }

    internal bool HasTransitionEvaluation()
    {
        return (flags & 0x4000) != 0;
    }

    public bool GetTransitionEvaluation()
    {
        return (flags & 0x4000) != 0;
    }

    /// <summary>
    /// 16384 is 0x4000, and -16385 is its bitwise complement, so setting or clearing touches only
    /// that bit. Example: flags 0x4C1 becomes 0x44C1 when set.
    /// </summary>
    public void SetTransitionEvaluation(bool value)
    {
        MarkChanged(1);
        if (value)
        {
            flags |= 16384;
        }
        else
        {
            flags &= -16385;
        }
    }

    public bool GetTransitionEntry()
    {
        return (flags & 0x2000) != 0;
    }

    /// <summary>
    /// 8192 is 0x2000, and -8193 is its complement, so only that bit changes.
    /// </summary>
    public void SetTransitionEntry(bool value)
    {
        MarkChanged(1);
        if (value)
        {
            flags |= 8192;
        }
        else
        {
            flags &= -8193;
        }
    }

    internal byte GetVisibilityCode()
    {
        return visibility;
    }

    internal void SetVisibilityCode(byte value)
    {
        MarkChanged(1);
        visibility = value;
    }

    public FillStyle2 GetVisibilityType()
    {
        switch (visibility)
        {
            case 0:
                return FillStyle2.Visible;
            case 1:
                return FillStyle2.Hidden;
            case 2:
                return FillStyle2.VeryHidden;
            default:
                return FillStyle2.Visible;
        }
    }

    /// <summary>
    /// The change is marked even when the value is already current. Making the sheet visible also
    /// selects it. Switching between two hidden kinds just rewrites the code. Hiding a visible
    /// sheet goes through HideSheet, which can refuse.
    /// </summary>
    public void SetVisibilityType(FillStyle2 value)
    {
        MarkChanged(1);
        if (GetVisibilityType() == value)
        {
            return;
        }
        if (value == FillStyle2.Visible)
        {
            visibility = 0;
            workbook.SelectSheet(GetIndex());
        }
        else if (visibility != 0)
        {
            visibility = (byte)value;
        }
        else
        {
            HideSheet((byte)value);
        }
    }

    /// <summary>
    /// Finds the nearest visible sheet, searching first to the right and then to the left. Example:
    /// with sheets 0 to 3, hiding 1 while 2 is hidden and 3 is visible picks 3; if 2 and 3 are both
    /// hidden it picks 0.
    /// </summary>
    private void HideSheet(byte value)
    {
        int num = GetIndex();
        int num2 = -1;
        for (int i = num + 1; i < workbook.Count; i++)
        {
            if (workbook[i].IsVisible())
            {
                num2 = i;
                break;
            }
        }
        if (num2 == -1)
        {
            for (int num3 = num - 1; num3 >= 0; num3--)
            {
                if (workbook[num3].IsVisible())
                {
                    num2 = num3;
                    break;
                }
            }
        }
        // If no other sheet is visible, a warning is sent to the workbook's warning handler and
        // the sheet stays visible, so the workbook never loses its last visible sheet this way.
        if (num2 == -1)
        {
            ErrorRecord record = new ErrorRecord(ErrorKind2.InvalidOperation, StringPool.Lookup(-188251979));
            GetWorkbook().GetSettings().GetWarningHandler().Warn(record);
            return;
        }
        visibility = value;
        SetSelected(false);
        // The active sheet and the first visible tab move to the chosen neighbour only when they
        // pointed at this sheet.
        if (workbook.GetActiveSheetIndex() == num)
        {
            workbook.SetActiveSheetIndex(num2);
        }
        if (workbook.GetFirstVisibleTab() == num)
        {
            workbook.SetFirstVisibleTab(num2);
        }
    }

    /// <summary>
    /// With raw set, the code is written directly. There is no neighbour search, no active-tab
    /// update and no selection of a newly shown sheet, and hiding always uses code 1.
    /// </summary>
    public void SetVisible(bool visible, bool raw)
    {
        if (raw)
        {
            MarkChanged(1);
            if (visible)
            {
                visibility = 0;
            }
            else
            {
                visibility = 1;
                SetSelected(false);
            }
        }
        else
        {
            SetVisible(visible);
        }
    }

    public bool IsVisible()
    {
        return visibility == 0;
    }

    /// <summary>
    /// The change is marked even when visibility is unchanged. Showing a sheet selects it, and
    /// hiding goes through HideSheet with code 1.
    /// </summary>
    public void SetVisible(bool visible)
    {
        MarkChanged(1);
        if (IsVisible() == visible)
        {
            return;
        }
        if (visible)
        {
            visibility = 0;
            workbook.SelectSheet(GetIndex());
        }
        else
        {
            HideSheet(1);
        }
    }

    /// <summary>
    /// Sets the code without marking a change or touching selection. veryHidden is ignored when
    /// visible is true.
    /// </summary>
    internal void SetVisibilityState(bool visible, bool veryHidden)
    {
        if (visible)
        {
            visibility = 0;
        }
        else if (veryHidden)
        {
            visibility = 2;
        }
        else
        {
            visibility = 1;
        }
    }

    internal bool IsVeryHidden()
    {
        return visibility == 2;
    }

    internal SheetRangeFormatter GetDefinedNames()
    {
        if (definedNames == null)
        {
            definedNames = new SheetRangeFormatter(this);
        }
        return definedNames;
    }

    public void SetFreezePanes(int row, int column, int frozenRows, int frozenColumns, bool split)
    {
        MarkChanged(1);
        GetView().FreezePanes(row, column, frozenRows, frozenColumns, split);
    }

    /// <summary>
    /// PrepareClear runs on the cells collection first and Clear2 runs last. The collections in
    /// between are wrappers built over GetCells(). Null checks avoid creating collections just to
    /// clear them.
    /// </summary>
    public void ClearDrawings()
    {
        MarkChanged(1);
        if (cells != null)
        {
            cells.PrepareClear();
        }
        if (entries != null)
        {
            entries.ClearAll();
        }
        if (rows != null)
        {
            rows.ResetAll();
        }
        if (charts != null)
        {
            charts.ClearSeries();
        }
        if (itemCollection != null)
        {
            itemCollection.ReleaseAll();
        }
        if (outlines != null)
        {
            outlines.Clear();
        }
        if (itemList != null)
        {
            itemList.DisposeAndClear();
        }
        if (cells != null)
        {
            cells.Clear2();
        }
    }

    public void ResetRows()
    {
        MarkChanged(1);
        if (rows != null)
        {
            rows.ResetAll();
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Obsolete("Use Worksheet.SparklineGroups property instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public GroupCollection SparklineGroups => GetSparklineGroups();

    public GroupCollection GetSparklineGroups()
    {
        if (sparklineGroups == null)
        {
            sparklineGroups = new GroupCollection(this);
        }
        return sparklineGroups;
    }

    public SeriesCollection2 GetCharts()
    {
        return charts;
    }

    /// <summary>
    /// Existing drawings are cleared first. For a chart source, a new chart item is synchronized
    /// with the source's first chart, so that source must hold at least one chart. Otherwise cells
    /// and sparkline groups are copied only when the source has any.
    /// </summary>
    private void CopyDrawingsFrom(Worksheet3 source, CopyContext context)
    {
        ClearDrawings();
        if (source.state == SheetState.Chart)
        {
            ChartItem chart = new ChartItem(this);
            ChartItem sourceChart = source.charts[0];
            chart.GetView().Synchronize(sourceChart.GetView(), context);
            charts.AddItem(chart);
        }
        else
        {
            if (source.cells != null && source.cells.Count != 0)
            {
                GetCells().CopyFrom(source.GetCells(), context);
            }
            if (source.sparklineGroups != null && source.sparklineGroups.Count != 0)
            {
                GetSparklineGroups().CopyAllFrom(source.GetSparklineGroups(), context);
            }
        }
    }

    public AnchorCollection GetRows()
    {
        return rows;
    }

    /// <summary>
    /// Built over GetCells(), so the first call also creates the cells collection if it does not
    /// exist yet. GetItemCollection, GetOutlines and GetItemList follow the same pattern.
    /// </summary>
    public EntryCollection GetEntries()
    {
        if (entries == null)
        {
            entries = new EntryCollection(GetCells());
        }
        return entries;
    }

    internal EntryCollection GetEntriesInternal()
    {
        return entries;
    }

    public ItemCollection11 GetItemCollection()
    {
        if (itemCollection == null)
        {
            itemCollection = new ItemCollection11(GetCells());
        }
        return itemCollection;
    }

    public OutlineList GetOutlines()
    {
        if (outlines == null)
        {
            outlines = new OutlineList(GetCells());
        }
        return outlines;
    }

    public ItemCollection10 GetItemList()
    {
        if (itemList == null)
        {
            itemList = new ItemCollection10(GetCells());
        }
        return itemList;
    }

    internal ItemCollection10 GetItemListInternal()
    {
        return itemList;
    }

    public ShapeCollection2 GetCells()
    {
        if (cells == null)
        {
            // The collection is built on first use with the workbook's shape id provider, so shape
            // ids come from a source shared across sheets.
            cells = new ShapeCollection2(workbook, this, workbook.GetShapeIdProvider(), this, -1);
        }
        return cells;
    }

    internal ShapeCollection2 GetCellsInternal()
    {
        return cells;
    }

    /// <summary>
    /// Replaces the collection without clearing the old one or any wrapper collections built over
    /// it.
    /// </summary>
    internal void SetCells(ShapeCollection2 value)
    {
        cells = value;
    }

    public IndexCollection GetVbaProject()
    {
        if (vbaProject == null)
        {
            vbaProject = new IndexCollection(this);
        }
        return vbaProject;
    }

    public EntryCollection6 GetControls()
    {
        if (controls == null)
        {
            controls = new EntryCollection6(this);
        }
        return controls;
    }

    /// <summary>
    /// Only turns permissions off. Action values other than the four listed leave the permissions
    /// unchanged, but the protection object is still created.
    /// </summary>
    private void ApplyProtection(NameAction action)
    {
        SheetProtection sheetProtection = GetProtection();
        switch (action)
        {
            case NameAction.All:
                sheetProtection.SetAllowEditingContent(false);
                sheetProtection.SetAllowEditingObject(false);
                sheetProtection.SetAllowEditingScenario(false);
                break;
            case NameAction.Contents:
                sheetProtection.SetAllowEditingContent(false);
                break;
            case NameAction.Objects:
                sheetProtection.SetAllowEditingObject(false);
                break;
            case NameAction.Scenarios:
                sheetProtection.SetAllowEditingScenario(false);
                break;
        }
    }

    /// <summary>
    /// Applied only when there is no protection yet or the stored password hash is 0. Otherwise the
    /// call is silently ignored.
    /// </summary>
    public void Protect(NameAction action)
    {
        if (protection == null || protection.GetPasswordHashRaw() == 0)
        {
            MarkChanged(1);
            ApplyProtection(action);
        }
    }

    /// <summary>
    /// Existing protection must accept oldPassword, or the call is silently ignored. On success
    /// both the 16-bit legacy hash and the password itself are stored.
    /// </summary>
    public void Protect(NameAction action, string password, string oldPassword)
    {
        if (protection == null || protection.VerifyPassword(oldPassword))
        {
            MarkChanged(1);
            ApplyProtection(action);
            GetProtection().SetPasswordHash((ushort)LegacyHasher.ComputeHash(password));
            GetProtection().SetPassword(password);
        }
    }

    public void Unprotect()
    {
        Unprotect(null);
    }

    /// <summary>
    /// A wrong password throws FormulaException. Success drops the whole protection object, so
    /// IsProtected becomes false and later Protect calls need no old password.
    /// </summary>
    public void Unprotect(string password)
    {
        if (protection != null)
        {
            if (!protection.VerifyPassword(password))
            {
                throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-188251282));
            }
            MarkChanged(1);
            protection = null;
        }
    }

    public int GetIndex()
    {
        return index;
    }

    /// <summary>
    /// The change is marked even when the position is unchanged. After the workbook reorders its
    /// list, every sheet's index is rewritten from its new position and selected sheets are
    /// re-selected. Example: moving sheet 0 to position 2 of three makes the former sheets 1 and 2
    /// become 0 and 1.
    /// </summary>
    public void MoveTo(int position)
    {
        MarkChanged(1);
        if (position != index)
        {
            workbook.MoveSheet(index, position);
        }
        for (int i = 0; i < workbook.Count; i++)
        {
            Worksheet3 other = workbook[i];
            other.index = i;
            if (other.IsSelected())
            {
                workbook.SelectSheet(i);
            }
        }
    }

    /// <summary>
    /// Only the content permission is checked. A sheet whose protection restricts only objects or
    /// scenarios reports false.
    /// </summary>
    public bool IsProtected()
    {
        if (protection == null)
        {
            return false;
        }
        return !protection.GetAllowEditingContent();
    }

    public ColumnList GetColumnList()
    {
        return columnList;
    }

    public OutlineSettings GetOutlineSettings()
    {
        return outlineSettings;
    }

    public CommentList GetComments()
    {
        if (comments == null)
        {
            comments = new CommentList(this);
        }
        return comments;
    }

    public FlagPair GetFlagPair()
    {
        return flagPair;
    }

    /// <summary>
    /// Returns -1 once the view's row cursor is past 1048575. When the companion uses a row list,
    /// the first unlocked row's GetCount is returned. Otherwise the cursor is advanced past used
    /// rows and the new position is kept in the view without marking a change. Example: cursor 5
    /// with rows 5 and 6 used returns 7.
    /// </summary>
    public int GetNextFreeRow()
    {
        if (GetView().NextRow > 1048575)
        {
            return -1;
        }
        if (sheet.UsesRowList())
        {
            foreach (Row item in sheet.GetRows())
            {
                if (!item.IsLocked())
                {
                    return item.GetCount();
                }
            }
        }
        while (sheet.IsRowUsed(GetView().NextRow))
        {
            if (GetView().NextRow >= 1048575)
            {
                return -1;
            }
            GetView().NextRow++;
        }
        return GetView().NextRow;
    }

    /// <summary>
    /// Unlike SetNextFreeColumn, the value is stored without validation.
    /// </summary>
    public void SetNextFreeRow(int value)
    {
        MarkChanged(1);
        GetView().NextRow = value;
    }

    /// <summary>
    /// Same walk as GetNextFreeRow over columns, capped at 16383. The advanced cursor stays in the
    /// view.
    /// </summary>
    public int GetNextFreeColumn()
    {
        if (GetView().NextColumn > 16383)
        {
            return -1;
        }
        while (sheet.IsColumnUsed(GetView().NextColumn))
        {
            if (GetView().NextColumn >= 16383)
            {
                return -1;
            }
            GetView().NextColumn++;
        }
        return GetView().NextColumn;
    }

    public void SetNextFreeColumn(int value)
    {
        FormatUtilities.ValidateColumn(value);
        MarkChanged(1);
        GetView().NextColumn = value;
    }

    /// <summary>
    /// Only string-valued cells are checked, and the match is case-sensitive. The count is the
    /// number of cells changed, not the number of occurrences. Example: "a-a" with "a" to "b"
    /// becomes "b-b" and counts 1. An empty oldValue matches every string cell and then
    /// string.Replace throws ArgumentException.
    /// </summary>
    public int Replace(string oldValue, string newValue)
    {
        MarkChanged(1);
        int num = 0;
        for (int i = 0; i < sheet.GetRows().GetRowCount(); i++)
        {
            IEnumerator enumerator = sheet.GetRows().GetRowAt(i).GetEnumerator();
            while (enumerator.MoveNext())
            {
                CellEditor editor = (CellEditor)enumerator.Current;
                CellValue2 value;
                if ((value = editor.Cell.GetValue()).Kind == ValueKind11.String)
                {
                    string text;
                    if ((text = (string)value.Value).IndexOf(oldValue) != -1)
                    {
                        editor.SetText(text.Replace(oldValue, newValue));
                        num++;
                    }
                }
            }
        }
        return num;
    }

    public int GetZoom()
    {
        return GetView().GetZoom();
    }

    public void SetZoom(int value)
    {
        MarkChanged(1);
        GetView().SetZoom(value);
    }

    public PrintMode GetPrintMode()
    {
        return GetView().PrintMode;
    }

    public void SetPrintMode(PrintMode value)
    {
        MarkChanged(1);
        GetView().PrintMode = value;
    }

    public bool GetPageBreakPreview()
    {
        return GetView().GetPageBreakPreview();
    }

    public void SetPageBreakPreview(bool value)
    {
        MarkChanged(1);
        GetView().SetPageBreakPreview(value);
    }

    public bool GetPageLayoutView()
    {
        return GetView().PageLayoutView;
    }

    public void SetPageLayoutView(bool value)
    {
        MarkChanged(1);
        GetView().PageLayoutView = value;
    }

    public ArrayList GetSelectedRanges()
    {
        return GetView().GetSelectedRanges();
    }

    /// <summary>
    /// Color.Empty stands for automatic. Other colours are resolved against the workbook.
    /// </summary>
    public Color GetTabColor()
    {
        if (tabColor.IsAutomatic())
        {
            return Color.Empty;
        }
        return tabColor.GetColor(workbook.GetWorkbook());
    }

    /// <summary>
    /// An empty colour switches back to automatic. Any other colour is stored as an ARGB value.
    /// </summary>
    public void SetTabColor(Color value)
    {
        MarkChanged(1);
        if (ColorHelper.IsEmptyColor(value))
        {
            tabColor.SetAutomatic(true);
        }
        else
        {
            tabColor.SetColor(ColorModel.Argb, value.ToArgb());
        }
    }

    /// <summary>
    /// Index 64 and above means automatic, matching the 64 that GetTabColorIndex returns for
    /// automatic. No change is marked.
    /// </summary>
    internal void SetTabColorIndex(int colorIndex)
    {
        if (colorIndex >= 64)
        {
            tabColor.SetAutomatic(true);
            return;
        }
        tabColor.SetColor(ColorModel.Indexed, colorIndex);
    }

    internal int GetTabColorIndex()
    {
        if (tabColor.IsAutomatic())
        {
            return 64;
        }
        return tabColor.GetColorIndex(workbook, 64, false, out var _);
    }

    /// <summary>
    /// A gridline index of 64 or more returns Color.Empty. Lower indexes are looked up in the
    /// workbook palette.
    /// </summary>
    internal Color GetGridlineColor()
    {
        if (GetView().GridlineColorIndex >= 64)
        {
            return Color.Empty;
        }
        return workbook.GetPalette().GetColor(GetView().GridlineColorIndex);
    }

    /// <summary>
    /// The colour must already be in the workbook palette. Otherwise FormulaException is thrown
    /// before any change is marked.
    /// </summary>
    internal void SetGridlineColor(Color value)
    {
        int num = workbook.GetPalette().IndexOf(value);
        if (num == -1)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187701513));
        }
        MarkChanged(1);
        GetView().GridlineColorIndex = num;
    }

    /// <summary>
    /// A stored code name is returned as is. If no sheet in the workbook has one, a name is built
    /// from a pooled prefix and index+1 and not stored; for example, index 2 gives the prefix
    /// followed by "3".
    /// </summary>
    public string GetCodeName()
    {
        if (string.IsNullOrEmpty(codeName))
        {
            bool flag = false;
            for (int i = 0; i < workbook.Count; i++)
            {
                if (!string.IsNullOrEmpty(workbook[i].codeName))
                {
                    flag = true;
                    break;
                }
            }
            // When some sheets have code names, each sheet lacking one gets the next counter value
            // not used by any other sheet. The uniqueness check skips only this sheet's own
            // position. Example: if sheet 0 already holds the candidate for 1, an unnamed sheet 1
            // receives the candidate for 2.
            if (flag)
            {
                string text = null;
                int num = 0;
                for (int j = 0; j < workbook.Count; j++)
                {
                    Worksheet3 other = workbook[j];
                    if (other.codeName != null && other.codeName != string.Empty)
                    {
                        continue;
                    }
                    bool flag2;
                    do
                    {
                        num++;
                        text = StringPool.Lookup(-187786942) + num;
                        flag2 = false;
                        for (int k = 0; k < workbook.Count; k++)
                        {
                            if (k == GetIndex())
                            {
                                continue;
                            }
                            string text2 = workbook[k].codeName;
                            if (text2 != null && StringHelpers.EqualsIgnoreCase(text2, text))
                            {
                                flag2 = true;
                                break;
                            }
                        }
                    }
                    while (flag2);
                    // Non-macro sheets keep the generated name. For the first Macro-state sheet
                    // reached, the loop returns its candidate without storing it. Otherwise this
                    // sheet's field is filled in by the loop and returned below.
                    if (other.state != SheetState.Macro)
                    {
                        other.codeName = text;
                        continue;
                    }
                    return text;
                }
            }
            else
            {
                return StringPool.Lookup(-187786942) + (GetIndex() + 1);
            }
        }
        return codeName;
    }

    /// <summary>
    /// Besides storing the name, it updates the calc context's entry at this sheet's index when a
    /// context exists and the index is within its entry list.
    /// </summary>
    public void SetCodeName(string value)
    {
        MarkChanged(1);
        codeName = value;
        CalcContext calcContext = workbook.calcContext;
        if (calcContext != null)
        {
            int position = GetIndex();
            if (position < calcContext.GetSheetEntries().Count)
            {
                calcContext.GetSheetEntries()[position].CodeName = value;
            }
        }
    }

    /// <summary>
    /// Counts up from index+1 until the workbook has no sheet with that name. Example: at index 1
    /// it tries the prefix followed by "2", then "3", and so on.
    /// </summary>
    internal string NextDefaultName()
    {
        int num = GetIndex();
        string candidate;
        do
        {
            num++;
            candidate = StringPool.Lookup(-187786942) + num;
        }
        while (workbook.FindByName(candidate) != null);
        return candidate;
    }

    /// <summary>
    /// Measured once and cached. Call ResetRowHeights after anything that changes row heights.
    /// </summary>
    internal double[] GetRowHeights()
    {
        if (rowHeights == null)
        {
            rowHeights = FontMeasure.MeasureRowHeights(this);
        }
        return rowHeights;
    }

    internal void ResetRowHeights()
    {
        rowHeights = null;
    }

    internal ArrayList GetBackgroundParts()
    {
        return backgroundParts;
    }

    internal void SetBackgroundParts(ArrayList value)
    {
        backgroundParts = value;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    [InternalUse]
    public void SetBackgroundImageRaw(byte[] value)
    {
        // Same effect as SetBackgroundImage. The parts list is dropped so the new bytes take
        // precedence.
        MarkChanged(1);
        backgroundParts = null;
        backgroundImage = value;
    }

    /// <summary>
    /// Stored image bytes are returned directly. Otherwise a bitmap is rebuilt from the parts, and
    /// null is returned when neither form is set.
    /// </summary>
    public byte[] GetBackgroundImage()
    {
        if (backgroundImage != null)
        {
            return backgroundImage;
        }
        if (backgroundParts != null)
        {
            byte[] array = (byte[])backgroundParts[0];
            // Width is read at byte 16 and height at byte 18 of the first part, using
            // BitConverter's machine byte order. Pixel data starts at byte 24 of the first part
            // and at byte 4 of each later part.
            ushort num = BitConverter.ToUInt16(array, 16);
            ushort num2 = BitConverter.ToUInt16(array, 18);
            // Each row holds 3 bytes per pixel, padded to a multiple of 4. Example: width 5 gives
            // 15 bytes, 15 % 4 = 3, so 1 byte of padding is skipped after each row.
            int num3 = num * 3;
            int num4 = num3 % 4;
            if (num4 != 0)
            {
                num4 = 4 - num4;
                num3 += num4;
            }
            Bitmap bitmap = new Bitmap(num, num2);
            int num5 = 24;
            int num6 = 1;
            // Rows are filled bottom-up. Each pixel is read in blue, green, red order, and any of
            // the three bytes may start a new part, which skips that part's first 4 bytes.
            for (int num7 = num2 - 1; num7 >= 0; num7--)
            {
                for (int i = 0; i < num; i++)
                {
                    if (num5 >= array.Length)
                    {
                        array = (byte[])backgroundParts[num6++];
                        num5 = 4;
                    }
                    int blue = array[num5++];
                    if (num5 >= array.Length)
                    {
                        array = (byte[])backgroundParts[num6++];
                        num5 = 4;
                    }
                    int green = array[num5++];
                    if (num5 >= array.Length)
                    {
                        array = (byte[])backgroundParts[num6++];
                        num5 = 4;
                    }
                    int red = array[num5++];
                    bitmap.SetPixel(i, num7, Color.FromArgb(red, green, blue));
                }
                // The row padding can run past the end of a part. The excess is carried into the
                // next part after its 4 skipped bytes, except after the final row.
                num5 += num4;
                if (num7 != 0 && num5 >= array.Length)
                {
                    num5 -= array.Length;
                    array = (byte[])backgroundParts[num6++];
                    num5 += 4;
                }
            }
            using MemoryStream memoryStream = new MemoryStream();
            // The rebuilt bitmap is returned as PNG bytes, so callers always get PNG from the
            // parts form.
            bitmap.Save(memoryStream, ImageFormat.Png);
            bitmap.Dispose();
            return memoryStream.ToArray();
        }
        return null;
    }

    public void SetBackgroundImage(byte[] value)
    {
        MarkChanged(1);
        backgroundParts = null;
        backgroundImage = value;
    }

    internal object GetBackgroundData()
    {
        if (backgroundParts != null)
        {
            return backgroundParts;
        }
        return backgroundImage;
    }

    public CellRowCollection GetProtectedRanges()
    {
        if (protectedRanges == null)
        {
            protectedRanges = new CellRowCollection(this);
        }
        return protectedRanges;
    }

    public string GetActiveCell()
    {
        return GetView().GetActiveCell();
    }

    public void SetActiveCell(string value)
    {
        MarkChanged(1);
        GetView().SetActiveCell(value);
    }

    internal ArrayList GetExtraRecords()
    {
        return extraRecords;
    }

    internal void SetExtraRecords(ArrayList value)
    {
        MarkChanged(1);
        extraRecords = value;
    }

    public AttributeCollection GetAttributes()
    {
        if (attributes == null)
        {
            attributes = new AttributeCollection();
        }
        return attributes;
    }

    internal AttributeCollection GetAttributesInternal()
    {
        return attributes;
    }

    /// <summary>
    /// Puts the companion into page-layout update mode with a default colour mode, a column width
    /// cache and a layout marker. The finally block undoes all four even if layout throws.
    /// </summary>
    public CellRange6[] GetPrintPages(RenderOptions5 options)
    {
        sheet.GetRows().BeginUpdate(ChangeFlags.PageLayout);
        sheet.GetRows().SetColorMode(ColorValue.Default);
        sheet.columnCache = new ColumnWidthCache(sheet, 16383);
        sheet.layoutMarker = new LayoutMarker(sheet, -1, -1);
        try
        {
            PageLayout pageLayout = new PageLayout(workbook.GetWorkbook(), new DocumentExporter(workbook.GetWorkbook()), options);
            CodecHelper withIndex = new CodecHelper(new int[] { index });
            CodecHelper empty = new CodecHelper(new int[0]);
            // A hidden sheet passes an empty sheet set, while a visible sheet passes only its own
            // index.
            CodecHelper selected = (IsVisible() ? withIndex : empty);
            pageLayout.UpdateOverflowFlags(selected);
            CellRange6[] array = new CellRange6[pageLayout.pages.Count];
            for (int num = 0; num < pageLayout.pages.Count; num++)
            {
                // Each page's area is copied into a CellRange6 as first and last row and column.
                PageEntry page = (PageEntry)pageLayout.pages[num];
                array[num] = default(CellRange6);
                array[num].StartRow = page.Area.FirstRow;
                array[num].StartColumn = page.Area.FirstColumn;
                array[num].EndRow = page.Area.LastRow;
                array[num].EndColumn = page.Area.LastColumn;
            }
            return array;
        }
        finally
        {
            sheet.GetRows().EndUpdate();
            sheet.GetRows().ResetColorMode();
            sheet.ReleaseLayoutMarker();
            sheet.ReleaseColumnCache();
        }
    }

    public CellRangeCollection3 GetCellRanges()
    {
        if (cellRanges == null)
        {
            cellRanges = new CellRangeCollection3(this);
        }
        return cellRanges;
    }

    internal CellRangeCollection3 GetCellRangesInternal()
    {
        return cellRanges;
    }

    public override string ToString()
    {
        return new StringBuilder(StringPool.Lookup(-188251353)).Append(GetName()).Append(StringPool.Lookup(-187750729)).ToString();
    }

    internal EntryList GetMetadata()
    {
        if (metadata == null)
        {
            metadata = new EntryList();
        }
        return metadata;
    }

    internal void SetMetadata(EntryList value)
    {
        metadata = value;
    }

    public EntryCollection12 GetHeaderFooter()
    {
        if (headerFooter == null)
        {
            headerFooter = new EntryCollection12();
        }
        return headerFooter;
    }

    /// <summary>
    /// The token is registered with the workbook's notifier before the companion. Unsubscribe
    /// removes it in the reverse order.
    /// </summary>
    public void Subscribe(HandleToken token)
    {
        GetWorkbook().changeNotifier.Register(token, ParseMode2.Default);
        sheet.AddHandle(token);
    }

    public void Unsubscribe(HandleToken token)
    {
        sheet.RemoveHandle(token);
        GetWorkbook().changeNotifier.Unregister(token);
    }

    /// <summary>
    /// Converts between reference styles: the parser reads in the style opposite to useR1C1 and the
    /// formatter writes in the useR1C1 style, with relative references anchored at row and column.
    /// The formula must be non-empty because its first character is read, and a leading '=' is
    /// skipped before compiling.
    /// </summary>
    public string ConvertFormula(string formula, bool useR1C1, int row, int column)
    {
        FormulaParser parser = new FormulaParser(this, ParseMode2.CellFormula, false)
        {
            BaseRow = row,
            BaseColumn = (short)column,
            IsStrictSyntax = true
        };
        parser.hasHeader = !useR1C1;
        char[] chars = formula.ToCharArray();
        byte[] tokens = parser.CompileTokens(chars, (chars[0] == '=') ? 1 : 0, chars.Length, false);
        parser.Dispose();
        FormatOptions2 formatter;
        // With the shared-formatter permission, the notifier's formatter is attached to this sheet
        // and kept afterwards. Otherwise a local formatter is built and disposed after writing.
        if (saveOptions.HasPermission(LayoutFlags.SharedFormatter))
        {
            formatter = GetWorkbook().changeNotifier.AcquireFormatter(false);
            formatter.Attach(this);
        }
        else
        {
            formatter = new FormatOptions2(this, ParseMode2.Default, false);
        }
        formatter.hasHeader = useR1C1;
        formatter.BaseRow = row;
        formatter.BaseColumn = (short)column;
        formatter.Enabled = true;
        formatter.ResetFormulaState();
        formatter.TrackReferences = false;
        // Capacity grows by half when writing R1C1. Example: 10 input characters reserve 15.
        StringBuilder stringBuilder = new StringBuilder(useR1C1 ? (chars.Length + (chars.Length >> 1)) : chars.Length);
        formatter.Decode(tokens, 0, -1);
        formatter.WriteTo(stringBuilder);
        if (!saveOptions.HasPermission(LayoutFlags.SharedFormatter))
        {
            formatter.Dispose();
        }
        // When the input had no leading '=', the first character of the written output is dropped.
        if (chars[0] != '=')
        {
            return stringBuilder.ToString(1, stringBuilder.Length - 1);
        }
        return stringBuilder.ToString();
    }

    public object Evaluate(string formula)
    {
        return Evaluate(formula, new FormulaParseOptions(), new CalculationOptions(), 0, 0, null);
    }

    public object Evaluate(string formula, CalculationOptions options)
    {
        return Evaluate(formula, new FormulaParseOptions(), options, 0, 0, null);
    }

    /// <summary>
    /// Evaluates a formula against this sheet, marking a change only when the options can modify
    /// cells. Syntax checking is not strict, unlike in ConvertFormula.
    /// </summary>
    public object Evaluate(string formula, FormulaParseOptions parseOptions, CalculationOptions options, int baseRow, int baseColumn, EvaluationScope scope)
    {
        if (options.IsModifying())
        {
            MarkChanged(1);
        }
        FormulaParser parser = new FormulaParser(this, ParseMode2.CellFormula, false)
        {
            ReferenceTable = parseOptions.ReferenceTable,
            hasHeader = parseOptions.HasHeader,
            BaseRow = baseRow,
            BaseColumn = (short)baseColumn,
            IsStrictSyntax = false
        };
        byte[] array = parser.CompileFormula(formula);
        EvalContext context;
        // The context comes from the scope when one is given, otherwise from the notifier under
        // the shared-context permission (with the parser reset and attached), otherwise a new
        // local context is built.
        if (scope != null)
        {
            context = new EvalContext(scope.Context);
        }
        else if (saveOptions.HasPermission(LayoutFlags.SharedContext))
        {
            context = GetWorkbook().changeNotifier.AcquireContext(options);
            parser.ResetFormulaState();
            parser.Attach(this);
            context.ArrayMode = false;
        }
        else
        {
            context = new EvalContext(this, ContextKind.Evaluate, options);
        }
        if (!saveOptions.HasPermission(LayoutFlags.SharedParser))
        {
            parser.Dispose();
        }
        // Base row and column are set on the context after it is chosen, so shared and scope
        // contexts also evaluate relative to the given cell.
        context.BaseRow = baseRow;
        context.BaseColumn = (short)baseColumn;
        Cell2 cell = ControlLookup.CreateFromBytes(context, array, 0, -1);
        // Returns null when the compiled bytes yield no cell.
        object result = cell?.GetResult(context);
        // Only a context built here without a scope is disposed. Shared contexts stay with the
        // notifier, and scope-based ones are not disposed here.
        if (scope == null && !saveOptions.HasPermission(LayoutFlags.SharedContext))
        {
            context.Dispose();
        }
        return result;
    }

    public object[][] EvaluateArray(string formula, CalculationOptions options)
    {
        return EvaluateArray(formula, new FormulaParseOptions(), options, 0, 0, -1, -1, null);
    }

    public object[][] EvaluateArray(string formula, CalculationOptions options, int rowLimit, int columnLimit)
    {
        return EvaluateArray(formula, new FormulaParseOptions(), options, 0, 0, rowLimit, columnLimit, null);
    }

    /// <summary>
    /// Same flow as Evaluate, but array mode is on in both parser and context. The result is cut to
    /// rowLimit by columnLimit, with -1 passed by the shorter overloads.
    /// </summary>
    public object[][] EvaluateArray(string formula, FormulaParseOptions parseOptions, CalculationOptions options, int baseRow, int baseColumn, int rowLimit, int columnLimit, EvaluationScope scope)
    {
        if (options.IsModifying())
        {
            MarkChanged(1);
        }
        FormulaParser parser = new FormulaParser(this, ParseMode2.CellFormula, false)
        {
            ReferenceTable = parseOptions.ReferenceTable,
            hasHeader = parseOptions.HasHeader,
            BaseRow = baseRow,
            BaseColumn = (short)baseColumn,
            IsStrictSyntax = false,
            ArrayMode = true
        };
        byte[] array = parser.CompileFormula(formula);
        if (!saveOptions.HasPermission(LayoutFlags.SharedParser))
        {
            parser.Dispose();
        }
        EvalContext context;
        if (scope != null)
        {
            context = new EvalContext(scope.Context);
        }
        else if (saveOptions.HasPermission(LayoutFlags.SharedContext))
        {
            context = GetWorkbook().changeNotifier.AcquireContext(options);
            parser.ResetFormulaState();
            parser.Attach(this);
            // A borrowed shared context has its area limit reset to empty so that a limit from an
            // earlier use does not cut this result.
            context.areaLimit = CellRange6.Empty;
        }
        else
        {
            context = new EvalContext(this, ContextKind.Evaluate, options);
        }
        context.ArrayMode = true;
        Cell2 cell = ControlLookup.CreateFromBytesChecked(context, array, 0, -1, false);
        // expandingArray is set only around the array evaluation and cleared right after it.
        context.expandingArray = true;
        ICursor cursor = ArrayViewFactory.Evaluate(cell.Resolve(context, CellFlags.Array), context);
        context.expandingArray = false;
        object[][] result;
        // A null cursor gives a null result. Otherwise the cursor is turned into a jagged array
        // and then flagged.
        if (cursor == null)
        {
            result = null;
        }
        else
        {
            result = ArrayViewFactory.ToJaggedArrayRange(cursor, context, true, rowLimit, columnLimit);
            ((ComponentBase)cursor).SetFlag(true);
        }
        if (scope == null && !saveOptions.HasPermission(LayoutFlags.SharedContext))
        {
            context.Dispose();
        }
        return result;
    }

    /// <summary>
    /// Recalculates this sheet's formula cells. The first pass readies every sheet, and the finally
    /// block ends each sheet's row update and releases or disposes the context before a recorded
    /// error is rethrown.
    /// </summary>
    public void Calculate(CalculationOptions options, bool allSheets)
    {
        MarkChanged(1);
        EvalContext context;
        if (saveOptions.HasPermission(LayoutFlags.SharedContext))
        {
            context = GetWorkbook().changeNotifier.AcquireContext(options);
            context.Attach(this);
        }
        else
        {
            context = new EvalContext(this, ContextKind.Calculate, options);
        }
        context.calculating = context.engine.fullRecalc;
        FormulaException error = null;
        try
        {
            int num = workbook.Count - 1;
            while (num > -1)
            {
                Worksheet3 other = workbook[num];
                Worksheet2 otherData = other.GetSheet();
                CellCollection3 otherFormulas = otherData.formulaCells;
                // Row updates are bracketed here unless the KeepUpdates flag is set, and the
                // finally block ends them under the same condition.
                if (!saveOptions.HasFlag(ModeKind4.KeepUpdates))
                {
                    otherData.GetRows().BeginUpdate(ChangeFlags.Calculation);
                }
                // A full recalculation ensures every sheet's formula journal. Otherwise the target
                // sheets, meaning all sheets or just this one, get flag 0 and the rest get flag 2.
                if (context.engine.fullRecalc)
                {
                    otherFormulas.EnsureJournal();
                }
                else if (allSheets || num == index)
                {
                    otherFormulas.PropagateFlag(0);
                }
                else
                {
                    otherFormulas.PropagateFlag(2);
                }
                num--;
            }
            workbook.ResetCalculationChain();
            Worksheet2 current = sheet;
            FormulaEngine engine = current.GetRows().formulaEngine;
            CellValue2 probe = new CellValue2();
            CellCollection3 formulaCells = current.formulaCells;
            // The bound is read once before the loop, and the loop walks this sheet's formula
            // cells.
            int usedLength = formulaCells.UsedLength;
            ProcessStep checker = GetOwnerWorkbook().CancellationChecker;
            for (int i = 0; i < usedLength; i++)
            {
                FormulaCell2 cell = formulaCells[i];
                // Cells that are null or have a nonzero status are skipped.
                if (cell == null || cell.GetStatus() != 0)
                {
                    continue;
                }
                probe.Key = cell.columnKey;
                // The engine's entry at the cell's row and column keys must still be this cell. A
                // stale entry is removed from the formula list instead of being calculated.
                CellValue2 found = engine.LookupEntry(cell.rowKey, probe, 4);
                if (found == null || found.Value != cell)
                {
                    formulaCells.RemoveAt(i);
                    continue;
                }
                // On cancellation the method returns at once, without calling Finish on the
                // engine. The finally block still runs.
                if (checker.ValidateAt(100))
                {
                    return;
                }
                context.CalculateCell(cell);
            }
            context.engine.Finish(context);
        }
        catch (FormulaException ex)
        {
            // An Interrupted error with an empty message is swallowed. Any other FormulaException
            // is kept and rethrown after cleanup.
            if (ex.GetKind() != ErrorKind.Interrupted || !string.IsNullOrEmpty(ex.Message))
            {
                error = ex;
            }
        }
        finally
        {
            for (int num = workbook.Count - 1; num > -1; num--)
            {
                Worksheet3 other = workbook[num];
                if (!saveOptions.HasFlag(ModeKind4.KeepUpdates))
                {
                    other.GetSheet().GetRows().EndUpdate();
                }
            }
            if (saveOptions.HasPermission(LayoutFlags.SharedContext))
            {
                context.calculating = false;
            }
            else
            {
                context.Dispose();
            }
        }
        if (error != null)
        {
            throw error;
        }
    }

    /// <summary>
    /// With a source given, only its matches on this sheet are returned. Otherwise matches from
    /// every content run in the workbook are gathered, in run order.
    /// </summary>
    public ArrayList FindAll(string text, ContentRun source)
    {
        if (source != null)
        {
            return source.FindRanges(text, index);
        }
        ArrayList arrayList = new ArrayList();
        foreach (ContentRun item in workbook.GetContentRuns())
        {
            foreach (CellRange6 item2 in item.FindRanges(text, index))
            {
                arrayList.Add(item2);
            }
        }
        return arrayList;
    }

    public ExtensionSet GetExtensions()
    {
        if (extensions == null)
        {
            extensions = new ExtensionSet();
        }
        return extensions;
    }

    /// <summary>
    /// Marks change bit 2 rather than 1. Each distinct image source is updated once, with repeats
    /// found by reference in a short list. Example: three images where two share a source give two
    /// UpdateAll calls. Calling GetImages creates an empty image collection when there is none.
    /// </summary>
    public void RefreshAll()
    {
        MarkChanged(2);
        int count = GetImages().Count;
        SheetGraphic graphic = null;
        List<EntryBase> list = new List<EntryBase>();
        for (int i = 0; i < count; i++)
        {
            graphic = GetImages()[i];
            bool flag = false;
            foreach (EntryBase item in list)
            {
                if (graphic.Source == item)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                graphic.Source.UpdateAll(true, true);
                list.Add(graphic.Source);
            }
        }
    }
}
