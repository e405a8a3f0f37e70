using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Parameter configures the handling of Trailing Spaces. 
    /// Can be: Preserve and Trim.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public partial class TxtTrailingSpacesOptions : Enumeration
    {
        /// <summary>
        /// Preserves.
        /// </summary>
        public static readonly TxtTrailingSpacesOptions Preserve = new TxtTrailingSpacesOptions("preserve", "Preserves trailing spaces");

        /// <summary>
        /// Trims.
        /// </summary>
        public static readonly TxtTrailingSpacesOptions Trim = new TxtTrailingSpacesOptions("trim", "Trims trailing spaces");
    }
}
