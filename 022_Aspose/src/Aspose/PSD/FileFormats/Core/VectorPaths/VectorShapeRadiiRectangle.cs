namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Represents a vector shape radii rectangle representation. Information about clipping path.
    /// </summary>
    public sealed class VectorShapeRadiiRectangle
    {
        /// <summary>
        /// The four corner radii are stored as doubles and are rounded only by ToRectangle.
        /// </summary>
        private double _topLeft;
        private double _topRight;
        private double _bottomRight;
        private double _bottomLeft;
        private int _quadVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorShapeRadiiRectangle"/> class.
        /// </summary>
        public VectorShapeRadiiRectangle()
        {
        }

        /// <summary>
        /// Gets or sets the top left.
        /// </summary>
        /// <value>The top left.</value>
        public double TopLeft
        {
            get { return _topLeft; }
            set { _topLeft = value; }
        }

        /// <summary>
        /// Gets or sets the top right.
        /// </summary>
        /// <value>The top right.</value>
        public double TopRight
        {
            get { return _topRight; }
            set { _topRight = value; }
        }

        /// <summary>
        /// Gets or sets the bottom right.
        /// </summary>
        /// <value>The bottom right.</value>
        public double BottomRight
        {
            get { return _bottomRight; }
            set { _bottomRight = value; }
        }

        /// <summary>
        /// Gets or sets the bottom left.
        /// </summary>
        /// <value>The bottom left.</value>
        public double BottomLeft
        {
            get { return _bottomLeft; }
            set { _bottomLeft = value; }
        }


        /// <summary>
        /// Gets or sets the quad version.
        /// </summary>
        /// <value>The quad version.</value>
        public int QuadVersion
        {
            get { return _quadVersion; }
            set { _quadVersion = value; }
        }

        /// <summary>
        /// The corners are packed into the edge slots in clockwise order: TopLeft goes to Left,
        /// TopRight to Top, BottomRight to Right and BottomLeft to Bottom. Each one is rounded
        /// half-to-even, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        internal Rectangle ToRectangle()
        {
            return Rectangle.FromLeftTopRightBottom((int)System.Math.Round(TopLeft), (int)System.Math.Round(TopRight), (int)System.Math.Round(BottomRight), (int)System.Math.Round(BottomLeft));
        }

        /// <summary>
        /// This is the inverse of ToRectangle's slot order. A round trip keeps only whole radii, so
        /// 4.5 comes back as 4.0.
        /// </summary>
        internal void FromRectangle(Rectangle value)
        {
            TopLeft = value.Left;
            TopRight = value.Top;
            BottomRight = value.Right;
            BottomLeft = value.Bottom;
        }
	}
}
