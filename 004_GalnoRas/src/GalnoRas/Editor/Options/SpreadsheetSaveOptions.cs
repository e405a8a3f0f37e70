using System.ComponentModel;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Contains information about how saving of spreadsheet documents works.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class SpreadsheetSaveOptions: ISaveOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetSaveOptions"/> class with default parameters.
        /// </summary>
        public SpreadsheetSaveOptions()
        {
            // Only OutputFormat needs setting here; the other members keep their declared or type
            // defaults: Password and WorksheetProtection null, WorksheetNumber 0,
            // InsertAsNewWorksheet false.
            OutputFormat = SpreadsheetFormats.Xlsx;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetSaveOptions"/> class with default parameters.
        /// </summary>
        public SpreadsheetSaveOptions(SpreadsheetFormats outputFormat)
        {
            // The format is stored as given, with no Enum.IsDefined check like the one the edit
            // options' enum setters perform.
            OutputFormat = outputFormat;
        }

        /// <summary>
        /// Gets or sets password used to protect saved spreadsheet document.<br />
        /// By default no password is used.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets number of worksheet spreadsheet should have while saving.
        /// Zero-based number is used.<br />
        /// By default 0 (first worksheet) is used.<br />
        /// If <see cref="InsertAsNewWorksheet"/> property is true, negative values are available to disable the property.
        /// </summary>
        public int WorksheetNumber { get; set; } = 0;

        /// <summary>
        /// Gets or sets value indicating whether new worksheet is inserted while saving.<br />
        /// By default false.
        /// </summary>
        public bool InsertAsNewWorksheet { get; set; }

        /// <summary>
        /// Gets or sets file format of saved spreadsheet.<br />
        /// By default <see cref="SpreadsheetFormats.Xlsx"/> is used.
        /// </summary>
        public SpreadsheetFormats OutputFormat { get; set; }

        /// <summary>
        /// Gets or sets worksheet protection settings.
        /// Default value is null and hasn't any affect on saving.
        /// </summary>
        public WorksheetProtection WorksheetProtection { get; set; }
    }
}
