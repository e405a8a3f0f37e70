using ZenviNor.Primitives;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad boundary path circular arc.
    /// </summary>
    [ComVisible(false)]
    public class CadBoundaryPathCircularArc : ICadBoundaryPathEntity
    {
        /// <summary>
        /// Center point
        /// </summary>
        private Point2D centerPoint;
        /// <summary>
        /// Radius
        /// </summary>
        private double radius;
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
        private short counterClockwise;

        /// <summary>
        /// Gets or sets center point
        /// </summary>
        public Point2D CenterPoint { get => this.centerPoint; set => this.centerPoint = value; }
        /// <summary>
        /// Gets or sets radius
        /// </summary>
        public double Radius { get => this.radius; set => this.radius = value; }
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
        public short CounterClockwize { get => this.counterClockwise; set => this.counterClockwise = value; }

        #region ICadBoundaryPathEntity Members
        /// <summary>
        /// Converts this instance to CAD * BASE ENTITY.
        /// </summary>
        /// <returns>Returns CAD base entity.</returns>
        public CadEntityBase ToCadBaseEntity()
        {
            // Builds a standalone arc from this 2D edge. The centre is placed on the Z = 0 plane
            // because boundary edges hold only X and Y. Radius, both angles and the
            // counter-clockwise flag are copied unchanged, with no unit or direction conversion
            // here, so the arc keeps whatever convention the edge was read with. FromHatch is set
            // so the result can be recognised as coming from a hatch boundary.
            return new CadArc()
            {
                CenterPoint = new Cad3DPoint(this.CenterPoint.X, this.CenterPoint.Y, 0),
                Radius = this.Radius,
                StartAngle = this.StartAngle,
                EndAngle = this.EndAngle,
                CounterClockwize = this.CounterClockwize,
                FromHatch = true,
            };
        }
        #endregion
    }
}
