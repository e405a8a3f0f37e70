namespace GalnoRas.Metadata.Export
{
    /// <summary>
    /// Options for Excel  export
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ExcelExportOptions : ExportOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExcelExportOptions" /> class.
        /// </summary>
        /// <param name="groupCells">if set to <c>true</c> [group cells].</param>
        public ExcelExportOptions(bool groupCells)
        {
            // The flag is only stored here. ExportManager passes this object to the Excel exporter
            // for both Xls and Xlsx output.
            this.GroupCells = groupCells;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [group cells].
        /// </summary>
        /// <value>
        /// <c>true</c> if [group cells]; otherwise, <c>false</c>.
        /// </value>
        public bool GroupCells { get; set; }
    }
}
