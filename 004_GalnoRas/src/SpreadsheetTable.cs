/*
 * Wraps an Aspose.Cells table as a comparable range. The constructor copies the table's corner
 * positions and gathers each worksheet cell inside those bounds into a child item with its
 * matching number style. It then derives a name from the children's tags and builds one row item
 * per table row and one column item per table column. The corners must be set before the children,
 * rows and columns are built, and the children before the name, because each builder reads what
 * earlier steps stored. GetChanges later returns every child as a change, marking it visible.
 */
using System.Collections.Generic;
using System.Text;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Result;

internal sealed class SpreadsheetTable : CellRange
{
  private readonly Aspose.Cells.Tables.ListObject listObject;
  private readonly Aspose.Cells.Worksheet worksheet;
  private List<SettingsBase2> children;
  private readonly NumberStyleBase[] numberStyles;
  private string itemName;
  private GalnoRas.Comparison.Result.Rectangle bounds;
  private int index;
  private IShapeStyle target;
  private int startColumn;
  private int startRow;
  private int endColumn;
  private int endRow;
  private ItemListBase[] items;
  private ItemNameBuilder[] fields;
  private List<BoundingBox> entries;

  internal SpreadsheetTable(Aspose.Cells.Tables.ListObject table, Aspose.Cells.Worksheet sourceWorksheet, NumberStyleBase[] styles)
  {
    this.listObject = table;
    this.worksheet = sourceWorksheet;
    // These four calls must run before the builders below, which read the bounds through the
    // accessors.
    this.StartColumn(table.StartColumn);
    this.StartRow(table.StartRow);
    this.EndColumn(table.EndColumn);
    this.EndRow(table.EndRow);
    // The style array is kept by reference and searched for each cell in BuildChildren.
    this.numberStyles = styles;
    this.children = this.BuildChildren();
    this.SetItemName(this.BuildItemName());
    this.SetItems(this.BuildRows());
    this.SetFields(this.BuildColumns());
    this.SetTarget(new ComparisonTableStyle(table.TableStyleType));
    // Bounds, index and entries are not set here and stay null or zero until their setters are
    // called.
    this.StyleChanges(new List<StyleChangeInfo>());
  }

  internal sealed override string ItemName() {
    return this.itemName;
  }

  internal sealed override void SetItemName(string value) {
    this.itemName = value;
  }

  internal override GalnoRas.Comparison.Result.Rectangle Bounds() {
    return this.bounds;
  }

  internal override void SetBounds(GalnoRas.Comparison.Result.Rectangle value) {
    this.bounds = value;
  }

  internal override int Index() {
    return this.index;
  }

  internal override void SetIndex(int value) {
    this.index = value;
  }

  internal sealed override IShapeStyle Target() {
    return this.target;
  }

  internal sealed override void SetTarget(IShapeStyle value) {
    this.target = value;
  }

  internal sealed override int StartColumn() {
    return this.startColumn;
  }

  internal sealed override void StartColumn(int value) {
    this.startColumn = value;
  }

  internal sealed override int StartRow() {
    return this.startRow;
  }

  internal sealed override void StartRow(int value) {
    this.startRow = value;
  }

  internal sealed override int EndColumn() {
    return this.endColumn;
  }

  internal sealed override void EndColumn(int value) {
    this.endColumn = value;
  }

  internal sealed override int EndRow() {
    return this.endRow;
  }

  internal sealed override void EndRow(int value) {
    this.endRow = value;
  }

  internal sealed override ItemListBase[] Items() {
    return this.items;
  }

  internal sealed override void SetItems(ItemListBase[] value) {
    this.items = value;
  }

  internal sealed override ItemNameBuilder[] Fields() {
    return this.fields;
  }

  internal sealed override void SetFields(ItemNameBuilder[] value) {
    this.fields = value;
  }

  internal override List<BoundingBox> Entries() {
    return this.entries;
  }

  internal override void SetEntries(List<BoundingBox> value) {
    this.entries = value;
  }

  internal override bool HeaderVisible() {
    return this.listObject.ShowHeaderRow;
  }

  internal override string DisplayName() {
    return this.listObject.DisplayName;
  }

