using System;
using System.Linq;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Direction of the highlights extracting.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum HighlightDirection
    {
        /// <summary>
        /// The extracting direction is from the text beginning to ending.
        /// </summary>
        Left,

        /// <summary>
        /// The extracting direction is from the text ending to beginning.
        /// </summary>
        Right,
    }
}
