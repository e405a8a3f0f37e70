/*
 * Writes a table as nested elements while the base visitor walks it. Table start opens a table
 * element, writes its properties and a column block with one width per grid column, then opens an
 * inner element that holds the rows; rows and cells each open an element that their matching end
 * callback closes.
 */
using ZenbeMex.Tables;

internal sealed class TableHtmlWriter : TableVisitorBase
{
    private readonly ElementWriter3 writer;

    internal TableHtmlWriter(ElementWriter3 writer) : base(false)
    {
        this.writer = writer;
    }

    protected override void WriteTableStart(Table tbl)
    {
        writer.WriteStartElement("Tables");
        TagWriter.WriteProperties(writer, tbl);
        WriteColumns();
        writer.WriteStartElement(StringTable2.Lookup(-2076681181));
    }

    protected override void WriteTableEnd(Table tbl, bool isNested)
    {
        // The first call closes the inner row container opened last in WriteTableStart and the
        // second closes the table element; isNested does not change the output.
        writer.EndElement();
        writer.EndElement();
    }

    protected override void WriteRowStart(Row row)
    {
        writer.WriteStartElement("Rows");
    }

    protected override void WriteRowEnd(Row row)
    {
        writer.EndElement();
    }

    protected override void WriteCellStart()
    {
        writer.WriteStartElement("DocumentLayoutInfo");
        CellSlot slot = GetTableGrid().GetCurrentSlot();
        // Spans are written only when above one, so a plain cell carries neither attribute.
        if (slot.RowSpan() > 1)
        {
            writer.WriteIntAttribute("RowSpan", slot.RowSpan());
        }

        if (slot.ColSpan() > 1)
        {
            writer.WriteIntAttribute("ColSpan", slot.ColSpan());
        }

        TagWriter.WriteProperties(writer, slot.GetFormat());
    }

    protected override void WriteCellEnd()
    {
        writer.EndElement();
    }

    private void WriteColumns()
    {
        writer.WriteStartElement("ColumnLayoutInfo");
        for (int num = 0; num < GetTableGrid().GetColumnCount(); num++)
        {
            writer.WriteStartElement("Column");
            // Each width comes from the base class for that column index and is written as
            // "ColumnWidth:" followed by the formatted number.
            string value = string.Format("ColumnWidth:{0}", NumberFormatter3.FormatNumber(GetColumnWidth(num)));
            writer.WriteStringAttribute("PreferredWidth", value);
            writer.EndElement();
        }

        writer.EndElement();
    }
}
