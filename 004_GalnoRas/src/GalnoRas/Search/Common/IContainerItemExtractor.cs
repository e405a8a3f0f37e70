using System.IO;
using System.Runtime.InteropServices;
using GalnoRas.Search.Exceptions;
using GalnoRas.Search.Results;
using GalnoRas.Search.Options;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Represents container item extractor.
    /// </summary>
    [ComVisible(false)]
    public interface IContainerItemExtractor : IFieldExtractor
    {
        /// <summary>
        /// Gets format family.
        /// </summary>
        FormatFamily FormatFamily { get; }

        /// <summary>
        /// Extracts fields from container items contained in specified document file using specified options.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>An array of <see cref="ExtractedItemInfo"/> objects containing extracted container items.</returns>
		ExtractedItemInfo[] GetContainerItems(string filePath);

        /// <summary>
        /// Extracts fields from container items contained in specified document stream using specified options.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <returns>An array of <see cref="ExtractedItemInfo"/> objects containing extracted container items.</returns>
		ExtractedItemInfo[] GetContainerItems(Stream stream);
    }
}
