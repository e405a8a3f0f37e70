using System;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Defines the supported Box styles
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BoxStyle : byte
    {
        /// <summary>
        /// Circle
        /// </summary>
        Circle,
        /// <summary>
        /// Check
        /// </summary>
        Check,
        /// <summary>
        /// Cross
        /// </summary>
        Cross,
        /// <summary>
        /// Diamond
        /// </summary>
        Diamond,
        /// <summary>
        /// Square
        /// </summary>
        Square,
        /// <summary>
        /// Star
        /// </summary>
        Star
    }
}
