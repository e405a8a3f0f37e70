using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents options for applying modern Word art watermark.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetWatermarkModernWordArtOptions : SpreadsheetWatermarkBaseOptions
    {

        public int WorksheetIndex { get; set; }

        /// <summary>
        /// The worksheet index starts at -1 until a caller assigns one.
        /// </summary>
        public SpreadsheetWatermarkModernWordArtOptions()
        {
            this.WorksheetIndex = -1;
        }
    }

}
