using System;
using System.Runtime.InteropServices;
using GalnoRas.Conversion.Contracts;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Text flow direction.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public partial class PdfDirection : Enumeration
    {
        /// <summary>
        /// Left to right text direction.
        /// </summary>
        public static readonly PdfDirection L2R = new PdfDirection("l2r", "Left to right");

        /// <summary>
        /// Right to left text direction.
        /// </summary>
        public static readonly PdfDirection R2L = new PdfDirection("r2l", "Right to left");
    }
}
