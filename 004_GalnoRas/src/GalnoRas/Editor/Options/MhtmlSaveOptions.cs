namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// The explicit false initializers only restate the bool default. ExportLanguageInformation has
    /// none and also starts false, so all three exports are off on a new instance.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class MhtmlSaveOptions : ISaveOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether every CID:URL referenced in the document is actually exported as an individual part of the MHTML document.Default value is false.
        /// </summary>
        /// <remarks>
        /// See this related article for details about CID URLs https://docs.microsoft.com/en-us/exchange/troubleshoot/administration/seemingly-broken-origccurl-urls.
        /// </remarks>
        public bool ExportCidUrls { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether to include document properties in the exported file. Default value is false.
        /// </summary>
        public bool ExportDocumentProperties { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether language information should be exported into HTML file.
        /// </summary>
        public bool ExportLanguageInformation { get; set; }
    }
}
