using System.Drawing.Printing;

namespace Aspose.Cells.GridDesktop.Data
{
    /// <summary>
    /// Represents that you only want to evaluate the print pages but not really print that.
    /// </summary>
    public class GridSheetPrintingPreview
    {
        /// <summary>
        /// The evaluator is built once in the constructor, so the sheet model and options are fixed
        /// at that point.
        /// </summary>
        private PrintPreviewer pageevaluator;

        /// <summary>
        /// Constructor of <see cref="GridSheetPrintingPreview"/>.
        /// </summary>
        /// <param name="sheet">The worksheet object.</param>
        /// <param name="options">Print or Image options</param>
        public GridSheetPrintingPreview(Worksheet sheet, GridImageOrPrintOptions options)
        {
            // The sheet and options are read here, so a null argument fails at construction rather
            // than when the count is read.
            pageevaluator = new PrintPreviewer(sheet.GetSheetModel(), options.GetImageOrPrintOptions());
        }
        /// <summary>
        /// Gets the page count to be printed.
        /// </summary>
        /// <returns>The page count to be printed.</returns>
        public int EvaluatedPageCount
        {
            // Nothing is cached, so each read runs a full evaluation; keep the value in a local if
            // it is needed more than once.
            get { return pageevaluator.Evaluate(); }
        }
    }
}
