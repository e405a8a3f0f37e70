using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents Dash Style enum.
    /// </summary>
    [ComVisible(false)]
    public enum DashStyle
    {
        /// <summary>
        /// The solid dashes tyle.
        /// </summary>
        Solid = 0,

        /// <summary>
        /// The short dash style.
        /// </summary>
        ShortDash,

        /// <summary>
        /// The short dot style.
        /// </summary>
        ShortDot,

        /// <summary>
        /// The short dash dot style.
        /// </summary>
        ShortDashDot,

        /// <summary>
        /// The short dash dot dot style.
        /// </summary>
        ShortDashDotDot,

        /// <summary>
        /// The dot style.
        /// </summary>
        Dot,

        /// <summary>
        /// The dash style.
        /// </summary>
        Dash,

        /// <summary>
        /// The long dash style.
        /// </summary>
        LongDash,

        /// <summary>
        /// The dash dot style.
        /// </summary>
        DashDot,

        /// <summary>
        /// The long dash dot style.
        /// </summary>
        LongDashDot,

        /// <summary>
        /// The long dash dot dot style.
        /// </summary>
        LongDashDotDot,

        /// <summary>
        /// The round dot style.
        /// </summary>
        RoundDot,

        /// <summary>
        /// The square dot style.
        /// </summary>
        SquareDot,

        /// <summary>
        /// The dash dot dot style.
        /// </summary>
        DashDotDot,

        /// <summary>
        /// The dash long dash style.
        /// </summary>
        DashLongDash,

        /// <summary>
        /// The dash long dash dot style.
        /// </summary>
        DashLongDashDot
    }
}