  internal override SettingsBase2[] Children() {
    // Returns a new array, so callers cannot change the internal list through it.
    return this.children.ToArray();
  }

  internal override void SetChildren(SettingsBase2[] list) {
    // Copies the given items into a fresh list, so later changes to the caller's array do not
    // reach this table.
    List<SettingsBase2> result = new List<SettingsBase2>();
    foreach (SettingsBase2 child in list)
      result.Add(child);
    this.children = result;
  }

  internal override int Rows() {
    return this.StartColumn();
  }

  internal override void SetRows(int value) {
    this.StartColumn(value);
  }

  internal override int Columns() {
    return this.StartRow();
  }

  internal override void SetColumns(int value) {
    this.StartRow(value);
  }

  internal override string Label() {
    return "Table";
  }

  private string BuildItemName() {
    StringBuilder builder = new StringBuilder();
    // Each tag is followed by a space, and null tags are skipped: tags "A", null and "B" give "A B
    // ".
    foreach (SettingsBase2 child in this.children) {
      if (child.Tag() == null)
        continue;
      builder.Append(child.Tag()?.ToString() + " ");
    }
    return builder.ToString();
  }

  private ItemListBase[] BuildRows() {
    List<ItemListBase> rows = new List<ItemListBase>();
    // Both bounds are inclusive, so rows 2 to 5 give four items, and each item is also given the
    // row count 4 as a double.
    for (int row = this.StartRow(); row <= this.EndRow(); row++) {
      RowChangeInfo rowInfo = new RowChangeInfo(this.worksheet.Cells, row, (double) (this.EndRow() - this.StartRow() + 1), this.StartColumn(), this.EndColumn(), this.numberStyles, this.EndColumn(), this.StartColumn());
      rows.Add(rowInfo);
    }
    return rows.ToArray();
  }

  private ItemNameBuilder[] BuildColumns() {
    List<ItemNameBuilder> columns = new List<ItemNameBuilder>();
    // Works like BuildRows but per column, passing the column count and the row bounds instead.
    for (int column = this.StartColumn(); column <= this.EndColumn(); column++) {
      SpreadsheetColumn columnInfo = new SpreadsheetColumn(this.worksheet.Cells, column, (double) (this.EndColumn() - this.StartColumn() + 1), this.StartRow(), this.EndRow(), this.numberStyles, this.EndRow(), this.StartRow());
      columns.Add(columnInfo);
    }
    return columns.ToArray();
  }

  private List<SettingsBase2> BuildChildren() {
    List<SettingsBase2> result = new List<SettingsBase2>();
    // Scans every cell of the worksheet and keeps those whose row and column lie inside the
    // inclusive bounds; the early continue skips cells to the left of the table.
    foreach (Aspose.Cells.Cell cell in this.worksheet.Cells) {
      if (cell.Column < this.StartColumn())
        continue;
      if (cell.Column <= this.EndColumn() && cell.Row >= this.StartRow() && cell.Row <= this.EndRow()) {
        // A cell without a matching style still becomes a child, with a null style.
        NumberStyleBase style = FindStyle(this.numberStyles, cell.Row, cell.Column);
        CellComparisonItem2 item = new CellComparisonItem2(cell, style);
        result.Add(item);
      }
    }
    return result;
  }

  private static NumberStyleBase FindStyle(IEnumerable<NumberStyleBase> styles, int row, int column) {
    // Linear search for the first style at exactly this row and column; returns null when none
    // matches.
    foreach (NumberStyleBase style in styles) {
      if (style.Row() != row)
        continue;
      if (style.Column() == column)
        return style;
    }
    return null;
  }

  internal override object Value() {
    // Exposes the underlying table object itself.
    return this.listObject;
  }

  internal override List<ChangeStateBase> GetChanges()
  {
    List<ChangeStateBase> changes = new List<ChangeStateBase>();
    foreach (SettingsBase2 child in this.children) {
      // Calling this changes the children by setting each one visible; the cast throws
      // InvalidCastException for a child that is not a ChangeStateBase.
      child.SetVisible(true);
      changes.Add((ChangeStateBase) child);
    }
    return changes;
  }
}
