namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Whip LogicalPoint representation
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{X}x{Y}")]
    [ComVisible(false)]
    public class DwfWhipLogicalPoint
    {
        private double _x;
        private double _y;

        public DwfWhipLogicalPoint(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Gets or sets the positions X
        /// </summary>
        /// <value>
        /// The positions X
        /// </value>
        public double X
        {
            get { return this._x; }
            set { this._x = value; }
        }

        /// <summary>
        /// Gets or sets the position Y.
        /// </summary>
        /// <value>
        /// The position Y.
        /// </value>
        public double Y
        {
            get { return this._y; }
            set { this._y = value; }
        }
    }
}
