namespace GalnoRas.Editor.Options
{
    using GalnoRas.Editor.Formats;

    /// <summary>
    /// All members are unchecked auto-properties. ImagesFolder is null and ExportImagesAsBase64,
    /// OptimizeMemoryUsage and the table alignment hold zero values until set.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class MarkdownSaveOptions : ISaveOptions
    {

        /// <summary>
        /// Get or Sets a value if the proper memory management action will be taken
        /// to ensure the lowest memory consumption while performing operation.
        /// Sometimes, it takes considerably more loading time to ensure this 
        /// lowest memory consumptions as the operations may be subjected to
        /// change that may require reorganizing of the pages or contents.
        /// </summary>
        public bool OptimizeMemoryUsage { get; set; }

        /// <summary>
        /// Gets or sets the markdown table content alignment<see cref="MarkdownTableContentAlignment"/> . 
        /// </summary>
        public MarkdownTableContentAlignment TableContentAlignment { get; set; }

        /// <summary>
        /// Gets or sets the images folder.
        /// </summary>
        public string ImagesFolder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether export images as base64.
        /// </summary>
        public bool ExportImagesAsBase64 { get; set; }

    }
}
