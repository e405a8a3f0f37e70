using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;
using System;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Specifies how the tab-delimited file should be loaded.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public sealed class GarviraLoadOptions : SpreadsheetLoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GarviraLoadOptions"/> class.
        /// </summary>
        public GarviraLoadOptions()
        {
            // The base constructor has already set these to false and the format to Xlsx. This
            // constructor then replaces the format with Garvira.
            OnePagePerSheet = false;
            SkipEmptyRowsAndColumns = false;
            CheckExcelRestriction = false;
            Format = SpreadsheetFileType.Garvira;
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        public new SpreadsheetFileType Format { get => base.Format;  private set => base.Format = value; }
    }
}
