using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    /// <summary>
    /// Specifies the possible kinds of compression of the index data.
    /// </summary>
    [ComVisible(false)]
    public enum Compression
    {
        /// <summary>
        /// No compression specified. Index data will be stored without compression.
        /// </summary>
        None,

        /// <summary>
        /// Normal compression. Optimal balance between compression speed and disc space used.
        /// </summary>
        Normal,

        /// <summary>
        /// High compression. Reduces disc space usage but decompression process may take more time than the searching itself.
        /// </summary>
        High
    }
}
