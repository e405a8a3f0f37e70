/*
 * Builds one table cell from a keyword stream. VisitRow makes a Cell from builder.abfp(), hands it
 * to davz, and then, while reader.aaux with a string-table argument returns true, dispatches each
 * keyword from aavj: one goes to the cell handler with the cell's fizu(), one to the target
 * stream, one sets dlvz from reader.damh, and one to the static msc.cwsn. It ends with
 * davz(NodeType.Cell). IsMergedIntoFirst walks back over Previous-merged cells and checks that the
 * first other cell is First.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal abstract class TableCellVisitor
{
    private readonly swa defaultHandler;

    private readonly TargetStream targetStream;

    private readonly msc cellHandler;

    protected TableCellVisitor(swa defaultHandler, TargetStream targetStream, msc cellHandler)
    {
        this.defaultHandler = defaultHandler;
        this.targetStream = targetStream;
        this.cellHandler = cellHandler;
    }

    internal void VisitRow(DocumentBuilder3 builder)
    {
        Cell cell = new Cell(builder.abfp());
        builder.davz(cell);
        TokenReader3 reader = builder.abfq();
        while (reader.aaux(StringTable.cgza(1247650717)))
        {
            string keyword = reader.aavj();
            if (keyword == StringTable.cgza(1247568828))
            {
                this.cellHandler.cwsm(builder, cell.fizu());
            }
            else if (keyword == StringTable.cgza(1247593286))
            {
                this.targetStream.dcri(builder, builder.daul, builder.daun);
            }
            else if (keyword == StringTable.cgza(1247784980))
            {
                cell.fizu().dlvz(reader.damh(builder.dawv()));
            }
            else if (keyword == StringTable.cgza(1247787005))
            {
                msc.cwsn(reader, cell.fizu());
            }
            else if (!builder.cjje() || !builder.dawu().fgqp() || cell.fizr().AllowAutoFit || !this.IsMergedIntoFirst(cell))
            {
                this.defaultHandler.cmyr(builder);
            }
        }
        builder.davz(NodeType.Cell);
    }

    private bool IsMergedIntoFirst(Cell cell)
    {
        if (cell.fizu().dlwe() != CellMerge.Previous)
        {
            return false;
        }
        Cell previous = cell.PreviousCell;
        while (previous != null && previous.fizu().dlwe() == CellMerge.Previous)
        {
            previous = previous.PreviousCell;
        }
        return previous != null && previous.fizu().dlwe() == CellMerge.First;
    }
}
