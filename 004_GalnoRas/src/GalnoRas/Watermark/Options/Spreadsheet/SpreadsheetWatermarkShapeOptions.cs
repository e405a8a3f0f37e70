using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents options for applying shapes watermark to cells of spreadsheet document.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetWatermarkShapeOptions : SpreadsheetWatermarkBaseOptions
    {
        /// <summary>
        /// Gets or sets the workhseet index tp which watermark sholud be added.
        /// </summary>
        public int WorksheetIndex { get; set; }

        /// <summary>
        /// Gets or a value indicating watermark effects options.
        /// </summary>
        public ISpreadsheetWatermarkEffects Effects { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetWatermarkShapeOptions"/> class.
        /// </summary>
        public SpreadsheetWatermarkShapeOptions()
        {
            // -1 is the starting worksheet index until one is set. Null Effects means no effects
            // object has been given. Locking, name and alternative text come from the base class.
            WorksheetIndex = -1;
            Effects = null;
        }

        #endregion
    }
}
