using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;

internal sealed class TableScaleLoader : TableObject
{
    /// <summary>
    /// The three doubles are read in X, Y, Z order, which must match the stored order.
    /// </summary>
    protected override void ReadScale()
    {
        CadTableEntity table = GetTableEntity();
        table.ScaleX = ReadDoubleField();
        GetTableEntity().ScaleY = ReadDoubleField();
        GetTableEntity().ScaleZ = ReadDoubleField();
    }
}
