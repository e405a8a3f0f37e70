using System.Linq;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents settings of shape watermark.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetShapeSettings : GalnoRas.Watermark.Contents.OfficeShapeSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether shape watermark is protected 
        /// from dragging, resizing and other modifications.
        /// </summary>
        public bool IsLocked { get; set; }
    }
}
