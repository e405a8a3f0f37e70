using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Exceptions;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Represet fields extractor.
    /// </summary>
    [ComVisible(false)]
    public interface IFieldExtractor
    {
        /// <summary>
        /// Gets extensions.
        /// </summary>
        string[] Extensions { get; }

        /// <summary>
        /// Extracts fields from specified document file.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>An array of <see cref="DocumentField"/> objects containing extracted fields.</returns>
        DocumentField[] GetFields(string filePath);

        /// <summary>
        /// Extracts fields from specified document stream.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>An array of <see cref="DocumentField"/> objects containing extracted fields.</returns>
        DocumentField[] GetFields(Stream stream);
    }
}
