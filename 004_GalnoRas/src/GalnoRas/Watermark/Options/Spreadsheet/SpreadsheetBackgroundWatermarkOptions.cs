using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents options for applying watermark to worksheet background.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetBackgroundWatermarkOptions : SpreadsheetWatermarkOptions
    {
        /// <summary>
        /// Gets or sets the number of the worksheet to which watermark should be added.
        /// </summary>
        public int WorksheetIndex { get; set; }

        /// <summary>
        /// Gets or sets the width of the background.
        /// </summary>
        public int BackgroundWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the background.
        /// </summary>
        public int BackgroundHeight { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetBackgroundWatermarkOptions"/> class.
        /// </summary>
        public SpreadsheetBackgroundWatermarkOptions()
        {
            // A width and height of 0 and a worksheet index of -1 are the starting values until a
            // caller sets them.
            BackgroundHeight = 0;
            BackgroundWidth = 0;
            WorksheetIndex = -1;            
        }

        #endregion
    }

}
