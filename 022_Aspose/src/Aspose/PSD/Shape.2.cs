using System;
using System.Drawing;

namespace Aspose.PSD
{
    /// <summary>
    /// Base for all shapes; subclasses supply the center and break the outline into segments, and
    /// HasSegments tells whether Segments yields any.
    /// </summary>
    [Serializable]
    public abstract class Shape : ObjectWithBounds
    {
        #region Abstracts
        #region Properties

        /// <summary>
        /// Gets Center of shape
        /// </summary>
        public abstract PointF Center { get; }

        /// <summary>
        /// Gets Shape segments
        /// </summary>
        public abstract ShapeSegment[] Segments { get; }

        /// <summary>
        /// Gets a value indicating whether the shape has segments.
        /// </summary>
        public abstract bool HasSegments { get; }

        #endregion
        #endregion
    }

    /// <summary>
    /// Shape segment
    /// </summary>
    public abstract class ShapeSegment
    {
        #region Abstracts
        #region Properties

        /// <summary>
        /// Gets shape segment start point.
        /// </summary>
        /// <value>Shape segment start point.</value>
        public abstract PointF StartPoint { get; }

        /// <summary>
        /// Gets shape segment end point.
        /// </summary>
        /// <value>Shape segment end point.</value>
        public abstract PointF EndPoint { get; }

        #endregion
        #endregion
    }
}
