namespace Aspose.Cells
{
    public class LoadOptions
    {
        /// <summary>
        /// Password of an encrypted workbook.
        /// </summary>
        public string Password { get; set; }
    }

    public class PdfSaveOptions
    {
        /// <summary>
        /// Each sheet on one page, as large as its content.
        /// </summary>
        public bool OnePagePerSheet { get; set; }

        /// <summary>
        /// All columns of a sheet on the width of one page.
        /// </summary>
        public bool AllColumnsInOnePagePerSheet { get; set; }

        public PdfOptimizationType OptimizationType { get; set; }
    }
}
