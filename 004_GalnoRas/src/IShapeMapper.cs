/// <summary>
/// Maps a cell and a shape from the spreadsheet library to values of the same types.
/// </summary>
internal interface IShapeMapper
{
    Aspose.Cells.Cell MapCell(Aspose.Cells.Cell p0);
    Aspose.Cells.Drawing.Shape MapShape(Aspose.Cells.Drawing.Shape p0);
}
