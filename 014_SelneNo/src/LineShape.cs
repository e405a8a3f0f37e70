    using System;
    using SelneNo;
    using SelneNo.Extensions;
    using Aspose.Rendering;

    internal sealed class LineShape : PenRendererBase, IGraphicsRenderer
    {
        PointF end;

        PointF start;

        public LineShape()
        {
        }

        /// <summary>
        /// Gets the start point value.
        /// </summary>
        /// <returns>The start point.</returns>
        public PointF GetStartPoint()
        {
            return start;
        }

        /// <summary>
        /// Sets the start point value.
        /// </summary>
        /// <param name="value">The start point.</param>
        public void SetStartPoint(PointF value)
        {
            start = value;
        }

        /// <summary>
        /// Gets the end point value.
        /// </summary>
        /// <returns>The end point.</returns>
        public PointF GetEndPoint()
        {
            return end;
        }

        /// <summary>
        /// Sets the end point value.
        /// </summary>
        /// <param name="value">The end point.</param>
        public void SetEndPoint(PointF value)
        {
            end = value;
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        /// <param name="obj">The Object to compare with the current Object.</param>
        /// <returns><c>true</c> if the specified Object is equal to the current Object; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return IsEqualTo((LineShape) obj);
        }

        /// <summary>Returns the hash code for this instance.</summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // Combines the base hash with both points, matching the fields compared in Equals.
            return ((base.GetHashCode() * 397) ^ start.GetHashCode()) * 397 ^ end.GetHashCode();
        }

        public void Render(Graphics graphics)
        {
            // The start uses the getter while the end uses the field; both give the stored points.
            PathFigureRenderer.StrokeFigure(GarmenixPathFigure.CreateLine(GraphicsConversions.ToDrawing(GetStartPoint()), GraphicsConversions.ToDrawing(end)), GetPen(), graphics.dnzw());
        }

        /// <summary>
        /// Gets the bounds of the line on the given graphics.
        /// </summary>
        /// <param name="gr">The GDI+ graphics.</param>
        /// <returns>The bounds of the line.</returns>
        public override Rectangle GetClipBounds(System.Drawing.Graphics gr)
        {
            // Bounds cover both end points, inflated by the pen in the graphics unit.
            return RasterRenderer.GetPathBoundsInflated(gr, (System.Drawing.GraphicsUnit) GetUnit(), new PointF[] {start, end});
        }

        /// <summary>
        /// Draws the line to a GDI+ graphic.
        /// </summary>
        /// <param name="image">Input image.</param>
        /// <param name="bitmap">Input bitmap.</param>
        /// <param name="imgGraph">Input gdi+ graphic</param>
        /// <param name="pen">Rendering pen.</param>
        protected override void DrawWithPen(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics imgGraph, System.Drawing.Pen pen)
        {
            imgGraph.DrawLine(pen, start.ToGdiPoint(), end.ToGdiPoint());
        }

        protected bool IsEqualTo(LineShape other)
        {
            // Base state and both points must match; the direction of the line matters, so swapped
            // points are not equal.
            return base.Equals(other) && start.Equals(other.start) && end.Equals(other.end);
        }
    }
