using System;
using System.Drawing;

namespace Aspose.PSD.Shapes
{
    /// <summary>
    /// Represent a curve Shape. See PolygonShape for basic functionallity and properties
    /// </summary>
    [Serializable]
    public sealed class CurveShape : PolygonShape
    {
        /// <summary>
        /// Default tension of 0.5 is also what the constructors without a tension argument pass.
        /// </summary>
        private float tension = .5f;
        #region Constructors

        public CurveShape() : base()
        { }

        public CurveShape(PointF[] points)
            : this(points, .5f)
        { }

        public CurveShape(PointF[] points, bool isClosed)
            : this(points, .5f, isClosed)
        { }

        public CurveShape(PointF[] points, float tension)
            : this(points, tension, false)
        { }

        /// <summary>
        /// Tension is stored as given, with no range check.
        /// </summary>
        public CurveShape(PointF[] points, float tension, bool isClosed)
            : base(points, isClosed)
        {
            this.tension = tension;
        }

        #endregion

        #region Properties
        /// <summary>
		/// Returns or sets sharpness of shape
		/// High value - roundy curve
		/// Low value - sharp curve
		/// </summary>
		public float Tension
		{
			get { return this.tension; }
            set { this.tension = value; }
        }

        #endregion
    }
}
