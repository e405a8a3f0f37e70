namespace Aspose.Drawing.Drawing2D
{
    /// <summary>
    /// Encapsulates a graphics path data.
    /// </summary>
    public sealed class PathData
    {
        /// <summary>
        /// Points and types are parallel arrays that are stored as given, never copied or checked
        /// against each other, so callers keep them the same length.
        /// </summary>
        PointF[] points;
        byte[] types;

        /// <summary>
        /// Initializes a new instance of the <see cref="PathData"/> class.
        /// </summary>
        public PathData()
        {
        }

        /// <summary>
        /// Gets or sets the coordinates of the points in the path.
        /// </summary>
        public PointF[] Points
        {
            get { return points; }
            set { points = value; }
        }

        /// <summary>
        /// Gets or sets the types of the corresponding points in the path.
        /// </summary>
        public byte[] Types
        {
            get { return types; }
            set { types = value; }
        }
    }
}
