/*
 * Builds one transform per interior point of a polyline. ApplyPath creates child DrawingGroups and
 * adds their matrices to shared lists. DrawPath then fills those matrices so content lands at each
 * point, turned by a fixed rotation or by the local path direction, then scaled and offset.
 */
namespace Aspose.Cells.GridDesktop
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;

    internal sealed class MatrixPathBuilder : LabelRenderer
    {
        protected override void DrawPath(PointF[] points, float offsetX, float offsetY, List<Matrix> matrices, float width, float height, float rotation, bool alignToPath, float scale)
        {
            // Interior points run from 1 to Length − 2, so 5 points need at least 3 matrices;
            // fewer than 3 points, or too few matrices, throw before anything is changed.
            int num = points.Length - 2;
            int count = matrices.Count;
            if (points.Length < 3)
            {
                throw new ArgumentException(StringPool.Lookup(-188053525));
            }
            if (count < num)
            {
                throw new ArgumentException(string.Format(StringPool.Lookup(-188053592), num));
            }
            for (int i = 1; i <= num; i++)
            {
                Matrix matrix = matrices[i - 1];
                PointF previous = points[i - 1];
                PointF current = points[i];
                PointF next = points[i + 1];
                float angle = rotation;
                // When aligning, the angle is the mean of the outgoing and
                // incoming segment angles, in degrees. For example, incoming 0° and outgoing 90°
                // give 45°.
                if (alignToPath)
                {
                    float dx = next.X - current.X;
                    float nextAngle = (float) (Math.Atan2((double) (next.Y - current.Y), (double) dx) * 180.0 / 3.1415926535897931);
                    dx = current.X - previous.X;
                    angle = (float) (Math.Atan2((double) (current.Y - previous.Y), (double) dx) * 180.0 / 3.1415926535897931);
                    angle = 0.5f * (nextAngle + angle);
                }
                // Matrix calls prepend by default, so a point is first shifted by the offset, then
                // scaled, rotated, and finally moved to the current point.
                matrix.Translate(current.X, current.Y);
                matrix.Rotate(angle);
                matrix.Scale(scale, scale);
                matrix.Translate(offsetX, offsetY);
            }
        }

        protected override void ApplyPath(DrawingGroup group, PointF[] points, ref List<DrawingGroup> groups, ref List<Matrix> matrices)
        {
            // Adds one new group per point beyond three: 5 points add 2, and 3 or fewer add none.
            // Each group gets a new Matrix; item.put() is appended to matrices, and the group is
            // added both to groups and to the parent group.
            int num = points.Length - 3;
            if (num > 0)
            {
                for (int i = 0; i < num; i++)
                {
                    DrawingGroup item = new DrawingGroup();
                    item.put(new Matrix());
                    groups.Add(item);
                    matrices.Add(item.put());
                    group.aroh(item);
                }
            }
        }

        protected override string GetLookupKey()
        {
            return StringPool.Lookup(-188053941);
        }
    }
}
