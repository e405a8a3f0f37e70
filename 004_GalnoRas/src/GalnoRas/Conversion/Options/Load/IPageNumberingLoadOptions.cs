namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Interface for page numbering options that are used during loading markdown or HTML documents to convert
    /// </summary>
    public interface IPageNumberingLoadOptions
    {
        /// <summary>
        /// Gets a flag showing whether the document (HTML or markdown) should be split into rendered pages for faster conversion or it should
        /// be loaded as is but then document page numbering will not be available for conversion options (like PageNumber and PagesCount) 
        /// and conversion process might be slower.
        /// </summary>
        bool PageNumbering { get; set; }
    }
}
