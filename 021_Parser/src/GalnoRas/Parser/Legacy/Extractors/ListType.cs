using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// List type.
    /// </summary>
    [System.Obsolete("This enum is obsolete and will be available till January 2020 (v20.1)")]
    public enum ListType
    {
        /// <summary>
        /// Unordered list.
        /// </summary>
        Unordered,
        /// <summary>
        /// Ordered list.
        /// </summary>
        Ordered
    }
}
