using SelneNo;

/// <summary>
/// Finds points on the ellipse inscribed in a rectangle.
/// </summary>
internal static class ArcGeometry3
{
    /// <summary>
    /// Gets the start and end points of an arc on the ellipse inscribed in a rectangle
    /// </summary>
    /// <param name="rect"></param>
    /// <param name="virtualRectAngle"></param>
    /// <param name="angle"></param>
    /// <param name="visiblePart1"></param>
    /// <param name="visiblePart2"></param>
    public static void GetArcEndpoints(Rectangle rect, float virtualRectAngle, float angle, out Point visiblePart1, out Point visiblePart2)
    {
        //If angle is a multiple of 360, then return the starting point of the block
        if (angle % 360f == 0)
        {
            // A whole-turn sweep, including 0, returns the rectangle's top-left corner for both
            // points instead of a point on the ellipse.
            var cornerPoint = rect.Location;
            visiblePart1 = cornerPoint;
            visiblePart2 = cornerPoint;
            return;
        }
        //Get blocks centre
        var xf = rect.Width / 2d;
        // Halves are taken as doubles so odd sizes keep the .5; a width of 5 gives a radius of
        // 2.5.
        var yf = rect.Height / 2d;
        //Get degrees and modify them for Sin and Cos
        var rad1 = virtualRectAngle * System.Math.PI / 180f;
        // The end angle is the start plus the sweep; angles are in degrees measured from the
        // positive x-axis, and with y pointing down a positive sweep turns clockwise on screen.
        var rad2 = (virtualRectAngle + angle) * System.Math.PI / 180f;
        //Evaluate parameters
        var xc = rect.X + xf;
        var yc = rect.Y + yf;
        //Calc edge's start point
        visiblePart1 = new Point(
            (int)System.Math.Round(xf * System.Math.Cos(rad1) + xc),
            (int)System.Math.Round(yf * System.Math.Sin(rad1) + yc)
            );
        //Calc edge's end point
        visiblePart2 = new Point(
            (int)System.Math.Round(xf * System.Math.Cos(rad2) + xc),
            (int)System.Math.Round(yf * System.Math.Sin(rad2) + yc)
        );
    }
}
