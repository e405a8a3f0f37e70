/*
 * Represents one cubic Bezier segment whose start comes from the line properties and whose two
 * control points and end are given to the constructor. Each of these points passes through
 * RotatePoint before it is stored, and then UpdateBounds samples the curve to cache an
 * axis-aligned box. The control points can also be handed out as Cad3DPoint values after unit
 * conversion.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

using System;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotBezierCurve : PltPlotObject
    {
        private readonly Offset2D end;

        private Offset2D min;

        private Offset2D max;

        private Offset2D control1;

        private Offset2D control2;

        internal PltPlotBezierCurve(PltPlotProperties styles, Offset2D pos1, Offset2D pos2, Offset2D pos3)
            : base(styles)
        {
            // The start is rotated and stored back first, so Start() already returns the rotated
            // point when UpdateBounds reads it.
            ggat().GetLineProperties().auat(RotatePoint(ggat().GetLineProperties().auas()));
            SetControl1(RotatePoint(pos1));
            SetControl2(RotatePoint(pos2));
            end = RotatePoint(pos3);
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

        internal override Offset2D Start()
        {
            return ggat().GetLineProperties().auas();
        }

        internal override Offset2D End()
        {
            return end;
        }

        internal Offset2D Control1()
        {
            return control1;
        }

        private void SetControl1(Offset2D value)
        {
            control1 = value;
        }

        /// <summary>
        /// Converts each coordinate with UnitConverter.ConvertToUnits and then
        /// UnitConverter3.MillimetersToPixels, and builds a two-argument Cad3DPoint from the
        /// results.
        /// </summary>
        internal Cad3DPoint Control1AsCadPoint()
        {
            var value = Control1().GetX();
            var num = Control1().GetY();
            value = UnitConverter.ConvertToUnits(value);
            num = UnitConverter.ConvertToUnits(num);
            var p = new Cad3DPoint(UnitConverter3.MillimetersToPixels(value), UnitConverter3.MillimetersToPixels(num));
            return p;
        }

        internal Offset2D Control2()
        {
            return control2;
        }

        private void SetControl2(Offset2D value)
        {
            control2 = value;
        }

        internal Cad3DPoint Control2AsCadPoint()
        {
            var value = Control2().GetX();
            var num = Control2().GetY();
            value = UnitConverter.ConvertToUnits(value);
            num = UnitConverter.ConvertToUnits(num);
            var p = new Cad3DPoint(UnitConverter3.MillimetersToPixels(value), UnitConverter3.MillimetersToPixels(num));
            return p;
        }

        /// <summary>
        /// Evaluates the cubic in Bernstein form with weights (1-t)^3, 3t(1-t)^2, 3t^2(1-t) and
        /// t^3. At t = 0.5 these weights are 1/8, 3/8, 3/8 and 1/8, and t = 0 and t = 1 give Start
        /// and End.
        /// </summary>
        private Offset2D PointAt(double t)
        {
            return new Offset2D((float)((System.Math.Pow(1.0 - t, 3.0) * Start().GetX()) + (System.Math.Pow(1.0 - t, 2.0) * 3.0 * t * Control1().GetX()) + (System.Math.Pow(t, 2.0) * 3.0 * (1.0 - t) * Control2().GetX()) + (System.Math.Pow(t, 3.0) * End().GetX())), (float)((System.Math.Pow(1.0 - t, 3.0) * Start().GetY()) + (System.Math.Pow(1.0 - t, 2.0) * 3.0 * t * Control1().GetY()) + (System.Math.Pow(t, 2.0) * 3.0 * (1.0 - t) * Control2().GetY()) + (System.Math.Pow(t, 3.0) * End().GetY())));
        }

        private void UpdateBounds()
        {
            // Seeding the box with Start and End keeps both endpoints in it even if the 0.05
            // steps, added in floating point, stop just short of t = 1.
            max = new Offset2D(System.Math.Max(Start().GetX(), End().GetX()), System.Math.Max(Start().GetY(), End().GetY()));
            min = new Offset2D(System.Math.Min(Start().GetX(), End().GetX()), System.Math.Min(Start().GetY(), End().GetY()));
            var num = 0.0;
            while (num <= 1.0)
            {
                var value = PointAt(num);
                max = new Offset2D(System.Math.Max(max.GetX(), value.GetX()), System.Math.Max(max.GetY(), value.GetY()));
                min = new Offset2D(System.Math.Min(min.GetX(), value.GetX()), System.Math.Min(min.GetY(), value.GetY()));
                num += 0.05;
            }
        }
    }
}
