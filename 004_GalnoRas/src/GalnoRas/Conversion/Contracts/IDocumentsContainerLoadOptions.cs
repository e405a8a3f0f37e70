namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Document container load option interface.
    /// </summary>
    public interface IDocumentsContainerLoadOptions
    {
        /// <summary>
        /// Gets the flag indicating the need of conversion the document container
        /// </summary>
        bool QuavaLiowner { get; }

        /// <summary>
        /// Gets the flag indicating the need of conversion the documents within the container
        /// </summary>
        bool QuavaLiowned { get; }

        /// <summary>
        /// Gets the maximum depth of the documents family tree that should be converted
        /// </summary>
        int Depth { get; }
    }
}
