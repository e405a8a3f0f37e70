namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Password stays null unless set. OptimizeMemoryUsage defaults to false, so the slower
    /// lower-memory mode is off unless requested.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class SpreadsheetLoadOptions : ILoadOptions
    {
        /// <summary>
        /// Gets or sets a password to be used in the attempts to open an encrypted spreadsheet file.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Get or Sets a value if the proper memory management action will be taken
        /// to ensure the lowest memory consumption while performing operation.
        /// Sometimes, it takes considerably more loading time to ensure this 
        /// lowest memory consumptions as the operations may be subjected to
        /// change that may require reorganizing of the pages or contents.
        /// </summary>
        public bool OptimizeMemoryUsage { get; set; }
    }
}
