using System;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Defines borders style
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BorderStyle : byte
    {
        /// <summary>
        /// Solid
        /// </summary>
        Solid,

        /// <summary>
        /// Dashed
        /// </summary>
        Dashed,
        /// <summary>
        /// Beveled
        /// </summary>
        Beveled,

        /// <summary>
        /// Inset
        /// </summary>
        Inset,
        /// <summary>
        /// Underline
        /// </summary>
        Underline
    }
}
