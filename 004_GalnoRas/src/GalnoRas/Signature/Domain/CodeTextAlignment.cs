using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents barcode text alignment enum
    /// </summary>
    [ComVisible(false)]
    public enum CodeTextAlignment
    {
        /// <summary>
        /// Text align none
        /// </summary>
        None,

        /// <summary>
        /// Text align Above
        /// </summary>
        Above,

        /// <summary>
        /// Text align Below
        /// </summary>
        Below
    }
}
