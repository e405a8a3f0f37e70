/*
 * Exposes an Aspose.Slides table as a cell range whose default bounds cover the whole table and
 * whose cells yield their text.
 */
using Aspose.Slides;

internal sealed class TableGrid : DocumentTableRangeBase {
    private readonly Aspose.Slides.ITable table;

    internal TableGrid(Aspose.Slides.ITable table, int index, IRangeBounds bounds) : base(index, bounds) {
    this.table = table;
    // Runs after the table is stored, because resolving the range can call DefaultLastRow and
    // DefaultLastColumn, which read it.
    this.ResolveRange();
}
    protected override object GetCellKind(int row, int column, CellFlags flags) {
    Aspose.Slides.ICell cell = ((Aspose.Slides.ICellCollection)table.Rows[row])[column];
    // Any cell spanning more than one row or column goes to ThrowIfMerged.
    if (cell.RowSpan != 1 || cell.ColSpan != 1) {
        this.ThrowIfMerged();
    }
    return cell.TextFrame.Text;
}
    protected override int DefaultLastRow() {
    // Converts the row count to a last index: 5 rows give 4.
    return ((System.Collections.ICollection)table.Rows).Count - 1;
}
    protected override int DefaultLastColumn() {
    return ((System.Collections.ICollection)table.Columns).Count - 1;
}
}
