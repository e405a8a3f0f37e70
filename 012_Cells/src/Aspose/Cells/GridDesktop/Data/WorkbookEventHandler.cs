/*
 * Workbook event delegate whose payload type is CellEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop.Data;
public delegate void WorkbookEventHandler(object sender, CellEventArgs e);
