/*
 * An axis-aligned rectangle spanned by two corners. The first corner is the line-properties value
 * after rotation, and the second is the constructor argument after rotation. The bounding corners
 * are computed once in the constructor and cached.
 */
namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    /// <summary>
    /// Plot Rectangle item
    /// </summary>
    public class PltPlotRectangle : PltPlotObject
    {
        private Offset2D m_BottomLeft;
        private Offset2D m_TopRight;
        private Offset2D m_SecondPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotRectangle"/> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="secondPoint">The second rectangle point</param>
        internal PltPlotRectangle(PltPlotProperties properties, Offset2D secondPoint)
            : base(properties)
        {
            // Both corners must be rotated and stored before CalculatePoints reads them through
            // Start and GetSecondPoint.
            this.Properties.GetLineProperties().SetValue(this.RotatePoint(this.Properties.GetLineProperties().GetValue()));
            this.SetSecondPoint(this.RotatePoint(secondPoint));
            this.CalculatePoints();
        }

        internal override Offset2D End()
        {
            return this.GetSecondPoint();
        }

        internal override Offset2D Min()
        {
            return this.m_BottomLeft;
        }

        internal override Offset2D Max()
        {
            return this.m_TopRight;
        }

        /// <summary>
        /// Reads Properties on each call, while Min and Max return the values cached at
        /// construction.
        /// </summary>
        internal override Offset2D Start()
        {
            return this.Properties.GetLineProperties().GetValue();
        }

        internal Offset2D GetSecondPoint()
        {
            return this.m_SecondPoint;
        }

        private void SetSecondPoint(Offset2D value)
        {
            this.m_SecondPoint = value;
        }

        /// <summary>
        /// Takes the larger x and y for the top-right corner and the smaller for the bottom-left,
        /// whatever order the corners come in. Example: first (5, 1) and second (2, 4) give
        /// top-right (5, 4) and bottom-left (2, 1).
        /// </summary>
        private void CalculatePoints()
        {
            var firstPoint = this.Start();
            var xP = firstPoint.GetX();
            var secondPoint = this.GetSecondPoint();
            this.m_TopRight = new Offset2D(
                System.Math.Max(xP, secondPoint.GetX()),
                System.Math.Max(this.Start().GetY(), this.GetSecondPoint().GetY()));
            this.m_BottomLeft = new Offset2D(
                System.Math.Min(this.Start().GetX(), this.GetSecondPoint().GetX()),
                System.Math.Min(this.Start().GetY(), this.GetSecondPoint().GetY()));
        }
    }
}
