/*
 * Builds the outline of a four-way arrow as one closed 32-point polygon: a centred box with an
 * arrow running from each side of it to the middle of the matching edge of rec. value1 is the
 * shaft width, value2 the half-width of each arrowhead, value3 the head length, and value4 and
 * value5 the box height and width.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class StarShape3 : ShapeBase3
{
    internal override GraphicsPath CreatePath(RectangleF rec)
    {
        float value1 = 0;
        float value2 = 0;
        float value3 = 0;
        float value4 = 0;
        float value5 = 0;
        GraphicsPath shpPath = new GraphicsPath();
        PointF[] tempPointsTriangle = new PointF[32];
        // Shaft and head sizes scale with the shorter side so the four arrows stay alike on a wide
        // or tall rec, while the box follows height and width separately.
        float Min = (float)Math.Min(rec.Width, rec.Height);//Get the min value
        // The adjustment list is read only when it holds all four entries, indexes 0 to 3.
        if (ShapeSettings.bfno() != null && ShapeSettings.bfno().avsr.Count > 3)
        {
            // Adjustments are in units of 1/100000, so an entry of 25000 makes value1 a quarter of
            // Min.
            value1 = Min * (Convert.ToSingle(ShapeSettings.bfno().avsr[0]) / 100000);
            value2 = Min * Convert.ToSingle(ShapeSettings.bfno().avsr[1]) / 100000;
            value3 = Min * Convert.ToSingle(ShapeSettings.bfno().avsr[2]) / 100000;
            // Box height uses rec.Height and box width uses rec.Width with the same fourth
            // adjustment, so the box keeps rec's aspect ratio.
            value4 = rec.Height * Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000;
            value5 = rec.Width * Convert.ToSingle(ShapeSettings.bfno().avsr[3]) / 100000;
        }
        else
        {
            // Without adjustments fixed defaults apply; for a 200 by 100 rec, Min is 100, value1,
            // value2 and value3 are 18.515, value4 is 48.123 and value5 is 96.246.
            value1 = Min * (18515 / (float)100000);
            value2 = Min * 18515 / (float)100000;
            value3 = Min * 18515 / (float)100000;
            value4 = rec.Height * 48123 / (float)100000;
            value5 = rec.Width * 48123 / (float)100000;
        }
        // Points start at the left tip and run past the top, right and bottom tips at indexes 8,
        // 16 and 24 back toward the left, with seven points on each arm between tips.
        tempPointsTriangle[0] = new PointF(rec.X, rec.Y + (rec.Height / 2));
        tempPointsTriangle[1] = new PointF(rec.X + value3, rec.Y + (rec.Height / 2) - value2);
        tempPointsTriangle[2] = new PointF(rec.X + value3, rec.Y + (rec.Height / 2) - value1 / 2);
        // With the defaults above this point sits at x 51.877, where the left shaft meets the box
        // edge at (200 - 96.246) / 2.
        tempPointsTriangle[3] = new PointF(rec.X + (rec.Width - value5) / 2, rec.Y + (rec.Height / 2) - (value1 / 2));
        tempPointsTriangle[4] = new PointF(rec.X + (rec.Width - value5) / 2, rec.Y + (rec.Height - value4) / 2);
        tempPointsTriangle[5] = new PointF(rec.X + rec.Width / 2 - value1 / 2, rec.Y + (rec.Height - value4) / 2);
        tempPointsTriangle[6] = new PointF(rec.X + rec.Width / 2 - value1 / 2, rec.Y + value3);
        tempPointsTriangle[7] = new PointF(rec.X + (rec.Width - (2 * value2)) / 2, rec.Y + value3);
        tempPointsTriangle[8] = new PointF(rec.X + rec.Width / 2, rec.Y);
        tempPointsTriangle[9] = new PointF(rec.X + rec.Width / 2 + value2, rec.Y + value3);
        tempPointsTriangle[10] = new PointF(rec.X + rec.Width / 2 + value1 / 2, rec.Y + (value3));
        tempPointsTriangle[11] = new PointF(rec.X + rec.Width / 2 + value1 / 2, rec.Y + ((rec.Height - value4) / 2));
        tempPointsTriangle[12] = new PointF(rec.X + (rec.Width) - ((rec.Width - value5) / 2), rec.Y + (rec.Height - value4) / 2);
        tempPointsTriangle[13] = new PointF(rec.X + (rec.Width) - ((rec.Width - value5) / 2), rec.Y + rec.Height / 2 - value1 / 2);
        tempPointsTriangle[14] = new PointF(rec.X + (rec.Width) - (value3), rec.Y + rec.Height / 2 - value1 / 2);
        tempPointsTriangle[15] = new PointF(rec.X + (rec.Width) - (value3), rec.Y + rec.Height / 2 - value2);
        tempPointsTriangle[16] = new PointF(rec.X + rec.Width, rec.Y + rec.Height / 2);
        tempPointsTriangle[17] = new PointF(rec.X + (rec.Width) - (value3), rec.Y + rec.Height / 2 + value2);
        tempPointsTriangle[18] = new PointF(rec.X + (rec.Width) - (value3), rec.Y + rec.Height / 2 + value1 / 2);
        tempPointsTriangle[19] = new PointF(rec.X + (rec.Width) - ((rec.Width - value5) / 2), rec.Y + rec.Height / 2 + value1 / 2);
        tempPointsTriangle[20] = new PointF(rec.X + (rec.Width) - ((rec.Width - value5) / 2), rec.Y + (rec.Height - value4) / 2 + value4);
        tempPointsTriangle[21] = new PointF(rec.X + rec.Width / 2 + value1 / 2, rec.Y + (rec.Height - value4) / 2 + value4);
        tempPointsTriangle[22] = new PointF(rec.X + rec.Width / 2 + value1 / 2, rec.Y + (rec.Height) - (value3));
        tempPointsTriangle[23] = new PointF(rec.X + rec.Width / 2 + value2, rec.Y + (rec.Height) - (value3));
        tempPointsTriangle[24] = new PointF(rec.X + rec.Width / 2, rec.Y + (rec.Height));
        tempPointsTriangle[25] = new PointF(rec.X + (rec.Width - 2 * value2) / 2, rec.Y + (rec.Height) - (value3));
        tempPointsTriangle[26] = new PointF(rec.X + (rec.Width / 2) - (value1 / 2), rec.Y + (rec.Height) - (value3));
        tempPointsTriangle[27] = new PointF(rec.X + (rec.Width / 2) - (value1 / 2), rec.Y + (rec.Height - value4) / 2 + value4);
        tempPointsTriangle[28] = new PointF(rec.X + (rec.Width - value5) / 2, rec.Y + (rec.Height - value4) / 2 + value4);
        tempPointsTriangle[29] = new PointF(rec.X + (rec.Width - value5) / 2, rec.Y + rec.Height / 2 + value1 / 2);
        tempPointsTriangle[30] = new PointF(rec.X + value3, rec.Y + rec.Height / 2 + value1 / 2);
        tempPointsTriangle[31] = new PointF(rec.X + value3, rec.Y + rec.Height / 2 + value2);
        // AddPolygon closes the figure, so the last point needs no copy of the first.
        shpPath.AddPolygon(tempPointsTriangle);
        return shpPath;
    }
}
