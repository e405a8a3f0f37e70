namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides access to the page size options of the document conversion.
    /// </summary>
    public interface IPageSizeQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the page size.
        /// </summary>
        PageSize PageSize { get; set; }

        /// <summary>
        /// Gets or sets the page width.
        /// </summary>
        float PageWidth { get; set; }

        /// <summary>
        /// Gets or sets the page height.
        /// </summary>
        float PageHeight { get; set; }
    }
}
