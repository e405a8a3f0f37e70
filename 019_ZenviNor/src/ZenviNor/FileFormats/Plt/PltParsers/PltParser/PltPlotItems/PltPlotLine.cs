/*
 * Represents a polyline, or a two-point line that may be marked closed, with every point rotated
 * on construction. An open line's box is the span of its points. A closed line's box is found
 * where the infinite line through its first and last points crosses the plotting area borders,
 * using GetXOnBorder and GetYOnBorder. The two-point constructor chains to the list constructor,
 * which computes sizes while the line still counts as open. It then sets the flag and computes the
 * sizes again.
 */
using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotLine : PltPlotObject
    {
        private Offset2D m_minimum;
        private Offset2D m_maximum;
        private List<Offset2D> m_points;
        private bool m_filled;

        /// <summary>
        /// The chained constructor has already computed an open-line box; this second ComputeSizes
        /// replaces it once the closed flag is set.
        /// </summary>
        internal PltPlotLine(PltPlotProperties parameters, Offset2D firstPoint, Offset2D secondPoint, bool filled) : this(parameters, new List<Offset2D> { firstPoint, secondPoint })
        {
            this.SetClosed(filled);
            this.ComputeSizes();
        }

        internal PltPlotLine(PltPlotProperties parameters, List<Offset2D> points) : base(parameters)
        {
            // Rotates the pen position in place on the shared line properties, then copies each
            // point into a new list in rotated form.
            this.GetProperties().GetLineProperties().SetPosition(this.RotatePoint(this.GetProperties().GetLineProperties().GetPosition()));
            this.m_points = new List<Offset2D>();
            foreach (Offset2D point in points)
            {
                this.m_points.Add(this.RotatePoint(point));
            }

            this.ComputeSizes();
        }

        public List<Offset2D> Points
        {
            get
            {
                return this.m_points;
            }
        }

        internal override Offset2D Start()
        {
            // An empty point list gives Offset2D.Empty for both ends.
            return this.m_points.Count > 0 ? this.m_points[0] : Offset2D.Empty;
        }

        internal override Offset2D End()
        {
            return this.m_points.Count > 0 ? this.m_points[this.m_points.Count - 1] : Offset2D.Empty;
        }

        internal override Offset2D Min()
        {
            return this.m_minimum;
        }

        internal override Offset2D Max()
        {
            return this.m_maximum;
        }

        internal bool IsClosed()
        {
            return this.m_filled;
        }

        private void SetClosed(bool filled)
        {
            this.m_filled = filled;
        }

        /// <summary>
        /// Linear interpolation along the line through Start and End gives the Y at a given X. It
        /// divides by the X difference, and it is only called after the vertical case has been
        /// ruled out.
        /// </summary>
        private float GetYOnBorder(float x)
        {
            return ((x - this.Start().GetX()) * (this.End().GetY() - this.Start().GetY()) / (this.End().GetX() - this.Start().GetX())) + this.Start().GetY();
        }

        /// <summary>
        /// The same interpolation solved for X at a given Y; it is reached only when the ends
        /// differ in Y.
        /// </summary>
        private float GetXOnBorder(float y)
        {
            return ((y - this.Start().GetY()) * (this.End().GetX() - this.Start().GetX()) / (this.End().GetY() - this.Start().GetY())) + this.Start().GetX();
        }

        private void ComputeSizes()
        {
            if (this.IsClosed())
            {
                Offset2D pointF = Offset2D.Empty;
                Offset2D pointF2 = Offset2D.Empty;
                // A float difference widened to double falls below double.Epsilon only when it is
                // zero, so this is an exact test for a vertical line. Its box then spans the
                // plotting area's full height at that X.
                if (Math.Abs(this.Start().GetX() - this.End().GetX()) < double.Epsilon)
                {
                    if (this.Start().GetY() > this.End().GetY())
                    {
                        pointF = new Offset2D(this.Start().GetX(), this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetY());
                        pointF2 = new Offset2D(this.Start().GetX(), this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetY());
                    }
                    else
                    {
                        pointF2 = new Offset2D(this.Start().GetX(), this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetY());
                        pointF = new Offset2D(this.Start().GetX(), this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetY());
                    }
                }
                else if (Math.Abs(this.Start().GetY() - this.End().GetY()) < double.Epsilon)
                {
                    // Reached for a horizontal line, whose box spans the plotting area's full
                    // width at its Y; the X order only decides which point is named first.
                    if (this.Start().GetX() > this.End().GetX())
                    {
                        pointF = new Offset2D(this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetX(), this.Start().GetY());
                        pointF2 = new Offset2D(this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetX(), this.Start().GetY());
                    }
                    else
                    {
                        pointF2 = new Offset2D(this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetX(), this.Start().GetY());
                        pointF = new Offset2D(this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetX(), this.Start().GetY());
                    }
                }
                else
                {
                    // Finds where the line meets the top border. If that X lies outside the area,
                    // the line leaves through the sides, so the left and right edges are used
                    // instead. Example with area (0,0)-(100,50): ends (0,0) and (10,10) cross the
                    // top at X 50, giving (50,50) and (0,0). Ends (0,0) and (10,1) would cross it
                    // at X 500, so the sides give (100,10) and (0,0).
                    float xOnBorder = this.GetXOnBorder(this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetY());
                    Offset2D firstBorderPoint;
                    Offset2D secondBorderPoint;
                    if (xOnBorder > this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetX()
                        || xOnBorder < this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetX())
                    {
                        float maximumX = this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetX();
                        firstBorderPoint = new Offset2D(maximumX, this.GetYOnBorder(this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetX()));
                        float minimumX = this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetX();
                        secondBorderPoint = new Offset2D(minimumX, this.GetYOnBorder(this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetX()));
                    }
                    else
                    {
                        firstBorderPoint = new Offset2D(xOnBorder, this.GetProperties().GetPointSettings().GetPlottingArea().GetMaximum().GetY());
                        float xOnBorder2 = this.GetXOnBorder(this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetY());
                        secondBorderPoint = new Offset2D(xOnBorder2, this.GetProperties().GetPointSettings().GetPlottingArea().GetMinimum().GetY());
                    }

                    // Orders the two border points to follow the line's X direction.
                    if (this.Start().GetX() > this.End().GetX())
                    {
                        if (firstBorderPoint.GetX() > secondBorderPoint.GetX())
                        {
                            pointF = firstBorderPoint;
                            pointF2 = secondBorderPoint;
                        }
                        else
                        {
                            pointF = secondBorderPoint;
                            pointF2 = firstBorderPoint;
                        }
                    }
                    else if (firstBorderPoint.GetX() < secondBorderPoint.GetX())
                    {
                        pointF = firstBorderPoint;
                        pointF2 = secondBorderPoint;
                    }
                    else
                    {
                        pointF = secondBorderPoint;
                        pointF2 = firstBorderPoint;
                    }
                }

                this.m_minimum = new Offset2D(Math.Min(pointF.GetX(), pointF2.GetX()), Math.Min(pointF.GetY(), pointF2.GetY()));
                this.m_maximum = new Offset2D(Math.Max(pointF.GetX(), pointF2.GetX()), Math.Max(pointF.GetY(), pointF2.GetY()));
                return;
            }

            // An open line's box starts from the extreme float values, so with no points Min stays
            // at float.MaxValue and Max stays at float.MinValue.
            this.m_minimum = new Offset2D(float.MaxValue, float.MaxValue);
            foreach (Offset2D point25 in this.m_points)
            {
                this.m_minimum.SetX(Math.Min(point25.GetX(), this.m_minimum.GetX()));
                this.m_minimum.SetY(Math.Min(point25.GetY(), this.m_minimum.GetY()));
            }

            this.m_maximum = new Offset2D(float.MinValue, float.MinValue);
            foreach (Offset2D point26 in this.m_points)
            {
                this.m_maximum.SetX(Math.Max(point26.GetX(), this.m_maximum.GetX()));
                this.m_maximum.SetY(Math.Max(point26.GetY(), this.m_maximum.GetY()));
            }
        }
    }
}
