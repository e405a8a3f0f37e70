using System;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Defines pen style
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum PenStyle : byte
    {
        /// <summary>
        /// Solid
        /// </summary>
        Solid,

        /// <summary>
        /// Dash
        /// </summary>
        Dash,

        /// <summary>
        /// DashDot
        /// </summary>
        DashDot,

        /// <summary>
        /// Dot
        /// </summary>
        Dot,

        /// <summary>
        /// LongDash
        /// </summary>
        LongDash,

        /// <summary>
        /// DashDotDot
        /// </summary>
        DashDotDot
    }
}
