/*
 * Builds the outline of a three-pointed arrow. CreatePath turns the shape's adjustment values into
 * one 17-vertex polygon: the main head points up for kinds 1 and 4 and down for kinds 2 and 3, and
 * two side heads sit at the opposite end. stnCalcCoord separately computes four anchor points from
 * a rectangle and an item's fractional adjustments, using the same Y formulas as the upward
 * layout. Both methods scale every size from the shorter side of the rectangle and fall back to a
 * quarter of it when too few adjustments are present.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal sealed class ArrowShapeGeometry3 : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF rectangleF)
    {
        var x = rectangleF.X;
        var y = rectangleF.Y;
        float adjvalue;
        var width = rectangleF.Width;
        var height = rectangleF.Height;
        float radius,arrowsize, hei;
        float halfTextWidth=0f;
        radius = 0f;
        hei = 0;
        float arrowsityHead;
        float arrowsityBottom = 0f;
        // All sizes scale from the shorter side; for a 100x200 box with no adjustments, arrowsize
        // is 100 and radius, hei and arrowsityBottom each become 25.
        arrowsize = Math.Min(width, height);
        if (ShapeSettings.bfno() != null)
        {
            if (ShapeSettings.bfno().avsr.Count > 2)
            {
                // Adjustments are in 1/100000 of arrowsize, so 25000 gives a quarter; fewer than
                // three values means the defaults apply instead.
                radius = arrowsize * (Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000);
                hei = arrowsize * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000;
                arrowsityBottom = arrowsize * Convert.ToSingle(ShapeSettings.bfno().avsr[2]) / 100000;
                // A second adjustment of exactly 50000 zeroes the third size, and one of exactly 0
                // zeroes radius.
                if (Convert.ToSingle(ShapeSettings.bfno().avsr[1]) == 50000)
                    arrowsityBottom = 0;
                if (Convert.ToSingle(ShapeSettings.bfno().avsr[1]) == 0)
                    radius = 0;
            }
            else
            {
                radius = arrowsize * 0.25f;
                hei = arrowsize * 0.25f;
                arrowsityBottom = arrowsize * 0.25f;
            }
        }
        else
        {
            radius = arrowsize * 0.25f;
            hei = arrowsize * 0.25f;
            arrowsityBottom = arrowsize * 0.25f;
        }

        // The variables are reassigned in place, so halfTextWidth must read the second size before
        // hei is overwritten with the third. arrowsityBottom becomes half the shaft width. With
        // the 25/25/25 defaults on a 100-wide box this gives halfTextWidth 25, headLength 25, hei
        // 25, arrowsityBottom 12.5, adjvalue 12.5 and arrowsityHead 37.5.
        halfTextWidth = width / 2 - hei;
        var headLength = hei;
        hei = arrowsityBottom;
        arrowsityBottom = radius / 2;
        adjvalue = headLength - radius / 2;
        arrowsityHead = width / 2 - arrowsityBottom;
        // Each case fills all 17 slots in order around the outline.
        PointF[] myPoints = new PointF[17];
        switch (ShapeSettings.ShapeKind)
        {
            case 1:                 //向上
            case 4:
                {
                    // Points 0 to 2 form the main head, which with the defaults is (x+25, y+25),
                    // (x+50, y), (x+75, y+25). Points 3 and 16 narrow it to a 25-wide shaft from
                    // x+37.5 to x+62.5.
                    myPoints[0] = new PointF(x + halfTextWidth, y + hei);
                    myPoints[1] = new PointF(x + width / 2, y);
                    myPoints[2] = new PointF(x + width - halfTextWidth, y + hei);
                    myPoints[3] = new PointF(x + width - arrowsityHead, y + hei);
                    myPoints[4] = new PointF(x + width - arrowsityHead, y + height - adjvalue - 2 * arrowsityBottom);
                    myPoints[5] = new PointF(x + width - hei, y + height - adjvalue - 2 * arrowsityBottom);
                    myPoints[6] = new PointF(x + width - hei, y + height - 2 * adjvalue - 2 * arrowsityBottom);
                    // Points 7 and 12 are the right and left tips at height minus adjvalue minus
                    // arrowsityBottom, which is y+175 with the defaults.
                    myPoints[7] = new PointF(x + width, y + height - adjvalue - arrowsityBottom);
                    myPoints[8] = new PointF(x + width - hei, y + height);
                    myPoints[9] = new PointF(x + width - hei, y + height - adjvalue);
                    myPoints[10] = new PointF(x + hei, y + height - adjvalue);
                    myPoints[11] = new PointF(x + hei, y + height);
                    myPoints[12] = new PointF(x, y + height - adjvalue - arrowsityBottom);
                    myPoints[13] = new PointF(x + hei, y + height - 2 * adjvalue - 2 * arrowsityBottom);
                    myPoints[14] = new PointF(x + hei, y + height - adjvalue - 2 * arrowsityBottom);
                    myPoints[15] = new PointF(x + arrowsityHead, y + height - adjvalue - 2 * arrowsityBottom);
                    myPoints[16] = new PointF(x + arrowsityHead, y + hei);
                }
                break;
            case 2:                 //向下
            case 3:
                {
                    // Mirror of the upward case: the main tip is on the bottom edge and the side
                    // tips are at y + headLength near the top.
                    myPoints[0] = new PointF(x + halfTextWidth, y + height - hei);
                    myPoints[1] = new PointF(x + width / 2, y + height);
                    myPoints[2] = new PointF(x + width - halfTextWidth, y + height - hei);
                    myPoints[3] = new PointF(x + width - arrowsityHead, y + height - hei);
                    myPoints[4] = new PointF(x + width - arrowsityHead, y + adjvalue + radius);
                    myPoints[5] = new PointF(x + width - hei, y + adjvalue + radius);
                    myPoints[6] = new PointF(x + width - hei, y + 2 * headLength);
                    myPoints[7] = new PointF(x + width, y + headLength);
                    myPoints[8] = new PointF(x + width - hei, y);
                    myPoints[9] = new PointF(x + width - hei, y + adjvalue);
                    myPoints[10] = new PointF(x + hei, y + adjvalue);
                    myPoints[11] = new PointF(x + hei, y);
                    myPoints[12] = new PointF(x, y + headLength);
                    myPoints[13] = new PointF(x + hei, y + 2 * headLength);
                    myPoints[14] = new PointF(x + hei, y + 2 * headLength - adjvalue);
                    myPoints[15] = new PointF(x + arrowsityHead, y + 2 * headLength - adjvalue);
                    myPoints[16] = new PointF(x + arrowsityHead, y + height - hei);
                    break;
                }
        }
        GraphicsPath path = new GraphicsPath();
        path.AddPolygon(myPoints);
        return path;
    }
    /// <summary>
    /// Returns top centre, left edge, a centre point below the side shaft, and the right edge level
    /// with the left point. For 100x200 at the origin with no items, rad and hei are 25 and radius2
    /// and adjvalue are 12.5, giving (50,0), (0,175), (50,187.5) and (100,175).
    /// </summary>
    internal static PointF[] stnCalcCoord(RectangleF rect, CopyableItem shp)
    {
        var x = rect.X;
        var y = rect.Y;
        var tempX = rect.X + rect.Width;
        var tempY = rect.Y + rect.Height;

        var centerX = rect.X + rect.Width / 2;
        var tempWidth = rect.Width;
        var tempHeight = rect.Height;

        float myMin;
        float rad;
        float hei;

        myMin = Math.Min(tempWidth, tempHeight);
        rad = myMin * 0.25f;
        hei = myMin * 0.25f;
        if (shp != null)
        {
            if (shp.GetOrCreateItems().Count > 1)
            {
                // These adjustments are used as fractions of the shorter side, not in 1/100000
                // units; both are read only when the list holds two items.
                rad = myMin * (float)shp.GetOrCreateItems()[0].argg();
                hei = myMin * (float)shp.GetOrCreateItems()[1].argg();
                // A zero second fraction forces rad to zero, as a zero second adjustment does in
                // CreatePath.
                if (hei == 0) rad = 0;
            }
        }
        var radius2 = rad / 2;
        var adjvalue = hei - rad / 2;

        PointF[] myPoints = new PointF[4];
        myPoints[0] = new PointF(centerX, y);
        myPoints[1] = new PointF(x, tempY - adjvalue - radius2);
        myPoints[2] = new PointF(centerX, tempY - adjvalue);
        myPoints[3] = new PointF(tempX, myPoints[1].Y);
        return myPoints;
    }
}
