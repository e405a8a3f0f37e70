/*
 * Checks that a path figure's segments chain together, using tests made by an owner object. Attach
 * creates the rule and hands it to the figure through copg. CanAccept resets state for each
 * figure, CanHandle and CanProcess pass each line run or curve through TrackSegment, and
 * CanDecline judges the closing link. Between calls the rule keeps the first point tracked and the
 * end of the latest segment.
 */
using ZenbeMex.Drawing;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
namespace ZenbeMex
{
    internal sealed class CollinearityFilter : IAcceptanceRule
    {
        private readonly HitTestShape owner;

        private PointF lastEndPoint = PointF.Empty;

        private PointF firstPoint = PointF.Empty;

        /// <summary>
        /// True until the figure's first point is captured.
        /// </summary>
        private bool isFirstPoint = true;

        /// <summary>
        /// True until any segment is tracked; while true, no link to a previous end is tested.
        /// </summary>
        private bool isStart = true;

        /// <summary>
        /// Private, so instances come only from Attach.
        /// </summary>
        private CollinearityFilter(HitTestShape owner)
        {
            this.owner = owner;
        }

        public static void Attach(PathFigure paths, HitTestShape owner)
        {
            CollinearityFilter filter = new CollinearityFilter(owner);
            paths.copg(filter);
        }

        bool IAcceptanceRule.CanAccept(PathFigure path)
        {
            // Resets all tracking so each figure starts fresh.
            firstPoint = PointF.Empty;
            lastEndPoint = PointF.Empty;
            isFirstPoint = true;
            isStart = true;
            return true;
        }

        bool IAcceptanceRule.CanDecline(PathFigure path)
        {
            // True if copl() is false, nothing was tracked, the figure already ends at its start,
            // or owner accepts the link from the last end back to the first point.
            return !path.copl() || isFirstPoint || isStart || firstPoint == lastEndPoint || owner.Contains(lastEndPoint, firstPoint);
        }

        bool IAcceptanceRule.CanHandle(PathShape3 path)
        {
            PointList2 points = path.dwdj();
            if (points.Count() < 1)
            {
                // An empty list is accepted and leaves state untouched.
                return true;
            }
            // Links the run to the previous segment through its first point and stores its last
            // point as the new end before testing the inner links.
            if (!this.TrackSegment(points[0], points[points.Count() - 1]))
            {
                return false;
            }
            if (points.Count() == 1)
            {
                return true;
            }
            for (int i = 1; i < points.Count(); i++)
            {
                // Every consecutive pair must pass owner.Contains; one failure rejects the run.
                if (!owner.Contains(points[i - 1], points[i]))
                {
                    return false;
                }
            }
            return true;
        }

        bool IAcceptanceRule.CanProcess(BezierSegment2 path)
        {
            if (!this.TrackSegment(path.eetv(), path.eeua()))
            {
                return false;
            }
            return owner.Contains(path.eetv(), path.eetx(), path.eetz(), path.eeua());
        }

        private bool TrackSegment(PointF point, PointF newEndPoint)
        {
            // The stored end moves only when the link test passes; a rejected segment leaves state
            // as it was.
            if (!isStart)
            {
                if (!owner.Contains(lastEndPoint, point))
                {
                    return false;
                }
            }
            else if (isFirstPoint)
            {
                firstPoint = point;
                isFirstPoint = false;
            }
            lastEndPoint = newEndPoint;
            isStart = false;
            return true;
        }
    }
}
