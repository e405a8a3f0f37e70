/*
 * Delegate for handlers taking a sender and RowColumnEventArgs, returning nothing.
 */
namespace Aspose.Cells.GridDesktop.Data;
public delegate void RowColumnEventHandler(object sender, RowColumnEventArgs e);
