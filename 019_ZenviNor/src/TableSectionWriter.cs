/*
 * Writes a drawing's table section. It starts with attributes under codes 0 and 2, then writes
 * nine of the drawing's table collections in a fixed order, and ends with a closing code-0
 * attribute. Each collection goes to whatever writer the registry returns for it, and a collection
 * with no writer is skipped.
 */
using System.Collections;
using ZenviNor.FileFormats.Cad;

/// <summary>
/// Writes the table section of a drawing.
/// </summary>
internal sealed class TableSectionWriter : IEldeTixRenderer
{
    private readonly TableReaderRegistry _registry = new TableReaderRegistry();

    public void Render(EldeTix eldeTix, CadFileWriter writer)
    {
        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320075));
        writer.WriteAttribute(2, ResourceStrings2.GetString(-923315517));
        // The order of these calls sets the order in which the tables appear in the output.
        WriteTable(eldeTix.ViewPorts, writer);
        WriteTable(eldeTix.LineTypes, writer);
        WriteTable(eldeTix.GetLayerTable(), writer);
        WriteTable(eldeTix.Styles, writer);
        WriteTable(eldeTix.Views, writer);
        WriteTable(eldeTix.UCSs, writer);
        WriteTable(eldeTix.AppIdTables, writer);
        WriteTable(eldeTix.DimensionStyles, writer);
        WriteTable(eldeTix.BlocksTables, writer);
        writer.WriteAttribute(0, ResourceStrings2.GetString(-923320121));
    }

    private void WriteTable(IEnumerable tableContainer, CadFileWriter writer)
    {
        CadObjectWriterBase tableWriter = _registry.GetReader(tableContainer);
        tableWriter?.WriteItems(tableContainer, writer);
    }
}
