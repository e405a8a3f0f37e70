/*
 * Groups cubic Bezier segments into one plot item that takes its styles from the first segment,
 * starts where the first segment starts and ends where the last one ends. Its box is the union of
 * all segment boxes and is recomputed on every AddCurve.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems
{
    public class PltPlotBezier : PltPlotObject
    {
        private Offset2D min;

        private Offset2D max;

        private List<PltPlotBezierCurve> curves;

        public PltPlotBezier(PltPlotBezierCurve curve)
            : base(curve.ggat())
        {
            curves = new List<PltPlotBezierCurve> { curve };
            UpdateBounds();
        }

        internal override Offset2D Start()
        {
            return curves[0].Start();
        }

        internal override Offset2D End()
        {
            return curves[CurveCount() - 1].End();
        }

        internal override Offset2D Min()
        {
            return min;
        }

        internal override Offset2D Max()
        {
            return max;
        }

        internal IEnumerable<PltPlotBezierCurve> GetCurves()
        {
            // Returns an array copy, so callers cannot change the internal list.
            return curves.ToArray();
        }

        internal int CurveCount()
        {
            return curves.Count;
        }

        internal void AddCurve(PltPlotBezierCurve curve)
        {
            curves.Add(curve);
            UpdateBounds();
        }

        private void UpdateBounds()
        {
            // curves[0] exists because the constructor seeds the list and nothing here removes
            // entries. The loop then visits it again, which leaves the seed unchanged.
            max = new Offset2D(curves[0].Max().GetX(), curves[0].Max().GetY());
            min = new Offset2D(curves[0].Min().GetX(), curves[0].Min().GetY());
            foreach (var plotBezierCurve in curves)
            {
                max = new Offset2D(System.Math.Max(max.GetX(), plotBezierCurve.Max().GetX()), System.Math.Max(max.GetY(), plotBezierCurve.Max().GetY()));
                min = new Offset2D(System.Math.Min(min.GetX(), plotBezierCurve.Min().GetX()), System.Math.Min(min.GetY(), plotBezierCurve.Min().GetY()));
            }
        }
    }
}
