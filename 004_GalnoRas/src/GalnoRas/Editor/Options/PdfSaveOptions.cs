namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Nothing is validated here. An unset instance carries a null Password and zero values for
    /// Compliance, FontEmbedding and OptimizeMemoryUsage into saving.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class PdfSaveOptions : ISaveOptions
    {
        /// <summary>
        /// Gets or sets a password to be used in the attempts to encrypt an output file.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Get or set PDF compliance level.
        /// </summary>
        public PdfCompliance Compliance { get; set; }

        /// <summary>
        /// Represents the level of embedding to be used on save operation for fonts.
        /// </summary>
        public FontEmbeddingOptions FontEmbedding { get; set; }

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
