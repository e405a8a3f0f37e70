/*
 * Models a circular arc plot item with a center, a start angle and a sweep angle. Its start point
 * comes from the line properties, and it caches an axis-aligned bounding box. One constructor
 * takes the center directly and derives the end by turning the start point about it. The other
 * takes three points, solves for the circle through them and measures the start angle to the end.
 * Both constructors pass points through RotatePoint, clamp the sweep into 0.5..180, and call
 * UpdateBounds last because the box reads Start, End and StartAngle.
 */
namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotArc : PltPlotObject
    {
        //弧终点
        private readonly Offset2D end;

        //包围盒左下角
        private Offset2D min;

        //包围盒右上角
        private Offset2D max;

        //圆心
        private Offset2D center;

        //起始角度
        private double startAngle;

        //弧面夹角
        private double sweepAngle;

        /// <param name="startDegree">起始角度(-360~360)</param>
        /// <param name="camber">弧面夹角(0~360)</param>
        internal PltPlotArc(PltPlotProperties styles, Offset2D pos, double startDegree, double camber)
            : base(styles)
        {
            SetCenter(RotatePoint(pos));
            // The value from auas is rotated and handed to auat before anything reads Start(),
            // because Start() returns that same value.
            ggat().GetLineProperties().auat(RotatePoint(ggat().GetLineProperties().auas()));

            SetStartAngle(startDegree);
            // Folds the start angle into -360..360, e.g. -400 becomes -40 and 725 becomes 365 and
            // then 5.
            while (StartAngle() < -360)
            {
                SetStartAngle(StartAngle() + 360);
            }

            while (StartAngle() > 360)
            {
                SetStartAngle(StartAngle() - 360);
            }

            SetSweepAngle(camber);
            // Sweeps below half a degree, including zero and negatives, are raised to 0.5.
            if (SweepAngle() < 0.5)
            {
                SetSweepAngle(0.5);
            }

            while (SweepAngle() > 360)
            {
                SetSweepAngle(SweepAngle() - 360);
            }

            // Can only be between 0-180 
            while (SweepAngle() > 180)
            {
                // A sweep over 180 is replaced by its complement, e.g. 270 becomes 90 and 200
                // becomes 160, while 540 first drops to 180 above and is kept.
                SetSweepAngle((360 - SweepAngle()));
            }

            // end point
            end = RotateStart(StartAngle());
            // The end point set just above is the start point turned about the center by the
            // normalized start angle, and the box needs it, so this call must stay last.
            UpdateBounds();
        }

        internal PltPlotArc(PltPlotProperties styles, Offset2D pos, Offset2D pos2, double camber)
            : base(styles)
        {
            // Start must be rotated, and end assigned on the next line, before GetCircleCenter
            // runs, because that method reads both Start() and End().
            ggat().GetLineProperties().auat(RotatePoint(ggat().GetLineProperties().auas()));
            end = RotatePoint(pos2);
            // The center is that of the circle through Start, the rotated pos and end.
            SetCenter(GetCircleCenter(RotatePoint(pos)));
            // The start angle here comes from an arctangent, so it lies in -180..180.
            SetStartAngle(GetAngleTo(end));

            SetSweepAngle(camber);
            if (SweepAngle() < 0.5)
            {
                SetSweepAngle(0.5);
            }

            while (SweepAngle() > 360)
            {
                SetSweepAngle((SweepAngle() - 360));
            }

            // Can only be between 0-180 
            while (SweepAngle() > 180)
            {
                SetSweepAngle((360 - SweepAngle()));
            }

            UpdateBounds();
        }

        internal override Offset2D Min()
        {
            return min;
        }

        internal override Offset2D Max()
        {
            return max;
        }

        internal Offset2D Center()
        {
            return center;
        }

        private void SetCenter(Offset2D value)
        {
            center = value;
        }

        internal override Offset2D Start()
        {
            return ggat().GetLineProperties().auas();
        }

        internal override Offset2D End()
        {
            return end;
        }

        internal double StartAngle()
        {
            return startAngle;
        }

        private void SetStartAngle(double value)
        {
            startAngle = value;
        }

        internal double SweepAngle()
        {
            return sweepAngle;
        }

        private void SetSweepAngle(double value)
        {
            sweepAngle = value;
        }

        /// <summary>
        /// Builds the square around the full circle, with its corner at the center minus the radius
        /// on each axis and its side twice the radius. For center (10,5) and radius 2, the corner
        /// is (8,3) and the side is 4 before conversion. Corner and radius each pass through
        /// UnitConverter.ConvertToUnits and then UnitConverter3.MillimetersToPixels.
        /// </summary>
        internal FloatRect GetBounds()
        {
            var value = Radius();
            var g = Center().GetX() - value;
            var f = Center().GetY() - value;
            value = UnitConverter.ConvertToUnits(value);
            g = UnitConverter.ConvertToUnits(g);
            f = UnitConverter.ConvertToUnits(f);
            var rectangleF = new FloatRect((float)UnitConverter3.MillimetersToPixels(g), (float)UnitConverter3.MillimetersToPixels(f), (float)UnitConverter3.MillimetersToPixels(value * 2), (float)UnitConverter3.MillimetersToPixels(value * 2));
            return rectangleF;
        }

        /// <summary>
        /// Applies the standard 2D rotation matrix about the center, turning counterclockwise when
        /// y points up. With center (0,0) and start (1,0), 90 gives about (0,1). Cosine and sine
        /// are cast to float.
        /// </summary>
        private Offset2D RotateStart(double rotation)
        {
            var num = Start().GetX() - Center().GetX();
            var num2 = Start().GetY() - Center().GetY();
            var num3 = (float)System.Math.Cos(rotation * 3.1415926535897931 / 180.0);
            var num4 = (float)System.Math.Sin(rotation * 3.1415926535897931 / 180.0);
            return new Offset2D(Center().GetX() + (num * num3) - (num2 * num4), Center().GetY() + (num * num4) + (num2 * num3));
        }

        /// <summary>
        /// Distance from the center to the start point, returned as a float.
        /// </summary>
        internal float Radius()
        {
            var num = Start().GetX() - Center().GetX();
            var num2 = Start().GetY() - Center().GetY();
            return (float)System.Math.Sqrt(System.Math.Pow(num, 2.0) + System.Math.Pow(num2, 2.0));
        }

        private double GetAngleTo(Offset2D pos3)
        {
            var num = Start().GetX() - Center().GetX();
            var num2 = Start().GetY() - Center().GetY();
            // The cross and dot products of the two radii give the sine and cosine sides of the
            // signed angle from Start to pos3.
            var num3 = (num * (pos3.GetY() - Center().GetY())) - (num2 * (pos3.GetX() - Center().GetX()));
            var num4 = (num * (pos3.GetX() - Center().GetX())) + (num2 * (pos3.GetY() - Center().GetY()));
            // Example: center (0,0), start (1,0) and pos3 (0,1) give cross 1 and dot 0, so the
            // angle is 90 degrees, while pos3 (0,-1) gives -90.
            return System.Math.Atan2(num3, num4) * 180 / 3.1415926535897931;
        }

        /// <summary>
        /// Solves two perpendicular-bisector equations of the form a*x + b*y = c with Cramer's
        /// rule. Example: Start (0,0), pos2 (1,1) and End (2,0) give rows (-2,-2,-2) and (-2,2,-2),
        /// determinant -8, and center (1,0).
        /// </summary>
        private Offset2D GetCircleCenter(Offset2D pos2)
        {
            var array = new float[2, 3];
            var array2 = array;
            array2[0, 0] = 2f * (Start().GetX() - pos2.GetX());
            array2[0, 1] = 2f * (Start().GetY() - pos2.GetY());
            array2[0, 2] = (float)((System.Math.Pow(Start().GetX(), 2.0) + System.Math.Pow(Start().GetY(), 2.0)) - (System.Math.Pow(pos2.GetX(), 2.0) + System.Math.Pow(pos2.GetY(), 2.0)));
            array2[1, 0] = 2f * (pos2.GetX() - End().GetX());
            array2[1, 1] = 2f * (pos2.GetY() - End().GetY());
            array2[1, 2] = (float)((System.Math.Pow(pos2.GetX(), 2.0) + System.Math.Pow(pos2.GetY(), 2.0)) - (System.Math.Pow(End().GetX(), 2.0) + System.Math.Pow(End().GetY(), 2.0)));
            var num = (array2[0, 0] * array2[1, 1]) - (array2[1, 0] * array2[0, 1]);
            var num2 = (array2[0, 2] * array2[1, 1]) - (array2[1, 2] * array2[0, 1]);
            var num3 = (array2[0, 0] * array2[1, 2]) - (array2[1, 0] * array2[0, 2]);
            // A zero determinant means the three points are collinear or repeated, so there is no
            // circle and an ArgumentException is thrown.
            if (num.Equals(0f))
            {
                throw new System.ArgumentException(ResourceStrings2.GetString(-923451789));
            }

            return new Offset2D(num2 / num, num3 / num);
        }

        /// <summary>
        /// Seeds the box with Start and End, then turns the start point in one-degree steps toward
        /// StartAngle and widens the box at each sample. An angle of -3 samples -1, -2 and -3,
        /// while 2.5 samples only 1 and 2.
        /// </summary>
        private void UpdateBounds()
        {
            var value = Start().GetX();
            var value2 = End().GetX();
            max = new Offset2D(System.Math.Max(value, value2), System.Math.Max(Start().GetY(), End().GetY()));
            min = new Offset2D(System.Math.Min(Start().GetX(), End().GetX()), System.Math.Min(Start().GetY(), End().GetY()));
            // The step is the sign of StartAngle. For a start angle of 0 this is 0/0, which is
            // NaN, so the loop test is false and the box keeps only the two endpoints.
            var num = StartAngle() / System.Math.Abs(StartAngle());
            while (System.Math.Abs(num) <= System.Math.Abs(StartAngle()))
            {
                var value3 = RotateStart(num);
                max = new Offset2D(System.Math.Max(max.GetX(), value3.GetX()), System.Math.Max(max.GetY(), value3.GetY()));
                min = new Offset2D(System.Math.Min(min.GetX(), value3.GetX()), System.Math.Min(min.GetY(), value3.GetY()));
                num += StartAngle() / System.Math.Abs(StartAngle());
            }
        }
    }
}
