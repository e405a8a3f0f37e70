using ZenviNor.Primitives;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad boundary path line.
    /// </summary>
    [ComVisible(false)]
    public class CadBoundaryPathLine : ICadBoundaryPathEntity
    {
        /// <summary>
        /// First point
        /// </summary>
        private Point2D firstPoint;
        /// <summary>
        /// Second point
        /// </summary>
        private Point2D secondPoint;

        /// <summary>
        /// Gets or sets first point
        /// </summary>
        public Point2D FirstPoint { get => this.firstPoint; set => this.firstPoint = value; }
        /// <summary>
        /// Gets or sets second point
        /// </summary>
        public Point2D SecondPoint { get => this.secondPoint; set => this.secondPoint = value; }

        #region ICadBoundaryPathEntity Members
        /// <summary>
        /// Converts this instance to CAD * BASE ENTITY.
        /// </summary>
        /// <returns>Returns CAD base entity.</returns>
        public CadEntityBase ToCadBaseEntity()
        {
            // Only the two end points are carried over, each lifted to Z = 0 because boundary
            // edges are planar. No other properties are set on the resulting line.
            return new CadLine()
            {
                FirstPoint = new Cad3DPoint(this.FirstPoint.X, this.FirstPoint.Y, 0),
                SecondPoint = new Cad3DPoint(this.SecondPoint.X, this.SecondPoint.Y, 0)
            };
        }
        #endregion
    }
}
