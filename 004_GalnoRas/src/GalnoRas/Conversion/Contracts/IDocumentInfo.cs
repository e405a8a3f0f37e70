using System;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Provides information about loaded document.
    /// </summary>
    public interface IDocumentInfo
    {
        /// <summary>
        /// Gets the count of pages.
        /// </summary>
        int PagesCount { get; }

        /// <summary>
        /// Gets the name of the document format.
        /// </summary>
        string Format { get; }

        /// <summary>
        /// Gets the Document size in bytes. 
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Gets the creation date.
        /// </summary>
        DateTime CreationDate { get; }

        /// <summary>
        /// Gets names of additional document properties.
        /// </summary>
        string[] PropertyNames { get; }

        /// <summary>
        /// Gets additional document properties.
        /// </summary>
        /// <returns>Returns the value of certain property.</returns>
        object this[string propertyName] { get; }
    }
}
