/*
 * A circular wedge around a center point. The constructor takes the rotated line-properties value
 * as the center, normalizes the sweep and chord angles, then builds a bounding box by sampling
 * points on the arc. Angles are in degrees, since ArcPoint converts them with PI/180. Start and
 * End both return the center, Min and Max return the sampled box, and GetBounds separately
 * describes the full circle in pixels.
 */
namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    using System;
    using ZenviNor.FileFormats.Cad.CadObjects;

    /// <summary>
    /// Plot Wedge item
    /// </summary>
    public class PltPlotWedge : PltPlotObject
    {
        /// <summary>
        /// As CalculateBounds fills them, m_BottomRight holds the larger x and y and m_TopLeft the
        /// smaller; Max and Min return them in that pairing.
        /// </summary>
        private Offset2D m_BottomRight;
        private Offset2D m_TopLeft;
        private double m_Radius;
        private double m_StartAngle;
        private Offset2D m_Center;
        private Offset2D m_FirstPoint;
        private Offset2D m_SecondPoint;
        private double m_SweepAngle;
        private double m_ChordAngle;

        /// <summary>
        /// Initializes a new instance of the <see cref="PltPlotWedge" /> class.
        /// </summary>
        /// <param name="properties">The properties.</param>
        /// <param name="radius"> Radius of the wedge projection, in plotter units</param>
        /// <param name="startAngle"> Start angle of the wedge projection, in degrees </param>
        /// <param name="sweepAngle"> Sweep angle, in degrees </param>
        /// <param name="chordAngle"> Angle subtended by circle segment chord, in degrees </param>
        internal PltPlotWedge(PltPlotProperties properties, double radius, double startAngle, double sweepAngle, double chordAngle)
            : base(properties)
        {
            // The line value is rotated and written back first, so the center stored afterwards is
            // the rotated one.
            this.Properties.GetLineProperties().SetValue(this.RotatePoint(this.Properties.GetLineProperties().GetValue()));
            this.SetRadius(radius);
            this.SetStartAngle(startAngle);
            this.SetCenter(this.Properties.GetLineProperties().GetValue());
            this.SetSweepAngle(sweepAngle);
            // Brings the sweep into [-360, 360] by whole turns, and exactly ±360 is kept. Example:
            // 725 becomes 365, then 5.
            while (this.GetSweepAngle() < -360)
            {
                this.SetSweepAngle(this.GetSweepAngle() + 360);
            }

            while (this.GetSweepAngle() > 360)
            {
                this.SetSweepAngle(this.GetSweepAngle() + -360);
            }

            // The chord is raised to at least 0.5. A sweep below 0.5, including any negative
            // sweep, then replaces it with the sweep itself, so the chord can end up below 0.5 or
            // negative.
            this.SetChordAngle(chordAngle);
            if (this.GetChordAngle() < 0.5)
            {
                this.SetChordAngle(0.5);
            }

            if (this.GetSweepAngle() < 0.5)
            {
                this.SetChordAngle(this.GetSweepAngle());
            }

            // Folds the chord into 0..180 by removing whole turns and then mirroring a value above
            // 180 as 360 minus it, which takes at most one pass. Example: 500 becomes 140, and 300
            // becomes 60.
            while (this.GetChordAngle() > 360)
            {
                this.SetChordAngle(this.GetChordAngle() - 360);
            }

            while (this.GetChordAngle() > 180)
            {
                this.SetChordAngle(360 - this.GetChordAngle());
            }

            this.CalculateBounds();
        }

        internal double GetRadius()
        {
            return this.m_Radius;
        }

        private void SetRadius(double value)
        {
            this.m_Radius = value;
        }

        internal double GetStartAngle()
        {
            return this.m_StartAngle;
        }

        private void SetStartAngle(double value)
        {
            this.m_StartAngle = value;
        }

        internal override Offset2D Start()
        {
            return this.GetCenter();
        }

        /// <summary>
        /// Describes the whole circle: left and top are the center minus the radius, and width and
        /// height are twice the radius. Each value goes through ConvertToUnits and then
        /// UnitConverter3.MillimetersToPixels, which takes no resolution, unlike the base class.
        /// Example: center (100, 50) and radius 20 give (80, 30, 40, 40) before conversion.
        /// </summary>
        internal FloatRect GetBounds()
        {
            var r = (float)this.GetRadius();
            var center = this.GetCenter();
            var centerX = center.GetX() - r;
            var center1 = this.GetCenter();

            var centerY = center1.GetY() - r;
            r = UnitConverter.ConvertToUnits(r);
            centerX = UnitConverter.ConvertToUnits(centerX);

            centerY = UnitConverter.ConvertToUnits(centerY);

            return new FloatRect(
                (float)UnitConverter3.MillimetersToPixels(centerX),
                (float)UnitConverter3.MillimetersToPixels(centerY),
                (float)UnitConverter3.MillimetersToPixels(r * 2),
                (float)UnitConverter3.MillimetersToPixels(r * 2));
        }

        internal override Offset2D End()
        {
            return this.GetCenter();
        }

        internal override Offset2D Min()
        {
            return this.m_TopLeft;
        }

        internal override Offset2D Max()
        {
            return this.m_BottomRight;
        }

        internal Offset2D GetCenter()
        {
            return this.m_Center;
        }

        private void SetCenter(Offset2D value)
        {
            this.m_Center = value;
        }

        /// <summary>
        /// Returns the center's raw coordinates, without the unit and resolution scaling that the
        /// base ...InFormatSystem methods apply.
        /// </summary>
        internal Cad3DPoint GetCenterInFormatSystem()
        {
            var center = this.GetCenter();
            return new Cad3DPoint(center.GetX(), center.GetY());
        }

        internal Offset2D GetFirstPoint()
        {
            return this.m_FirstPoint;
        }

        private void SetFirstPoint(Offset2D value)
        {
            this.m_FirstPoint = value;
        }

        internal Offset2D GetSecondPoint()
        {
            return this.m_SecondPoint;
        }

        private void SetSecondPoint(Offset2D value)
        {
            this.m_SecondPoint = value;
        }

        internal double GetSweepAngle()
        {
            return this.m_SweepAngle;
        }

        private void SetSweepAngle(double value)
        {
            this.m_SweepAngle = value;
        }

        internal double GetChordAngle()
        {
            return this.m_ChordAngle;
        }

        private void SetChordAngle(double value)
        {
            this.m_ChordAngle = value;
        }

        /// <summary>
        /// Because x is fixed at 0, the terms using it vanish and the result is the center plus the
        /// radius times (cos, sin). Example: radius 10 at angle 0 gives (center x + 10, center y).
        /// </summary>
        private Offset2D ArcPoint(double arcAngle)
        {
            var r = (float)this.GetRadius();
            var x = 0f;

            var rotationCos = (float)Math.Cos((arcAngle * Math.PI) / 180d);
            var rotationSin = (float)Math.Sin((arcAngle * Math.PI) / 180d);
            return new Offset2D(this.GetCenter().GetX() + (r * rotationCos) - (x * rotationSin), this.GetCenter().GetY() + (r * rotationSin) + (x * rotationCos));
        }

        /// <summary>
        /// The box starts from the two arc end points and is widened by points sampled at
        /// one-degree steps from the start, in the sweep's direction; the center itself is not
        /// included. Example: start 0, sweep 90, radius 10 and center (0, 0) sample 1 to 90
        /// degrees, giving min about (0, 0) and max (10, 10).
        /// </summary>
        private void CalculateBounds()
        {
            this.SetFirstPoint(this.ArcPoint(this.GetStartAngle()));
            this.SetSecondPoint(this.ArcPoint(this.GetStartAngle() + this.GetSweepAngle()));
            this.m_BottomRight = new Offset2D(
                System.Math.Max(this.GetFirstPoint().GetX(), this.GetSecondPoint().GetX()),
                System.Math.Max(this.GetFirstPoint().GetY(), this.GetSecondPoint().GetY()));
            this.m_TopLeft = new Offset2D(
                System.Math.Min(this.GetFirstPoint().GetX(), this.GetSecondPoint().GetX()),
                System.Math.Min(this.GetFirstPoint().GetY(), this.GetSecondPoint().GetY()));
            // direction is +1 or -1. For a zero sweep it is 0/0, which is NaN, so the loop test
            // fails and only the end points count. The loop runs floor(|sweep|) times, so a 2.5
            // sweep samples 1 and 2 degrees and the second end point covers the rest.
            var direction = this.GetSweepAngle() / System.Math.Abs(this.GetSweepAngle());
            for (var dAngle = direction; System.Math.Abs(dAngle) <= System.Math.Abs(this.GetSweepAngle()); dAngle += this.GetSweepAngle() / System.Math.Abs(this.GetSweepAngle()))
            {
                var point = this.ArcPoint(this.GetStartAngle() + dAngle);
                this.m_BottomRight = new Offset2D(System.Math.Max(this.m_BottomRight.GetX(), point.GetX()), System.Math.Max(this.m_BottomRight.GetY(), point.GetY()));
                this.m_TopLeft = new Offset2D(System.Math.Min(this.m_TopLeft.GetX(), point.GetX()), System.Math.Min(this.m_TopLeft.GetY(), point.GetY()));
            }
        }
    }
}
