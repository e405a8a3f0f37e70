namespace Aspose.Cells
{
    /// <summary>
    /// What a range copy takes over; values as in GridDesktop.Data.GridPasteType.
    /// </summary>
    public enum PasteType
    {
        /// <summary>
        /// Values, formulas, formats and merged areas.
        /// </summary>
        Default = 1,
    }

    /// <summary>
    /// Gridline style when gridlines are printed; values as in GridDesktop.Data.GridlineType.
    /// </summary>
    public enum GridlineType
    {
        Dotted,
        Hair = 1,
    }

    public enum PdfOptimizationType
    {
        Standard = 0,
    }

    public enum SheetType
    {
        Worksheet,
    }
}
