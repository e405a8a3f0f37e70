/*
 * Models a circle or arc plotted around the pen position, which the constructor rotates in place
 * and then uses as the center. The sweep is brought into the range 0.5 to 180 degrees. The
 * axis-aligned box is the center plus and minus the radius on each axis; the radius itself is not
 * rotated. Start and End both return the center, and GetBounds turns the same square into a pixel
 * rectangle.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotCircle : PltPlotObject
    {
        private Offset2D m_minimum;
        private Offset2D m_maximum;
        private double m_radius;
        private double m_sweep;

        internal PltPlotCircle(PltPlotProperties parameters, double radius, double sweep) : base(parameters)
        {
            this.GetProperties().GetLineProperties().SetPosition(this.RotatePoint(this.GetProperties().GetLineProperties().GetPosition()));
            this.SetRadius(radius);
            this.SetAngle(sweep);
            // Sweeps below 0.5, including negative ones, are raised to 0.5. Whole turns are then
            // removed and anything above 180 is mirrored, so 540 becomes 180 and 270 becomes 90.
            if (this.Angle() < 0.5)
            {
                this.SetAngle(0.5);
            }

            while (this.Angle() > 360.0)
            {
                this.SetAngle(this.Angle() - 360.0);
            }

            while (this.Angle() > 180.0)
            {
                this.SetAngle(360.0 - this.Angle());
            }

            this.ComputeSize();
        }

        internal override Offset2D Start()
        {
            return this.GetProperties().GetLineProperties().GetPosition();
        }

        internal override Offset2D End()
        {
            return this.GetProperties().GetLineProperties().GetPosition();
        }

        internal override Offset2D Min()
        {
            return this.m_minimum;
        }

        internal override Offset2D Max()
        {
            return this.m_maximum;
        }

        internal Cad3DPoint GetCenter3D()
        {
            return new Cad3DPoint(this.CenterPoint().GetX(), this.CenterPoint().GetY());
        }

        internal Offset2D CenterPoint()
        {
            return this.GetProperties().GetLineProperties().GetPosition();
        }

        /// <summary>
        /// The top-left corner is the center minus the radius on both axes. Corner and radius go
        /// through ConvertToUnits, then to pixels, and the width and height are both twice the
        /// converted radius.
        /// </summary>
        internal FloatRect GetBounds()
        {
            float num = (float)this.Radius();
            Offset2D minimumPoint = this.CenterPoint();
            float x = minimumPoint.GetX() - num;
            Offset2D point2 = this.CenterPoint();
            float y = point2.GetY() - num;
            num = UnitConverter.ConvertToUnits(num);
            float width = UnitConverter.ConvertToUnits(x);
            y = UnitConverter.ConvertToUnits(y);
            return new FloatRect((float)UnitConverter3.MillimetersToPixels(width), (float)UnitConverter3.MillimetersToPixels(y), (float)UnitConverter3.MillimetersToPixels(num * 2f), (float)UnitConverter3.MillimetersToPixels(num * 2f));
        }

        internal double Radius()
        {
            return this.m_radius;
        }

        private void SetRadius(double radius)
        {
            this.m_radius = radius;
        }

        internal double Angle()
        {
            return this.m_sweep;
        }

        private void SetAngle(double sweep)
        {
            this.m_sweep = sweep;
        }

        /// <summary>
        /// Taking the larger and smaller of center plus and minus radius keeps Max above Min even
        /// for a negative radius; center (5, 5) and radius 2 give Min (3, 3) and Max (7, 7).
        /// </summary>
        private void ComputeSize()
        {
            Offset2D minimumPoint = this.CenterPoint();
            Offset2D minimumPoint2 = this.CenterPoint();
            Offset2D minimumPoint3 = this.CenterPoint();
            Offset2D minimumPoint4 = this.CenterPoint();
            this.m_maximum = new Offset2D((float)Math.Max(minimumPoint.GetX() + this.Radius(), minimumPoint2.GetX() - this.Radius()), (float)Math.Max(minimumPoint3.GetY() + this.Radius(), minimumPoint4.GetY() - this.Radius()));
            Offset2D minimumPoint5 = this.CenterPoint();
            Offset2D point;
            point = this.CenterPoint();
            Offset2D point2;
            point2 = this.CenterPoint();
            Offset2D minimumPoint6 = this.CenterPoint();
            this.m_minimum = new Offset2D((float)Math.Min(minimumPoint5.GetX() + this.Radius(), point.GetX() - this.Radius()), (float)Math.Min(point2.GetY() + this.Radius(), minimumPoint6.GetY() - this.Radius()));
        }
    }
}
