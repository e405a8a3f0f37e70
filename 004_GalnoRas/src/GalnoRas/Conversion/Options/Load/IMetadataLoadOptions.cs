namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Interface for metadata options
    /// </summary>
    public interface IMetadataLoadOptions
    {
        /// <summary>
        /// Clear built-in document properties when converting to a specified format
        /// </summary>
        bool ClearBuiltInDocumentProperties { get; set; }

        /// <summary>
        /// Clear custom document properties
        /// </summary>
        bool ClearCustomDocumentProperties { get; set; }
    }
}
