using System;
using System.Collections.Generic;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Result;
using Aspose.Cells;
using Rectangle = GalnoRas.Comparison.Result.Rectangle;

/// <summary>
/// Class CellComparisonItem2.
/// </summary>
internal sealed class CellComparisonItem2 : SettingsBase2
{
    /// <summary>
    /// The cell.
    /// </summary>
    private readonly Cell cell;

    /// <summary>
    /// The range.
    /// </summary>
    private readonly NumberStyleBase range;

    /// <summary>
    /// The formatting runs
    /// </summary>
    private BoxMetrics[] formattingRuns;

    /// <summary>
    /// The fill.
    /// </summary>
    private NumberStyleBase fill;

    /// <summary>
    /// The style.
    /// </summary>
    private IShapeStyle style;

    /// <summary>
    /// The bounds.
    /// </summary>
    private Rectangle bounds;

    /// <summary>
    /// The column.
    /// </summary>
    private int column;

    /// <summary>
    /// The row.
    /// </summary>
    private int row;

    /// <summary>
    /// The page number.
    /// </summary>
    private int pageNumber;

    /// <summary>
    /// The name.
    /// </summary>
    private string name;

    /// <summary>
    /// The title.
    /// </summary>
    private string title;

    /// <summary>
    /// The hint.
    /// </summary>
    private string hint;

    /// <summary>
    /// The comment.
    /// </summary>
    private string comment;

    /// <summary>
    /// A value indicating whether this instance is merged.
    /// </summary>
    private bool isMerged;

    /// <summary>
    /// A value indicating whether this instance is style.
    /// </summary>
    private bool isStyle;

