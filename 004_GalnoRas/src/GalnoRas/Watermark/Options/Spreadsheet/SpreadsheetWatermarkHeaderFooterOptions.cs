using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents options for applying watermark to spreadsheet document header / footer.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetWatermarkHeaderFooterOptions : SpreadsheetWatermarkOptions
    {
        /// <summary>
        /// Gets or sets the worksheet index to which watermark should be added.
        /// </summary>
        public int WorksheetIndex { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// This class derives directly from SpreadsheetWatermarkOptions, so it has no IsLocked,
        /// Name or AlternativeText. -1 is the starting worksheet index.
        /// </summary>
        public SpreadsheetWatermarkHeaderFooterOptions()
        {
            WorksheetIndex = -1;
        }

        #endregion
    }
}
