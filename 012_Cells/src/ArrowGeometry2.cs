/*
 * Builds a closed 11-point polygon for an arrow shape: a full-height block at one end, then a
 * narrower shaft, then a pointed head at the other end. It reads up to four adjustment values on a
 * 0–21600 scale and uses fixed defaults for any that are absent. These become four offsets
 * (adjustX, adjustY, adjustX2, adjustY2) scaled to the shape's bounds. The points are then laid
 * out by Shape.Kind: the head is on the left for kinds 1 and 2 and on the right for kinds 3 and 4.
 * Any other kind returns an empty path.
 */
using System;

internal sealed class ArrowGeometry2 : ShapeBase2
{
    internal override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.RectangleF rect)
    {
        float w;
        float h;
        System.Drawing.PointF[] op;
        // This is the origin of the polygon. Every point is offset from StartX and StartY, while
        // width and height come from the shape's bounds on the next lines.
        float num9 = this.StartX;
        float num10 = this.StartY;
        w = this.Shape.GetBounds().Width;
        h = this.Shape.GetBounds().Height;

        // These are scratch offsets derived from the four adjustments after the switch, so their
        // initial zeros are always overwritten.
        float num11 = 0f;
        float num12 = 0f;
        float num13 = 0f;
        float num14 = 0f;
        float num15 = 0f;
        float num16 = 0f;
        float num17 = 0f;
        // The offsets in shape units are as follows. adjustX is the block width. adjustY is the
        // barb inset from top and bottom. adjustX2 is the distance from the block's outer edge to
        // the head base. adjustY2 is the shaft inset from top and bottom.
        float adjustX = 0f;
        float adjustY = 0f;
        float adjustX2 = 0f;
        float adjustY2 = 0f;
        // The count of stored adjustments picks the branch. With one to three adjustments, each
        // one's id says which offset it sets: 327 sets adjustX, 328 adjustY, 329 adjustX2 and 330
        // adjustY2.
        int num18 = this.Shape.Geometry.Adjustments.Count;
        switch (num18)
        {
            // With zero or more than four adjustments, every offset takes its default from the
            // 21600 grid. With w = h = 21600 this gives adjustX 14294, adjustY 5233, adjustX2
            // 18106 and adjustY2 7905.
            default:
                {
                    adjustX = w * 14294f / 21600f;
                    adjustY = h * 5233f / 21600f;
                    adjustX2 = w * 18106f / 21600f;
                    adjustY2 = h * 7905f / 21600f;
                    break;
                }
            // Exactly four adjustments are read by position, without checking ids. X values are
            // flipped as w minus the scaled value: with w = 100 and a value of 5400, adjustX = 100
            // - 25 = 75. Y values are scaled directly.
            case 4:
                {
                    adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                    adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                    adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
                    adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[3]).GetValue()) / 21600f;
                    break;
                }
            // Three adjustments must carry one of the four listed id combinations, in ascending
            // order, and the one missing offset takes its default. If no combination matches, all
            // four offsets stay 0.
            case 3:
                {
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 329)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetId() == 330)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[2]).GetValue()) / 21600f;
                        break;
                    }
                    break;
                }
            // Two adjustments follow the same scheme. Six ascending id pairs are recognised, and
            // the two unmentioned offsets take their defaults. An unmatched pair leaves every
            // offset at 0.
            case 2:
                {
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 328)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 329)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 329 && ((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetId() == 330)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[1]).GetValue()) / 21600f;
                        break;
                    }
                    break;
                }
            // A single adjustment sets only the offset its id names, and the other three keep
            // their defaults. An unrecognised id leaves all four at 0.
            case 1:
                {
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 327)
                    {
                        adjustX = w - w * (Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f);
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 328)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 329)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w - w * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        adjustY2 = h * 7905f / 21600f;
                        break;
                    }
                    if (((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetId() == 330)
                    {
                        adjustX = w * 14294f / 21600f;
                        adjustY = h * 5233f / 21600f;
                        adjustX2 = w * 18106f / 21600f;
                        adjustY2 = h * Convert.ToSingle(((ShapeAdjustment)this.Shape.Geometry.Adjustments[0]).GetValue()) / 21600f;
                        break;
                    }
                    break;
                }
        }
        // These values reduce to the adjustments. num11 = h/2 - (h - 2·adjustY2)/2 = adjustY2,
        // num12 = adjustY, num13 = adjustX2, num17 = adjustX, and num14 = w - adjustX2 is the head
        // base measured from the tip side. The outline stays simple only while adjustY ≤ adjustY2
        // ≤ h/2 and adjustX ≤ adjustX2.
        num16 = h - 2f * adjustY2;
        num15 = h / 2f - adjustY;
        num14 = w - adjustX2;
        num17 = adjustX;
        num13 = w - num14;
        num12 = h / 2f - num15;
        num11 = h / 2f - num16 / 2f;

        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        // The eleven points are four block corners, two where block meets shaft, two where shaft
        // meets head, two barbs and the tip.
        op = new System.Drawing.PointF[11];

        // A kind outside 1 to 4 adds no figure, so the returned path is empty.
        switch (this.Shape.Kind)
        {
            case 1:
            case 2:
                {
                    // With the head on the left, the trace starts at the block's top-left corner
                    // at x + w - adjustX and runs around the block. It then goes leftward along
                    // the shaft bottom to the lower barb, on to the tip at mid-height on the left
                    // edge, and back via the upper barb and shaft top.
                    op[0] = new System.Drawing.PointF(num9 + w - num17, num10);
                    op[1] = new System.Drawing.PointF(num9 + w, num10);
                    op[2] = new System.Drawing.PointF(num9 + w, num10 + h);
                    op[3] = new System.Drawing.PointF(num9 + w - num17, num10 + h);
                    op[4] = new System.Drawing.PointF(num9 + w - num17, num10 + h - num11);
                    op[5] = new System.Drawing.PointF(num9 + num14, num10 + h - num11);
                    op[6] = new System.Drawing.PointF(num9 + num14, num10 + h - num12);
                    op[7] = new System.Drawing.PointF(num9, num10 + h / 2f);
                    op[8] = new System.Drawing.PointF(num9 + num14, num10 + num12);
                    op[9] = new System.Drawing.PointF(num9 + num14, num10 + num11);
                    op[10] = new System.Drawing.PointF(num9 + w - num17, num10 + num11);

                    // AddPolygon closes the figure, so op[10] joins back to op[0] without a
                    // repeated point.
                    graphicsPath.AddPolygon(op);
                    break;
                }
            case 3:
            case 4:
                {
                    // With the head on the right, the layout is mirrored: the block spans x to x +
                    // adjustX, the shaft runs to the head base at x + adjustX2, and the tip sits
                    // on the right edge at mid-height. With w = h = 21600 and defaults, the block
                    // ends at 14294, the shaft lies between y 7905 and 13695 up to 18106, and the
                    // barbs sit at 5233 and 16367.
                    op[0] = new System.Drawing.PointF(num9, num10);
                    op[1] = new System.Drawing.PointF(num9 + num17, num10);
                    op[2] = new System.Drawing.PointF(num9 + num17, num10 + num11);
                    op[3] = new System.Drawing.PointF(num9 + num13, num10 + num11);
                    op[4] = new System.Drawing.PointF(num9 + num13, num10 + num12);
                    op[5] = new System.Drawing.PointF(num9 + w, num10 + h / 2f);
                    op[6] = new System.Drawing.PointF(num9 + num13, num10 + h - num12);
                    op[7] = new System.Drawing.PointF(num9 + num13, num10 + h - num11);
                    op[8] = new System.Drawing.PointF(num9 + num17, num10 + h - num11);
                    op[9] = new System.Drawing.PointF(num9 + num17, num10 + h);
                    op[10] = new System.Drawing.PointF(num9, num10 + h);

                    graphicsPath.AddPolygon(op);
                    break;
                }
        }
        // The caller owns the returned GraphicsPath and must dispose it.
        return graphicsPath;
    }
}
