namespace Aspose.Cells.Rendering
{
    /// <summary>
    /// Which pages are printed; values as in GridDesktop.Data.GridPrintingPageType.
    /// </summary>
    public enum PrintingPageType
    {
        Default,
        IgnoreBlank,
    }
}
