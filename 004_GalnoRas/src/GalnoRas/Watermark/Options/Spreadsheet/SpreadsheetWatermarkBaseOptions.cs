using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.Spreadsheet
{
    /// <summary>
    /// Represents base options for applying watermark to spreadsheet document.
    /// </summary>
    [ComVisible(false)]
    public abstract class SpreadsheetWatermarkBaseOptions : SpreadsheetWatermarkOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether shape watermark is locked.
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// Gets or sets the shape name; its purpose is to identify the shape in the Silverlight API.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets alternative test for watermark shape.
        /// </summary>
        public string AlternativeText { get; set; }

        #region Constructors and Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetWatermarkBaseOptions"/> class.
        /// </summary>
        protected SpreadsheetWatermarkBaseOptions()
        {
            // Unlike the slide and word processing bases, this class holds no Effects.
            // SpreadsheetWatermarkShapeOptions adds its own.
            this.IsLocked = false;
            this.Name = null;
            this.AlternativeText = null;    
        }

        #endregion
    }
}
