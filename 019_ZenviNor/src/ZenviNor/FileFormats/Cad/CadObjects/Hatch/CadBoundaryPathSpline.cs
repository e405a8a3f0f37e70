using ZenviNor.Primitives;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.Hatch
{
    /// <summary>
    /// Cad boundary path spline.
    /// </summary>
    [ComVisible(false)]
    public class CadBoundaryPathSpline : ICadBoundaryPathEntity
    {
        /// <summary>
        /// Degree
        /// </summary>
        private int degree;
        /// <summary>
        /// Rational
        /// </summary>
        private short rational;
        /// <summary>
        /// Periodic
        /// </summary>
        private short periodic;
        /// <summary>
        /// Knots number
        /// </summary>
        private short knotsNumber;
        /// <summary>
        /// Knot values
        /// </summary>
        private List<double> knotValues;
        /// <summary>
        /// Control points number
        /// </summary>
        private short controlPointsNumber;
        /// <summary>
        /// Control points
        /// </summary>
        private List<Point2D> controlPoints;
        /// <summary>
        /// Weight params
        /// </summary>
        private List<double> weightParams;
        /// <summary>
        /// Fit points number
        /// </summary>
        private short fitPointsNumber;
        /// <summary>
        /// Fit points
        /// </summary>
        private List<Point2D> fitPoints;
        /// <summary>
        /// Start tangent
        /// </summary>
        private Point2D startTangent = new Point2D(double.NaN, double.NaN);
        /// <summary>
        /// End tangent
        /// </summary>
        private Point2D endTangent = new Point2D(double.NaN, double.NaN);
        /// <summary>
        /// Gets or sets degree
        /// </summary>
        public int Degree { get => this.degree; set => this.degree = value; }
        /// <summary>
        /// Gets or sets rational
        /// </summary>
        public short Rational { get => this.rational; set => this.rational = value; }
        /// <summary>
        /// Gets or sets periodic
        /// </summary>
        public short Periodirc { get => this.periodic; set => this.periodic = value; }
        /// <summary>
        /// Gets or sets knots number
        /// </summary>
        public short KnotsNumber { get => this.knotsNumber; set => this.knotsNumber = value; }
        /// <summary>
        /// Gets or sets knot values
        /// </summary>
        public List<double> KnotValues { get => this.knotValues; set => this.knotValues = value; }
        /// <summary>
        /// Gets or sets control points number
        /// </summary>
        public short ControlPointsNumber { get => this.controlPointsNumber; set => this.controlPointsNumber = value; }
        /// <summary>
        /// Gets or sets control points
        /// </summary>
        public List<Point2D> ControlPoints { get => this.controlPoints; set => this.controlPoints = value; }
        /// <summary>
        /// Gets or sets weight params
        /// </summary>
        public List<double> WeightParams { get => this.weightParams; set => this.weightParams = value; }
        /// <summary>
        /// Gets or sets fit points number
        /// </summary>
        public short FitPointsNumber { get => this.fitPointsNumber; set => this.fitPointsNumber = value; }
        /// <summary>
        /// Gets or sets fit points
        /// </summary>
        public List<Point2D> FitPoints { get => this.fitPoints; set => this.fitPoints = value; }
        /// <summary>
        /// Gets or sets start tangent
        /// </summary>
        public Point2D StartTangent { get => double.IsNaN(this.startTangent.X) && double.IsNaN(this.startTangent.Y) ? null : this.startTangent; set => this.startTangent = value ?? new Point2D(double.NaN, double.NaN); }
        /// <summary>
        /// Gets or sets end tangent
        /// </summary>
        public Point2D EndTangent { get => double.IsNaN(this.endTangent.X) && double.IsNaN(this.endTangent.Y) ? null : this.endTangent; set => this.endTangent = value ?? new Point2D(double.NaN, double.NaN); }

        #region ICadBoundaryPathEntity Members
        /// <summary>
        /// Converts this instance to CAD * BASE ENTITY.
        /// </summary>
        /// <returns>Returns CAD base entity.</returns>
        public CadEntityBase ToCadBaseEntity()
        {
            // Boundary points are 2D. They are rebuilt as 3D points on the Z = 0 plane because the
            // spline entity takes 3D points.
            Point2D point;
            // The stored count only sizes the new list. A negative count makes the List
            // constructor throw ArgumentOutOfRangeException.
            List<Cad3DPoint> points = new List<Cad3DPoint>(this.ControlPointsNumber);
            // The count decides whether the list is read at all. When it is zero or less,
            // ControlPoints is never touched, so it may be null.
            if (this.ControlPointsNumber > 0)
            {
                // Every element of the list is converted, even if the list holds more or fewer
                // entries than ControlPointsNumber says.
                foreach (Point2D p in this.ControlPoints)
                {
                    point = p;
                    points.Add(new Cad3DPoint(point.X, point.Y, 0));
                }
            }
            // Fit points follow the same rule as control points. The count gives the capacity, and
            // a negative value throws.
            List<Cad3DPoint> fitPoints = new List<Cad3DPoint>(this.FitPointsNumber);
            // The fit point list is only read when the count is positive. Otherwise the result
            // gets an empty list.
            if (this.FitPointsNumber > 0)
            {
                foreach (Point2D p in this.FitPoints)
                {
                    fitPoints.Add(new Cad3DPoint(p.X, p.Y, 0));
                }
            }

            // Knot values and weights are passed on as these same list objects and are not rebuilt
            // here. Each count is copied as stored, separately from the converted point lists. A
            // tangent whose X and Y are both NaN reads back as null and becomes a parameterless
            // Cad3DPoint, so the NaN marker never reaches the spline. A tangent with only one NaN
            // coordinate is passed through as is.
            return new CadSpline()
            {
                Degree = this.Degree,
                Rational = this.Rational,
                Periodirc = this.Periodirc,
                KnotsNumber = this.KnotsNumber,
                KnotValues = this.KnotValues,
                ControlPointsNumber = this.ControlPointsNumber,
                ControlPoints = points,
                WeightParams = this.WeightParams,
                FitPointsNumber = this.FitPointsNumber,
                FitPoints = fitPoints,
                StartTangent = this.StartTangent != null ? new Cad3DPoint(this.StartTangent.X, this.StartTangent.Y) : new Cad3DPoint(),
                EndTangent = this.EndTangent != null ? new Cad3DPoint(this.EndTangent.X, this.EndTangent.Y) : new Cad3DPoint()
            };
        }
        #endregion
    }
}
