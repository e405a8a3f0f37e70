namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// WorksheetIndex defaults to 0, the first worksheet, not -1. Set -1 explicitly to open the
    /// active sheet. No range check is made here.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SpreadsheetEditOptions : IEditOptions
    {
        /// <summary>
        /// Gets or sets zero based worksheet index to open in editor. Index ranges from 0 to &lt; n-1. Special value of -1 means main / active worksheet should be opened in editor.
        /// </summary>
        public int WorksheetIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether hidden worksheets should be excluded when reading/loading the spreadsheet. Default is false.
        /// </summary>
        public bool ExcludeHiddenWorksheets { get; set; } = false;
    }
}
