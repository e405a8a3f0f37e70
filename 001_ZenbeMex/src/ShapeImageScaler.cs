using ZenbeMex;
using ZenbeMex.Drawing;
using System;

internal sealed class ShapeImageScaler
{
    private Shape shape;

    /// <summary>
    /// Scales the shape size so that both axes keep the same proportion and stores it in the shape.
    /// </summary>
    private void ScaleToPage()
    {
        if ((bool)shape.fevz().eeky(446))
        {
            ShapeAttributes im = shape.fevz();
            int x1 = (int)im.eeky(404);
            int y1 = (int)im.eeky(401);
            int x2 = (int)im.eeky(403);
            int y2 = (int)im.eeky(402);

            double d2 = (double)im.eeky(260);
            double d3 = (double)im.eeky(261);

            double d4 = shape.Width;
            double d5 = shape.Height;

            // Each axis scale is the target size divided by the current size. The axis on the
            // other side of the comparison is shrunk by the ratio: scaleX 2 and scaleY 1 halve the
            // height and leave the width.
            double scaleX = CalculateAxisScale(d4, d2, y1, x2);
            double scaleY = CalculateAxisScale(d5, d3, y2, x1);
            if (scaleX > scaleY)
                d5 *= scaleY / scaleX;
            else
                d4 *= scaleX / scaleY;

            im.eekw(4131, d4);
            im.eekw(4132, d5);
        }
    }

    /// <summary>
    /// Returns e / d, after first multiplying d by the converted sum when that sum is positive. A
    /// non-positive d returns 1, which avoids dividing by zero. Example: d 100, sum 0, e 50 gives
    /// 0.5.
    /// </summary>
    private static double CalculateAxisScale(double d, double e, int x, int y)
    {
        double d_c = AngleConverter.bjre(x) + AngleConverter.bjre(y);

        if (d_c > 0)
            d *= d_c;

        double s = 1;
        if (d > 0)
            s = e / d;
        return s;
    }

    /// <summary>
    /// Sets the specified image bytes to the image data to the specified shape.
    /// </summary>
    private static void SetImageBytes(Shape d, byte[] e, IWarningCallback x)
    {
        // A failure to set the bytes becomes a MinorFormattingLoss warning through the callback
        // instead of an exception. Null bytes leave the existing image unchanged.
        try
        {
            if (e != null)
                d.ImageData.ImageBytes = e;
        }
        catch (Exception ex)
        {
            string msg = string.Format("Cannot create {0}. {1}", "image", ex.Message);
            WarningDispatcher.dcsu(x, WarningType.MinorFormattingLoss, WarningSource.DrawingML, msg);
        }
    }
}
