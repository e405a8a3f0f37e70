using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents spreadsheet document save options.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetSaveOptions : SaveOptions
    {
        /// <summary>
        /// Gets an instance of the <see cref="SpreadsheetSaveOptions"/> class with default settings.
        /// </summary>
        public static SpreadsheetSaveOptions Default { get { return new SpreadsheetSaveOptions(); } }
    }
}
