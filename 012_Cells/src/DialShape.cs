/*
 * Builds the outline and the text area of a twelve-pointed dial shape inside a rectangle.
 * BuildScallopPath traces a zigzag between an outer ellipse that fills the rectangle and a smaller
 * inner ellipse, whose size comes from the shape's first adjustment value. DrawSymbol places a
 * centred text box and passes it to ShapeHelper.aeli. GetDialPoints returns twelve evenly spaced
 * points on the outer ellipse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DialShape : ShapeBase
{
    #region Methods

    internal override GraphicsPath BuildScallopPath(RectangleF rect)
    {
        float height;
        float width;
        int index;
        float radius;
        PointF[] points;
        float left = rect.X;
        float top = rect.Y;
        width = rect.Width;
        height = rect.Height;
        // Both branches of each width/height test pick the height, because Min is used when the
        // shape is wider and Max when it is taller. So the radius is the height times the first
        // adjustment value over 100000. When there is no adjustment source, or its list is empty,
        // the factor is 38541.
        radius = 0f;
        if (bcet.bsom() != null)
        {
            if (bcet.bsom().btnz.Count > 0)
            {
                if (width > height)
                {
                    radius = (((float) Math.Min(width, height)) * Convert.ToSingle(bcet.bsom().btnz[0])) / 100000f;
                }
                else
                {
                    radius = (((float) Math.Max(width, height)) * Convert.ToSingle(bcet.bsom().btnz[0])) / 100000f;
                }
            }
            else if (width > height)
            {
                radius = (((float) Math.Min(width, height)) * 38541f) / 100000f;
            }
            else
            {
                radius = (((float) Math.Max(width, height)) * 38541f) / 100000f;
            }
        }
        else if (width > height)
        {
            radius = (((float) Math.Min(width, height)) * 38541f) / 100000f;
        }
        else
        {
            radius = (((float) Math.Max(width, height)) * 38541f) / 100000f;
        }
        GraphicsPath path;
        float innerHeight;
        // innerHeight works out to 2 * radius, and innerWidth keeps the rectangle's aspect ratio.
        // For example, a 200 x 100 rectangle with the default 38541 gives radius 38.541, offset
        // 11.459, innerHeight 77.082 and innerWidth 154.164.
        float offset = (rect.Height / 2f) - radius;
        innerHeight = height - (2f * offset);
        float innerWidth = (innerHeight * width) / height;
        path = new GraphicsPath();
        points = new PointF[3];
        index = 0;
        // Each of the 12 passes adds two lines. The first runs from the outer point at angle value
        // index*30 to the inner point at the midway value 15 + index*30. The second runs on to the
        // next outer point, so each pass starts where the previous one ended.
        while (index < 12)
        {
            // Coordinates are cast to int, which truncates them. Y is subtracted from the centre,
            // so a larger sine value moves the point up.
            points[0] = new PointF((float) ((int) ((left + (width / 2f)) + (Math.Cos(AngleMath.avji(index * 30)) * (((double) width) / 2.0)))), (float) ((int) ((top + (height / 2f)) - (Math.Sin(AngleMath.avji(index * 30)) * (((double) height) / 2.0)))));
            points[2] = new PointF((float) ((int) ((left + (width / 2f)) + (Math.Cos(AngleMath.avji((index + 1) * 30)) * (((double) width) / 2.0)))), (float) ((int) ((top + (height / 2f)) - (Math.Sin(AngleMath.avji((index + 1) * 30)) * (((double) height) / 2.0)))));
            points[1] = new PointF((float) ((int) ((left + (width / 2f)) + (Math.Cos(AngleMath.avji(15 + (index * 30))) * (((double) innerWidth) / 2.0)))), (float) ((int) ((top + (height / 2f)) - (Math.Sin(AngleMath.avji(15 + (index * 30))) * (((double) innerHeight) / 2.0)))));
            path.AddLine(points[0], points[1]);
            path.AddLine(points[1], points[2]);
            index++;
        }
        return path;
    }

    internal override void DrawSymbol()
    {
        // textRect is the middle 48% of bounds, inset by 26% on each side; for example, bounds
        // (0,0,100,100) gives (26,26,48,48).
        RectangleF bounds = bcet.bsoj();
        RectangleF textRect = new RectangleF(bounds.X + (bounds.Width * 0.26f), bounds.Y + (bounds.Height * 0.26f), bounds.Width * 0.48f, bounds.Height * 0.48f);
        // When phl() is false, the box shrinks by half of pht() on every side.
        if (!bcet.bsni().phl())
        {
            textRect.Inflate(-(bcet.bsni().pht() / 2f), -(bcet.bsni().pht() / 2f));
        }
        float offset = ShapeHelper.aelh(bcet.bsnj());
        // Left or Top alignment shifts the box right by the offset, while Bottom or Right narrows
        // it instead; any other alignment leaves it unchanged.
        if ((bcet.bsnm() == CellAlignment.Left) || (bcet.bsnm() == CellAlignment.Top))
        {
            textRect.X += offset;
        }
        else if ((bcet.bsnm() == CellAlignment.Bottom) || (bcet.bsnm() == CellAlignment.Right))
        {
            textRect.Width -= offset;
        }
        textRect.X += (float) bcet.bsmo().azhx();
        textRect.Y += (float) bcet.bsmo().azhy();
        // Text equal to this string-table entry means nothing is drawn.
        if (bcet.bsnx().Equals(StringTable.buhs(-1669482480)))
        {
            return;
        }
        ShapeHelper.aeli(bcep, bcet, textRect, bcet.bsnx(), bcet.bsnp(), bcet.bsnj(), bcet.bsnk(), bcet.bsnm(), bcet.bsnn(), bcet.bsno());
    }

    /// <summary>
    /// Unlike BuildScallopPath, these points are not truncated, start at angle value -30 and add
    /// the sine term to Y. Adjustment values are not used.
    /// </summary>
    internal static PointF[] GetDialPoints(RectangleF rect)
    {
        PointF[] points;
        float width = rect.Width;
        float height = rect.Height;
        float x = rect.X;
        float y = rect.Y;
        points = new PointF[12];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = new PointF((float) ((x + (width / 2f)) + (Math.Cos(AngleMath.avji(-30 + (i * 30))) * (((double) width) / 2.0))), (float) ((y + (height / 2f)) + (Math.Sin(AngleMath.avji(-30 + (i * 30))) * (((double) height) / 2.0))));
        }
        return points;
    }

    #endregion Methods
}
