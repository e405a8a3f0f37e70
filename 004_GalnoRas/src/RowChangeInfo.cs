/// <summary>
/// Represents one spreadsheet row as a list of per-cell comparison items. The full constructor
/// walks columns from startColumn to endColumn and keeps only those inside firstColumn..lastColumn.
/// It wraps each kept cell together with its matching style and builds the row's name from the
/// digits in the names of non-empty cells. The position-only constructor starts an empty row that
/// AddItem later fills, with each added item extending both the list and the name. Value and
/// Children expose the same items as cells or as change states.
/// </summary>
internal sealed class RowChangeInfo : ItemListBase
{
    private string itemName;

    private double scale;

    private int position;

    private int index;

    private GalnoRas.Comparison.Result.Rectangle bounds;

    private IShapeStyle target;

    private System.Collections.Generic.List<SettingsBase2> items;

    internal RowChangeInfo(Aspose.Cells.Cells cells, int row, double scale, int firstColumn, int lastColumn, NumberStyleBase[] styles, int endColumn, int startColumn)
    {
        var list = new System.Collections.Generic.List<SettingsBase2>();
        Scale(scale);
        Position(row);
        var stringBuilder = new System.Text.StringBuilder();
        // The capturing group makes Split keep the digits in its output. For a cell name "B7",
        // Split yields ["B", "7", ""], so parts[1] is "7". A row with three non-empty cells
        // therefore gets the name "7 7 7 ".
        var regex = new System.Text.RegularExpressions.Regex("(\\d+)");
        for (var column = startColumn; column <= endColumn; column++)
        {
            // Columns outside firstColumn..lastColumn are skipped, so items come only from the
            // overlap of both column ranges.
            if (column >= firstColumn && column <= lastColumn)
            {
                // FindStyle returns null when no style matches this cell, so the item may be built
                // with a null style.
                var style = RowChangeInfo.FindStyle(styles, row, column);
                list.Add(new CellComparisonItem2(cells[row, column], style));
                // Every cell in range becomes an item, but only cells whose text is not empty add
                // to the name.
                if (!cells[row, column].StringValue.Equals(string.Empty))
                {
                    var parts = regex.Split(cells[row, column].Name);
                    stringBuilder.Append(parts[1]);
                    stringBuilder.Append(' ');
                }
            }
        }

        Items(list);
        ItemName(stringBuilder.ToString());
        StyleChanges(new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>());
    }

    /// <summary>
    /// Builds an empty row with no items, no style changes and an empty name, using 15.0 as the
    /// default scale. Items are then appended through AddItem.
    /// </summary>
    internal RowChangeInfo(int position, double scale = 15.0)
    {
        Position(position);
        Scale(scale);
        Items(new System.Collections.Generic.List<SettingsBase2>());
        StyleChanges(new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>());
        ItemName("");
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override string ItemName()
    {
        return this.itemName;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void ItemName(string value)
    {
        this.itemName = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override double Scale()
    {
        return this.scale;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void Scale(double value)
    {
        this.scale = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override int Position()
    {
        return this.position;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void Position(int value)
    {
        this.position = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int Index()
    {
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void Index(int value)
    {
        this.index = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override GalnoRas.Comparison.Result.Rectangle Bounds()
    {
        return this.bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override void Bounds(GalnoRas.Comparison.Result.Rectangle value)
    {
        this.bounds = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override IShapeStyle Target()
    {
        return this.target;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void Target(IShapeStyle value)
    {
        this.target = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override System.Collections.Generic.List<SettingsBase2> Items()
    {
        return this.items;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal sealed override void Items(System.Collections.Generic.List<SettingsBase2> value)
    {
        this.items = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override string Label()
    {
        return "Row";
    }

    /// <summary>
    /// Appends the item's name directly with no separator, unlike the full constructor, which adds
    /// a space after each number.
    /// </summary>
    internal void AddItem(SettingsBase2 item)
    {
        this.Items().Add(item);
        this.ItemName(this.ItemName() + item.ItemName());
    }

    /// <summary>
    /// Linear search in which the first style whose row and column both match wins. It returns null
    /// when none matches.
    /// </summary>
    private static NumberStyleBase FindStyle(System.Collections.Generic.IEnumerable<NumberStyleBase> styles, int row, int column)
    {
        foreach (var style in styles)
        {
            if (style.Row() == row && style.Column() == column)
            {
                var result = style;
                return result;
            }
        }

        return null;
    }

    /// <summary>
    /// Uses an "as" cast, so any item whose value is not a Cell adds a null entry. The result
    /// always has one entry per item.
    /// </summary>
    internal override object Value()
    {
        var list = new System.Collections.Generic.List<Aspose.Cells.Cell>();
        foreach (var item in this.Items())
        {
            list.Add(item.Value() as Aspose.Cells.Cell);
        }

        return list;
    }

    /// <summary>
    /// Returns a new list each time, so adding to or removing from the result does not change
    /// Items.
    /// </summary>
    internal override System.Collections.Generic.List<ChangeStateBase> Children()
    {
        var list = new System.Collections.Generic.List<ChangeStateBase>();
        foreach (var item in this.Items())
        {
            list.Add(item);
        }

        return list;
    }
}
