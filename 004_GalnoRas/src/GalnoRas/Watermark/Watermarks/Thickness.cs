using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Watermarks
{
    /// <summary>
    /// Thickness structure
    /// </summary>
    [ComVisible(false)]
    public class Thickness
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Thickness" /> class.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        public Thickness(double left, double right, double top, double bottom)
        {
            // Argument order is left, right, top, bottom, unlike the property order, so swapping
            // right and top at a call site still compiles.
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public double Left { get; set; }
        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public double Top { get; set; }
        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        public double Right { get; set; }
        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        public double Bottom { get; set; }

        /// <summary>
        /// Returns only the type name from object; the side values are not included.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Compares all four sides with exact double equality. The properties are settable, so
        /// changing an instance used as a hash key makes it unfindable.
        /// </summary>
        public override bool Equals(object obj)
        {
            Thickness thickness = obj as Thickness;
            if (thickness == null)
            {
                return false;
            }
            return thickness.Left == this.Left && thickness.Top == this.Top && thickness.Right == this.Right && thickness.Bottom == this.Bottom;
        }

        public override int GetHashCode()
        {
            // With all sides zero (0.0 hashes to 0) the result is 391 * 23 * 23 * 23 = 4,757,297.
            int hash = 391;

            hash = ((hash + this.Left.GetHashCode()) * 23);
            hash = ((hash + this.Top.GetHashCode()) * 23);
            hash = ((hash + this.Right.GetHashCode()) * 23);
            hash = hash + this.Bottom.GetHashCode();

            return hash;
        }
    }
}
