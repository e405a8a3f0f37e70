using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Parameter configures the handling of Leading Spaces. 
    /// Can be: Preserve, Trim or ConvertToIndent.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public partial class TxtLeadingSpacesOptions : Enumeration
    {
        /// <summary>
        /// Converts to indent.
        /// </summary>
        public static readonly TxtLeadingSpacesOptions ConvertToIndent = new TxtLeadingSpacesOptions("convertToIndent", "Converts leading spaces to indents");

        /// <summary>
        /// Preserves leading spaces.
        /// </summary>
        public static readonly TxtLeadingSpacesOptions Preserve = new TxtLeadingSpacesOptions("preserve", "Preserves leading spaces");

        /// <summary>
        /// Trims leading spaces.
        /// </summary>
        public static readonly TxtLeadingSpacesOptions Trim = new TxtLeadingSpacesOptions("trim", "Trims leading spaces");
    }
}
