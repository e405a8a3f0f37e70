namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Table layout; an unreadable type from the markup gives the zero member None.
    /// </summary>
    public enum TableType
    {
        None,
        Default,
        Constitutional,
        EqualCells,
        Input,
        PositionBarcodes,
        Colors,
        Numbers,
        Striped
    }
}
