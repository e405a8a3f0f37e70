using System;

namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Defines file extension types that can be used in folder comparisons.  
    /// </summary>
    public enum FolderComparisonExtension
    {
        /// <summary>
        /// Defines HTML file extension type. 
        /// </summary>
        HTML,
        /// <summary>
        /// Defines Text file extension type.
        /// </summary>
        TXT,
    }
}
