/// <summary>
/// Geometry helpers for raster points. ToPolar gives the angle in degrees and the distance of a
/// pixel around an origin. SignedArea is the shoelace sum for three points.
/// CollectNonBackgroundPixels pairs every pixel that differs from the background color with its
/// polar position around a reference location.
/// </summary>
internal static class PixelGeometry
{
    public static Point2D ToPolar(SelneNo.Point point, SelneNo.Point origin)
    {
        int dx = point.X - origin.X;
        // Y is negated because image rows grow downward. For example, point (5,2) around origin
        // (5,5) gives dx 0 and dy 3, so the angle is 90 and the distance is 3.
        int dy = (point.Y - origin.Y) * -1;
        double distance = System.Math.Sqrt(dx * dx + dy * dy);
        return new Point2D(System.Math.Atan2(dy, dx) * 57.295779513082323, distance);
    }

    public static double SignedArea(SelneNo.Point first, SelneNo.Point second, SelneNo.Point third)
    {
        // These are the shoelace terms without halving, so the result is twice the signed area:
        // (0,0), (1,0), (0,1) gives 1.
        double reverse = second.X * first.Y + third.X * second.Y + first.X * third.Y;
        return first.X * second.Y + second.X * third.Y + third.X * first.Y - reverse;
    }

    public static System.Collections.Generic.List<ItemLocation> CollectNonBackgroundPixels(SelneNo.RasterImage image, int[] imageData, int backgroundColor, ItemLocation startAngleDirection)
    {
        System.Collections.Generic.List<ItemLocation> list = new System.Collections.Generic.List<ItemLocation>();
        int height = image.Height;
        int width = image.Width;
        // Rows run from bottom to top, so the list starts with the last row. imageData is read
        // row-major with a stride of width.
        for (int y = height - 1; y >= 0; y--)
        {
            for (int x = 0; x < width; x++)
            {
                int index = y * width + x;
                if (imageData[index] != backgroundColor)
                {
                    SelneNo.Point pixel = new SelneNo.Point(x, y);
                    Point2D polar = ToPolar(pixel, startAngleDirection.GetLocation());
                    list.Add(new ItemLocation(polar, pixel));
                }
            }
        }

        return list;
    }
}
