using GalnoRas.Signature.Domain;

namespace GalnoRas.Signature.Domain
{
    #region \ Using Directives \

    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    #endregion

    /// <summary>
    /// Square border of the image.
    /// </summary>
    [ComVisible(false)]
    public class SquareBorder : Border
    {
        /// <summary>
        /// Backing field of Radius. The setter stores any value without checks.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Corners _corners;

        /// <summary>
        /// Initializes a new instance of the <see cref="SquareBorder" /> class.
        /// </summary>
        /// <param name="radius">The radius.</param>
        public SquareBorder(double radius)
        {
            // The single radius is handed to Corners, which decides how it is spread over the
            // corners.
            Radius = new Corners(radius);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SquareBorder" /> class.
        /// </summary>
        /// <param name="corners">The corners.</param>
        public SquareBorder(Corners corners)
        {
            // The Corners value is stored as given.
            Radius = corners;
        }

        /// <summary>
        /// Gets or sets the corners.
        /// </summary>
        /// <value>
        /// The corners.
        /// </value>
        public Corners Radius
        {
            get => _corners;
            set => _corners = value;
        }
    }
}
