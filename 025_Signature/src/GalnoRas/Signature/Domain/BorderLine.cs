namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// Defines the border which can be displayed around signature.
    /// </summary>
    public class BorderLine
    {
        /// <summary>
        /// Backing field for Style, with no validation in either accessor.
        /// </summary>
        private ExtendedDashStyle _expandedStyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="BorderLine"/> class.
        /// </summary>
        public BorderLine()
        {
        }

        public ExtendedDashStyle Style
        {
            get
            {
                return this._expandedStyle;
            }
            set
            {
                this._expandedStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the border line transparency.
        /// </summary>
        /// <remarks>Transparency is a number between 0 and 1, with 1 being completely transparent
        /// border.</remarks>
        public double Transparency { get; set; }

        /// <summary>
        /// Gets or sets the border line weight in pixels.
        /// </summary>
        public double Weight { get; set; }

        /// <summary>
        /// Gets or sets the border line color
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// Indicates whether border need to be drawn.
        /// </summary>
        internal bool IsVisible()
        {
            // A new instance has Weight 0, so it stays hidden until a positive weight is set.
            // Color.Equals also compares the known-color identity, so a zero-alpha ARGB color is
            // not treated as Transparent here. A Transparency of 0.999 still counts as visible.
            return (this.Weight > 0.0) && (!this.Color.Equals(Color.Transparent)) && (!this.Transparency.Equals(1.0));
        }
    }
}
