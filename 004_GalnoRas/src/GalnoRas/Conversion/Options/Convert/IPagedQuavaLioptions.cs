namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides access to the paged options of the document conversion.
    /// </summary>
    public interface IPagedQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the page to be converted.
        /// </summary>
        int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the pages count to convert.
        /// </summary>
        int PagesCount { get; set; }
    }
}
