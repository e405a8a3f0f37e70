using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Fast text extractor provides a module that can extract text in the different modes.
    /// </summary>
    /// <remarks>
    /// Each mode has some limitations. But with the any mode the parser try to extract text as good as possible.
    /// </remarks>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IFastTextExtractor
    {
        /// <summary>
        /// Gets or sets the text extracting mode.
        /// </summary>
        /// <remarks>By default the mode is Balanced.</remarks>
        ExtractMode ExtractMode { get; set; }
    }
}