    /// <summary>
    /// Initializes a new instance of the <see cref="CellComparisonItem2" /> class.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="range">The range.</param>
    internal CellComparisonItem2(Cell cell, NumberStyleBase range)
    {
        // With a null cell nothing is set, so the runs, style, key and hint stay null and the
        // child list is not created.
        if (cell != null)
        {
            // Level holds the row and Width holds the column; SetSize keeps both in step with the
            // range.
            SetLevel(cell.Row);
            SetWidth(cell.Column);
            this.cell = cell;
            // This must come after the cell is assigned, because GetFormattingRuns reads
            // this.cell.
            SetFormattingRuns(GetFormattingRuns());
            SetVisible(false);
            SetItemName(GetHint(cell));
            this.range = range;
            SetFill(this.range);
            StyleChanges(new List<StyleChangeInfo>());
            SetTarget(new ComparisonStyle(cell, true));
            SetKey(cell.Name);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CellComparisonItem2" /> class.
    /// </summary>
    /// <param name="name">The name.</param>
    internal CellComparisonItem2(string name)
    {
        // A name-only item wraps no cell, so Enabled and Tag log a failure and return false and
        // null. FormattingRuns stays null here, and GetChangeInfoList needs it set.
        SetItemName(name);
        StyleChanges(new List<StyleChangeInfo>());
        children = new List<ChangeStateBase>();
    }

    /// <summary>
    /// Gets the formatting runs.
    /// </summary>
    internal sealed override BoxMetrics[] FormattingRuns()
    {
        return this.formattingRuns;
    }

    /// <summary>
    /// Sets the formatting runs.
    /// </summary>
    internal sealed override void SetFormattingRuns(BoxMetrics[] value)
    {
        this.formattingRuns = value;
    }

    /// <summary>
    /// Gets the fill.
    /// </summary>
    internal sealed override NumberStyleBase Fill()
    {
        return this.fill;
    }

    /// <summary>
    /// Sets the fill.
    /// </summary>
    internal sealed override void SetFill(NumberStyleBase value)
    {
        this.fill = value;
    }

    /// <summary>
    /// Gets the style.
    /// </summary>
    internal sealed override IShapeStyle Target()
    {
        return this.style;
    }

    /// <summary>
    /// Sets the style.
    /// </summary>
    internal sealed override void SetTarget(IShapeStyle value)
    {
        this.style = value;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    internal override Rectangle Bounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    internal override void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    /// <summary>
    /// Gets the column.
    /// </summary>
    internal sealed override int Width()
    {
        return this.column;
    }

    /// <summary>
    /// Sets the column.
    /// </summary>
    internal sealed override void SetWidth(int value)
    {
        this.column = value;
    }

    /// <summary>
    /// Gets the row.
    /// </summary>
    internal sealed override int Level()
    {
        return this.row;
    }

    /// <summary>
    /// Sets the row.
    /// </summary>
    internal sealed override void SetLevel(int value)
    {
        this.row = value;
    }

    /// <summary>
    /// Gets the page number.
    /// </summary>
    internal override int Index()
    {
        return this.pageNumber;
    }

    /// <summary>
    /// Sets the page number.
    /// </summary>
    internal override void SetIndex(int value)
    {
        this.pageNumber = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    internal sealed override string Key()
    {
        return this.name;
    }

    /// <summary>
    /// Sets the name.
    /// </summary>
    internal sealed override void SetKey(string value)
    {
        this.name = value;
    }

    /// <summary>
    /// Gets the title.
    /// </summary>
    internal override string Title()
    {
        return this.title;
    }

    /// <summary>
    /// Sets the title.
    /// </summary>
    internal override void SetTitle(string value)
    {
        this.title = value;
    }

    /// <summary>
    /// Gets the hint.
    /// </summary>
    internal sealed override string ItemName()
    {
        return this.hint;
    }

    /// <summary>
    /// Sets the hint.
    /// </summary>
    internal sealed override void SetItemName(string value)
    {
        this.hint = value;
    }

    /// <summary>
    /// Gets the comment.
    /// </summary>
    internal override string Comment()
    {
        return this.comment;
    }

    /// <summary>
    /// Sets the comment.
    /// </summary>
    internal override void SetComment(string value)
    {
        this.comment = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is merged.
    /// </summary>
    internal override bool Visible()
    {
        return this.isMerged;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is merged.
    /// </summary>
    internal override void SetEnabled(bool value)
    {
        this.isMerged = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is style.
    /// </summary>
    internal sealed override bool IsHidden()
    {
        return this.isStyle;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is style.
    /// </summary>
    internal sealed override void SetVisible(bool value)
    {
        this.isStyle = value;
    }

    /// <summary>
    /// Gets the hint for the cell.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <returns>The hint.</returns>
    private string GetHint(Cell cell)
    {
        // A null value gives an empty hint. When a fill is set, its name is added after a space,
        // so "12.50" and "Total" give "12.50 Total".
        string hint = cell.Value != null ? cell.DisplayStringValue : string.Empty;
        if (Fill() != null)
        {
            hint = hint + " " + Fill().ItemName();
        }

        return hint;
    }

    /// <summary>
    /// Gets a value indicating whether the cell has a style set.
    /// </summary>
    /// <returns>Returns true if it is a style.</returns>
    internal override bool Enabled()
    {
        // Any failure while reading the cell is logged and treated as "no style set".
        try
        {
            return this.cell.IsStyleSet;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
        }

        return false;
    }

    /// <summary>
    /// Gets a value for cell.
    /// </summary>
    /// <returns>Returns cell value.</returns>
    internal override object Tag()
    {
        // Null is returned both for an empty cell and for a failed read, so the caller cannot tell
        // them apart.
        try
        {
            return this.cell.Value;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
        }

        return null;
    }

    /// <summary>
    /// Sets a value for cell.
    /// </summary>
    /// <param name="value">The value.</param>
    internal override void SetTag(object value)
    {
        // Failures are logged and swallowed, so the caller is not told when the value was not
        // stored.
        try
        {
            this.cell.PutValue(value);
        }
        catch (Exception ex)
        {
            LoggerHub.LogError(ex.Message, ex);
        }
    }

    /// <summary>
    /// Gets the type.
    /// </summary>
    /// <returns>Type.</returns>
    internal override string Label()
    {
        return "Cell";
    }

    /// <summary>
    /// Sets the row and the column of the cell and its range.
    /// </summary>
    /// <param name="row">The row.</param>
    /// <param name="column">The column.</param>
    internal override void SetSize(int row, int column)
    {
        this.SetLevel(row);
        this.SetWidth(column);
        // The range may be null. When it is present, it moves to the same row and column so both
        // stay aligned.
        if (this.range != null)
        {
            this.range.Row(row);
            this.range.Column(column);
        }
    }

    /// <summary>
    /// Gets the copy.
    /// </summary>
    /// <returns>Returns copy.</returns>
    internal override object Value()
    {
        // This returns the wrapped Cell itself, so changes made through it reach the workbook
        // cell.
        return this.cell;
    }

    /// <summary>
    /// Gets the change info list.
    /// </summary>
    /// <returns>Change info as list.</returns>
    internal override List<ChangeStateBase> GetChangeInfoList()
    {
        var changeInfoList = new List<ChangeStateBase>();

        // Each run must also be a ChangeStateBase, or the explicit cast throws
        // InvalidCastException.
        foreach (BoxMetrics info in this.FormattingRuns())
        {
            changeInfoList.Add((ChangeStateBase)info);
        }

        return changeInfoList;
    }

    /// <summary>
    /// Gets all formatting runs.
    /// </summary>
    /// <returns>Formatting runs.</returns>
    private BoxMetrics[] GetFormattingRuns()
    {
        var formattingRuns = new List<BoxMetrics>();
        // A null result means the cell has no per-character formatting, so the whole display text
        // becomes one run using the font of the cell style.
        FontSetting[] characters = this.cell.GetCharacters();
        if (characters != null)
        {
            foreach (FontSetting characterRun in characters)
            {
                // Run offsets index into the display string: for "Hello world", a run at 6 with
                // length 5 yields "world". If a run reaches past the end of the string, Substring
                // throws.
                string text = this.cell.DisplayStringValue.Substring(characterRun.StartIndex, characterRun.Length);
                var formattingRun = new ComparisonRunItem(new ComparisonFont(characterRun.Font), text, GalnoRas.Comparison.Options.ChangeType.None);
                formattingRuns.Add(formattingRun);
            }
        }
        else
        {
            var noSplitFormattingRun = new ComparisonRunItem(new ComparisonFont(this.cell.GetStyle().Font), this.cell.DisplayStringValue, GalnoRas.Comparison.Options.ChangeType.None);
            formattingRuns.Add(noSplitFormattingRun);
        }

        return formattingRuns.ToArray();
    }

    /// <summary>
    /// Returns a copy of this instance.
    /// </summary>
    /// <returns>Copy of this instance.</returns>
    public override object Clone()
    {
        // The constructor rebuilds the runs, hint, key and style from the same cell and range, and
        // the lines below then overwrite the copied state.
        var newCell = new CellComparisonItem2(this.cell, this.range);
        newCell.SetIndex(this.Index());
        newCell.StyleChanges(this.StyleChanges());
        // The child list is shared by reference rather than copied, so changes to one item's
        // children also show in the clone.
        newCell.children = this.children;
        newCell.ChangeType(this.ChangeType());
        newCell.SetVisible(this.IsHidden());
        newCell.SetTarget(this.Target());
        newCell.SetFill(this.Fill());
        newCell.SetKey(this.Key());

        return newCell;
    }
}
