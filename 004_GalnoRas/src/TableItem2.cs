using Aspose.Slides;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Comparison.Slides.Styles;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

internal sealed class TableItem2 : ChartDataBase
{
    #region Fields

    /// <summary>
    /// The value of the table of the TableItem2 class
    /// </summary>
    private readonly ITable _value;

    /// <summary>
    /// The value of the rows of the TableItem2 class
    /// </summary>
    private List<RowBase> _rows;

    /// <summary>
    /// The value of the columns of the TableItem2 class
    /// </summary>
    private List<ShapeList> _columns;

    /// <summary>
    /// The value of the styles of the TableItem2 class
    /// </summary>
    private List<StyleChangeInfo> _styles;

    /// <summary>
    /// The value of the change type of the TableItem2 class
    /// </summary>
    private ChangeType _changeType;

    /// <summary>
    /// The value of the style of the TableItem2 class
    /// </summary>
    private ChartTitleStyle _style;

    /// <summary>
    /// The value of the content of the TableItem2 class
    /// </summary>
    private string[,] _content;

    /// <summary>
    /// The value of the formatted content of the TableItem2 class
    /// </summary>
    private string[,] _leftContent;

    /// <summary>
    /// The value of the left offsets of the TableItem2 class
    /// </summary>
    private List<double> _leftOffsets;

    /// <summary>
    /// The value of the top offsets of the TableItem2 class
    /// </summary>
    private List<double> _topOffsets;

    /// <summary>
    /// The value of the right offsets of the TableItem2 class
    /// </summary>
    private List<double> _rightOffsets;

    /// <summary>
    /// The value of the bottom offsets of the TableItem2 class
    /// </summary>
    private List<double> _bottomOffsets;

    /// <summary>
    /// The value of the child nodes of the TableItem2 class
    /// </summary>
    private List<ComparisonNode3> _children;

    /// <summary>
    /// The value of the bounds of the TableItem2 class
    /// </summary>
    private RectangleF _bounds;

    #endregion Fields

    /// <summary>
    /// Initializes a new instance of the <see cref="TableItem2"/> class.
    /// </summary>
    /// <param name="table">The original table.</param>
    internal TableItem2(ITable table)
    {
        // This overload of WriteChildren takes the style list, so it sets the styles, not the
        // child nodes.
        this.WriteChildren(new List<StyleChangeInfo>());
        this.WriteStyleTarget(new ComparisonTableStyle(table));
        // The table must be stored before LoadCells runs, because LoadCells reads its columns.
        this._value = table;
        this.WriteChangeType(ChangeType.None);
        this.WriteChildren(new List<ComparisonNode3>());
        // The bounds are copied once here. Later calls to SetWidth, SetHeight, SetLeft or
        // SetBottom change the table but leave these bounds as they were.
        this.WriteBounds(new RectangleF(table.X, table.Y, table.Width, table.Height));
        // LoadCells adds to childNodes, not to the list set just above.
        this.LoadCells();
    }

    #region Properties

    /// <summary>
    /// Gets the styles.
    /// </summary>
    /// <returns>The styles.</returns>
    internal sealed override List<StyleChangeInfo> ReadStyles()
    {
        // This list starts empty in the constructor and is never null unless a caller sets null.
        return this._styles;
    }

    /// <summary>
    /// Sets the styles.
    /// </summary>
    /// <param name="value">The styles.</param>
    internal sealed override void WriteChildren(List<StyleChangeInfo> value)
    {
        this._styles = value;
    }

    /// <summary>
    /// Retrieves the Slide Element
    /// </summary>
    /// <returns></returns>
    public override string GetDisplayText()
    {
        return "Table";
    }

    /// <summary>
    /// Gets the type of the change.
    /// </summary>
    /// <returns>The type of the change.</returns>
    internal sealed override ChangeType ReadChangeType()
    {
        return this._changeType;
    }

