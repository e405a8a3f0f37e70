using System;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Represents a vector shape bounding box. Information about clipping path.
    /// </summary>
    public sealed class VectorShapeBoundingBox
    {
        /// <summary>
        /// Edges are kept as doubles, and only Bounds rounds them.
        /// </summary>
        private double _left;
        private double _top;
        private double _right;
        private double _bottom;
        private int _quadVersion;
        private UnitTypes _pointsUnitType;

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorShapeBoundingBox"/> class.
        /// </summary>
        public VectorShapeBoundingBox()
        {
            // New boxes measure in pixels, and all edges and QuadVersion start at zero.
            this.PointsUnitType = UnitTypes.Pixels;
        }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>The left.</value>
        public double Left
        {
            get { return _left; }
            set { _left = value; }
        }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>The top.</value>
        public double Top
        {
            get { return _top; }
            set { _top = value; }
        }

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>The right.</value>
        public double Right
        {
            get { return _right; }
            set { _right = value; }
        }

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>The bottom.</value>
        public double Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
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
        /// Gets or sets the type of the points unit.
        /// </summary>
        /// <value>The type of the points unit.</value>
        public UnitTypes PointsUnitType
        {
            get { return _pointsUnitType; }
            set { _pointsUnitType = value; }
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        /// <value>The bounds.</value>
        public Rectangle Bounds
        {
            // Each edge is rounded on its own with Math.Round's default half-to-even rule, then
            // cast. For example, Left 0.5 and Right 1.5 become 0 and 2, so the rectangle is 2 wide
            // while GetWidth gives 1.0.
            get { return Rectangle.FromLeftTopRightBottom((int)Math.Round(Left), (int)Math.Round(Top), (int)Math.Round(Right), (int)Math.Round(Bottom)); }
            set
            {
                // Integer edges are stored as whole doubles. Any earlier fractional part is
                // replaced, so setting and then reading Bounds returns the same rectangle.
                Left = value.Left;
                Top = value.Top;
                Right = value.Right;
                Bottom = value.Bottom;
            }
        }

        /// <summary>
        /// Uses the unrounded edges, so the result can differ from the width of Bounds. It goes
        /// negative when Right is less than Left, because nothing checks this.
        /// </summary>
        internal double GetWidth()
        {
            return this.Right - this.Left;
        }

        /// <summary>
        /// Same as GetWidth: unrounded, and negative when Bottom is less than Top.
        /// </summary>
        internal double GetHeight()
        {
            return this.Bottom - this.Top;
        }
    }
}
