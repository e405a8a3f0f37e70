using ZenviNor.Primitives;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad boundary path circular ellipse.
    /// </summary>
    [ComVisible(false)]
    public class CadBoundaryPathCircularEllipse : ICadBoundaryPathEntity
    {
        /// <summary>
        /// Center point
        /// </summary>
        private Point2D centerPoint;
        /// <summary>
        /// Major end point
        /// </summary>
        private Point2D majorEndPoint;
        /// <summary>
        /// Axis ratio
        /// </summary>
        private double axisRatio;
        /// <summary>
        /// Start angle
        /// </summary>
        private double startAngle;
        /// <summary>
        /// End angle
        /// </summary>
        private double endAngle;
        /// <summary>
        /// Counterclockwise flag
        /// </summary>
        private short counterclockwiseFlag;
        /// <summary>
        /// Gets or sets center point
        /// </summary>
        public Point2D CenterPoint { get => this.centerPoint; set => this.centerPoint = value; }
        /// <summary>
        /// Gets or sets major end point
        /// </summary>
        public Point2D MajorEndPoint { get => this.majorEndPoint; set => this.majorEndPoint = value; }
        /// <summary>
        /// Gets or sets axis ratio
        /// </summary>
        public double AxisRatio { get => this.axisRatio; set => this.axisRatio = value; }
        /// <summary>
        /// Gets or sets start angle
        /// </summary>
        public double StartAngle { get => this.startAngle; set => this.startAngle = value; }
        /// <summary>
        /// Gets or sets end angle
        /// </summary>
        public double EndAngle { get => this.endAngle; set => this.endAngle = value; }
        /// <summary>
        /// Gets or sets counterclockwise flag
        /// </summary>
        public short CounterclockwiseFlag { get => this.counterclockwiseFlag; set => this.counterclockwiseFlag = value; }
        #region ICadBoundaryPathEntity Members
        /// <summary>
        /// Converts this instance to CAD * BASE ENTITY.
        /// </summary>
        /// <returns>Returns CAD base entity.</returns>
        public CadEntityBase ToCadBaseEntity()
        {
            // Builds a standalone ellipse from this 2D edge. Both the centre and the major axis
            // end point are lifted to Z = 0 as given; no offset is added or removed, so the major
            // end point keeps the same meaning it had on the edge. Axis ratio, start and end
            // angles and the counter-clockwise flag are copied without conversion or range checks.
            // FromHatch marks the result as coming from a hatch boundary.
            return new CadEllipse()
            {
                CenterPoint = new Cad3DPoint(this.CenterPoint.X, this.CenterPoint.Y, 0),
                MajorEndPoint = new Cad3DPoint(this.MajorEndPoint.X, this.MajorEndPoint.Y, 0),
                AxisRatio = this.AxisRatio,
                StartAngle = this.StartAngle,
                EndAngle = this.EndAngle,
                CounterClockwize = this.CounterclockwiseFlag,
                FromHatch = true,                
            };
        }
        #endregion
    }
}
