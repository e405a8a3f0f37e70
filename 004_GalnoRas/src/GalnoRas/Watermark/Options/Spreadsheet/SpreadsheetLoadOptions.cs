using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents spreadsheet document loading options.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetLoadOptions : LoadOptions
    {
        /// <summary>
        /// Returns an instance of the <see cref="SpreadsheetLoadOptions"/> class with default settings.
        /// </summary>
        public static SpreadsheetLoadOptions Default { get { return new SpreadsheetLoadOptions(); } }
    }
}
