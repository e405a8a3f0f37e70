using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

namespace ZenbeMex
{
    internal sealed class PathDataWriter : IAcceptanceRule
    {
        private readonly bool m_shortenDecimals;
        private StringBuilder m_builder;
        private bool passFirstFigure;

        internal PathDataWriter()
        {
            m_shortenDecimals = false;
        }

        internal PathDataWriter(bool shortenDecimals)
        {
            m_shortenDecimals = shortenDecimals;
        }

        internal string BuildPath(PathData path)
        {
            return BuildPathRounded(path, false);
        }

        /// <summary>
        /// Gets the given path's data.
        /// </summary>
        internal string BuildPathRounded(PathData path, bool emitWinding)
        {
            m_builder = new StringBuilder();

            // If the path's fill mode is Winding and we are allowed to emit FillMode switch then do it.
            if ((path.aehb() == FillMode.Winding) && (emitWinding))
                m_builder.Append(StringTable2.Lookup(-2076888257));

            // The path calls back into the acceptance rules below in order, which append segments
            // to the builder.
            path.aegy(this);

            return m_builder.ToString();
        }

        bool IAcceptanceRule.CanAccept(PathFigure point)
        {
            // Marks that the next emitted point must open the figure with a move instead of a
            // line.
            passFirstFigure = true;
            return true;
        }

        bool IAcceptanceRule.CanDecline(PathFigure point)
        {
            // A closed figure ends with 'Z'; open figures get no terminator.
            if (point.copl())
                m_builder.Append('Z');

            return true;
        }

        bool IAcceptanceRule.CanHandle(PathShape3 point)
        {
            // Shapes with no points emit nothing and leave the pending move flag set for the next
            // segment.
            if (point.dwdj().dmcv() <= 0)
                return true;

            for (int i = 0; i < point.dwdj().dmcv(); i++)
            {
                if (passFirstFigure)
                {
                    // if need to add TextPoint then add and don't use 'lineto' for it.
                    MoveTo(point.dwdj()[0]);
                    passFirstFigure = false;
                }
                else
                    LineTo(point.dwdj()[i]);
            }
            return true;
        }

        bool IAcceptanceRule.CanProcess(BezierSegment2 point)
        {
            // A Bezier that opens a figure starts with a move to its start point; otherwise a line
            // joins it to the previous end.
            if (passFirstFigure)
            {
                MoveTo(point.eetv());
                passFirstFigure = false;
            }
            else
                LineTo(point.eetv());

            // The curve takes exactly three points: two controls then the end point.
            PointF[] bezierPoints = new PointF[3];
            bezierPoints[0] = point.eetx();
            bezierPoints[1] = point.eetz();
            bezierPoints[2] = point.eeua();
            CurveTo(bezierPoints);

            return true;
        }

        /// <summary>
        /// Creates MoveTo segment.
        /// </summary>
        private void MoveTo(PointF point)
        {
            m_builder.Append('M');
            AppendPoint(point);
        }

        /// <summary>
        /// Creates LineTo segment.
        /// </summary>
        private void LineTo(PointF point)
        {
            m_builder.Append('L');
            AppendPoint(point);
        }

        /// <summary>
        /// Creates CurveTo segment.
        /// </summary>
        private void CurveTo(PointF[] bezierPoints)
        {
            m_builder.Append('C');

            for (int i = 0; i < bezierPoints.Length; i++)
                AppendPoint(bezierPoints[i]);
        }

        /// <summary>
        /// Rounds the value when decimals should be shortened.
        /// </summary>
        private float RoundValue(float value)
        {
            // Rounding is applied only when shortening was requested at construction; the default
            // constructor keeps full precision.
            return (m_shortenDecimals ? (float)UnitConverter.dpqs(value) : value);
        }

        /// <summary>
        /// Converts specified point into its textual representation 
        /// and appends it to the current data.
        /// </summary>
        private void AppendPoint(PointF point)
        {
            // Each point is written as "x,y " with a trailing space, so segments need no other
            // separator.
            m_builder.Append(NumberFormatter3.dxgp(RoundValue(point.X)));
            m_builder.Append(',');
            m_builder.Append(NumberFormatter3.dxgp(RoundValue(point.Y)));
            m_builder.Append(' ');
        }
    }
}