    /// <summary>
    /// Sets the type of the change.
    /// </summary>
    /// <param name="value">The type of the change.</param>
    internal sealed override void WriteChangeType(ChangeType value)
    {
        this._changeType = value;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The width.</returns>
    internal override float Width()
    {
        return this._value.Width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    /// <param name="value">The width.</param>
    internal override void SetWidth(float value)
    {
        this._value.Width = value;
    }

    /// <summary>
    /// Gets the height.
    /// </summary>
    /// <returns>The height.</returns>
    internal override float Height()
    {
        return this._value.Height;
    }

    /// <summary>
    /// Sets the height.
    /// </summary>
    /// <param name="value">The height.</param>
    internal override void SetHeight(float value)
    {
        this._value.Height = value;
    }

    /// <summary>
    /// Gets the X position.
    /// </summary>
    /// <returns>The X position.</returns>
    internal override float Left()
    {
        return this._value.X;
    }

    /// <summary>
    /// Sets the X position.
    /// </summary>
    /// <param name="value">The X position.</param>
    internal override void SetLeft(float value)
    {
        this._value.X = value;
    }

    /// <summary>
    /// Gets the Y position.
    /// </summary>
    /// <returns>The Y position.</returns>
    internal override float Bottom()
    {
        return this._value.Y;
    }

    /// <summary>
    /// Sets the Y position.
    /// </summary>
    /// <param name="value">The Y position.</param>
    internal override void SetBottom(float value)
    {
        this._value.Y = value;
    }

    /// <summary>
    /// Gets the style.
    /// </summary>
    /// <returns>The style.</returns>
    internal sealed override ChartTitleStyle ReadStyleTarget()
    {
        return this._style;
    }

    /// <summary>
    /// Sets the style.
    /// </summary>
    /// <param name="value">The style.</param>
    internal sealed override void WriteStyleTarget(ChartTitleStyle value)
    {
        this._style = value;
    }

    /// <summary>
    /// Gets the table rows.
    /// </summary>
    /// <returns>The table rows.</returns>
    internal override List<RowBase> RowItems()
    {
        // The row wrappers are built on the first call and then cached. Rows added to or removed
        // from the table later are not reflected here.
        if (this._rows == null)
        {
            this._rows = new List<RowBase>();
            foreach (IRow r in this._value.Rows)
            {
                this._rows.Add(new TableRowItem(r));
            }
        }
        return this._rows;
    }

    /// <summary>
    /// Gets the columns.
    /// </summary>
    /// <returns>The columns.</returns>
    internal override List<ShapeList> ColumnItems()
    {
        // The column wrappers are built once and cached, the same way as the rows.
        if (this._columns == null)
        {
            this._columns = new List<ShapeList>();
            foreach (IColumn c in this._value.Columns)
            {
                this._columns.Add(new ColumnWrapper(c));
            }
        }
        return this._columns;
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    /// <returns>The content.</returns>
    internal override string[,] ContentTexts()
    {
        // This is null until SetContentTexts is called; the constructor does not fill it.
        return this._content;
    }

    /// <summary>
    /// Sets the content.
    /// </summary>
    /// <param name="value">The content.</param>
    internal override void SetContentTexts(string[,] value)
    {
        this._content = value;
    }

    /// <summary>
    /// Gets the formatted content.
    /// </summary>
    /// <returns>The formatted content.</returns>
    internal override string[,] FormattedTexts()
    {
        // This is null until SetFormattedTexts is called.
        return this._leftContent;
    }

    /// <summary>
    /// Sets the formatted content.
    /// </summary>
    /// <param name="value">The formatted content.</param>
    internal override void SetFormattedTexts(string[,] value)
    {
        this._leftContent = value;
    }

    /// <summary>
    /// Gets the cells, column by column.
    /// </summary>
    /// <returns>The cells.</returns>
    internal override List<ParagraphStyleBase> GetCells()
    {
        // A new list of new wrappers is built on every call. Aspose's ITable indexer takes the
        // column first, so i is the column and j is the row. For 2 columns and 3 rows the order is
        // c0r0, c0r1, c0r2, c1r0, c1r1, c1r2.
        List<ParagraphStyleBase> cells = new List<ParagraphStyleBase>();
        for (int i = 0; i < this._value.Columns.Count; i++)
        {
            for (int j = 0; j < this._value.Rows.Count; j++)
            {
                cells.Add(new CellComparisonItem(this._value[i, j]));
            }
        }
        return cells;
    }

    /// <summary>
    /// Gets the left offsets.
    /// </summary>
    /// <returns>The left offsets.</returns>
    internal override List<double> LeftOffsets()
    {
        // All four offset lists stay null until their setters are called.
        return this._leftOffsets;
    }

    /// <summary>
    /// Sets the left offsets.
    /// </summary>
    /// <param name="value">The left offsets.</param>
    internal override void SetLeftOffsets(List<double> value)
    {
        this._leftOffsets = value;
    }

    /// <summary>
    /// Gets the top offsets.
    /// </summary>
    /// <returns>The top offsets.</returns>
    internal override List<double> TopOffsets()
    {
        return this._topOffsets;
    }

    /// <summary>
    /// Sets the top offsets.
    /// </summary>
    /// <param name="value">The top offsets.</param>
    internal override void SetTopOffsets(List<double> value)
    {
        this._topOffsets = value;
    }

    /// <summary>
    /// Gets the right offsets.
    /// </summary>
    /// <returns>The right offsets.</returns>
    internal override List<double> RightOffsets()
    {
        return this._rightOffsets;
    }

    /// <summary>
    /// Sets the right offsets.
    /// </summary>
    /// <param name="value">The right offsets.</param>
    internal override void SetRightOffsets(List<double> value)
    {
        this._rightOffsets = value;
    }

    /// <summary>
    /// Gets the bottom offsets.
    /// </summary>
    /// <returns>The bottom offsets.</returns>
    internal override List<double> BottomOffsets()
    {
        return this._bottomOffsets;
    }

    /// <summary>
    /// Sets the bottom offsets.
    /// </summary>
    /// <param name="value">The bottom offsets.</param>
    internal override void SetBottomOffsets(List<double> value)
    {
        this._bottomOffsets = value;
    }

    /// <summary>
    /// Gets the child nodes.
    /// </summary>
    /// <returns>The child nodes.</returns>
    internal sealed override List<ComparisonNode3> ReadChildren()
    {
        return this._children;
    }

    /// <summary>
    /// Sets the child nodes.
    /// </summary>
    /// <param name="value">The child nodes.</param>
    internal sealed override void WriteChildren(List<ComparisonNode3> value)
    {
        this._children = value;
    }

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The bounds.</returns>
    internal override RectangleF ReadBounds()
    {
        return this._bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">The bounds.</param>
    internal override void WriteBounds(RectangleF value)
    {
        this._bounds = value;
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Adds a child node.
    /// </summary>
    /// <param name="child">The child node.</param>
    internal override void AttachChild(ComparisonNode3 child)
    {
        // This throws if WriteChildren was given null.
        this.ReadChildren().Add(child);
    }

    /// <summary>
    /// Loads the cells collection.
    /// </summary>
    internal void LoadCells()
    {
        // The cells are added column by column, the same order GetCells uses. Nothing is cleared
        // first, so each extra call adds every cell again.
        foreach (IColumn c in this._value.Columns)
        {
            foreach (ICell s in c)
            {
                this.childNodes.Add(new CellComparisonItem(s));
            }
        }
    }

    /// <summary>
    /// Gets the original object.
    /// </summary>
    /// <returns></returns>
    internal override object ReadSource()
    {
        // This returns the live table, so changes made through it alter the slide itself.
        return this._value;
    }

    /// <summary>
    /// Gets the content.
    /// </summary>
    /// <returns></returns>
    internal override string GetKey()
    {
        // The key is built row by row, unlike GetCells, which goes column by column. Each cell's
        // text is followed by a single space. For rows ("a","b") and ("c","d") the key is "a b c d
        // ". An empty cell adds just a space, and a table with no rows gives an empty string.
        StringBuilder content = new StringBuilder();
        for (int i = 0; i < RowItems().Count; i++)
        {
            for (int j = 0; j < RowItems()[i].Count; j++)
            {
                content.Append(RowItems()[i][j].GetTextFrame().GetText());
                content.Append(' ');
            }
        }

        return content.ToString();
    }

    #endregion Public Methods
}
