/*
 * Rewrites the corner points of every TriangleRecord in an item container to rotate, flip or crop
 * them, and leaves other block kinds untouched. Each method reads the frozen state before editing.
 * If the container is a PathSource that was not frozen, the method calls Refresh afterwards. The
 * width and height given to the constructor are used only by Crop.
 */
using ZenviNor;

[StringValue]
internal sealed class ImageTransformer : ImageOperation2
{
    #region Fields

    private IItemContainer items;
    private int width;
    private int height;

    #endregion

    #region Constructors

    public ImageTransformer(IItemContainer items, int width, int height)
    {
        this.items = items;
        this.width = width;
        this.height = height;
    }

    #endregion

    #region Methods

    public void Rotate(RotateFlipType rotateFlipType)
    {
        bool frozen = IsSourceFrozen();
        SerializableBlock[] blocks = items.GetItems();
        PointTransform transform = new PointTransform(0f, 0f);
        // Each point is read with X and Y swapped, rotated about the origin through PointTransform
        // and rounded. It is then shifted by this offset and written back with the swap undone.
        // The offset is the constant corner passed through RotateFlipPoint with the same rotation
        // type.
        Point offset = PointTransform.RotateFlipPoint(16777214, 16777214, rotateFlipType);

        foreach (SerializableBlock block in blocks)
        {
            TriangleRecord triangle = block as TriangleRecord;
            if (triangle == null)
            {
                continue;
            }

            Point[] points = triangle.GetPoints();
            Point[] rotated = new Point[3];
            for (int i = 0; i < 3; i++)
            {
                Point point = new Point(points[i].Y, points[i].X);
                transform.SetBasePoint((PointF)point);
                transform.Rotate(rotateFlipType);
                point = Point.Round(transform.GetResultPoint());
                rotated[i] = new Point(point.Y + offset.Y, point.X + offset.X);
            }

            triangle.SetPoints(rotated);
        }

        if (!frozen)
        {
            RefreshSource();
        }
    }

    public void Fill(float opacity, bool antialias, Color color)
    {
    }

    public void Crop(Rectangle rectangle)
    {
        bool frozen = IsSourceFrozen();
        SerializableBlock[] blocks = items.GetItems();
        int scale = 16777214;
        // Coordinates are scaled by the ratio of full size to crop size, shifted back by the crop
        // origin in the same scaled units, then truncated to int. Example: width 100 and a crop
        // with Left 25 and Width 50 give scaleX 2 and offsetX equal to half of scale.
        double scaleX = (double)width / (double)rectangle.Width;
        double scaleY = (double)height / (double)rectangle.Height;
        double offsetX = (double)rectangle.Left / (double)width * scaleX * scale;
        double offsetY = (double)rectangle.Top / (double)height * scaleY * scale;

        foreach (SerializableBlock block in blocks)
        {
            TriangleRecord triangle = block as TriangleRecord;
            if (triangle == null)
            {
                continue;
            }

            Point[] points = triangle.GetPoints();
            Point[] cropped = new Point[3];
            for (int i = 0; i < 3; i++)
            {
                Point point = new Point(points[i].Y, points[i].X);
                cropped[i] = new Point((int)(point.Y * scaleY - offsetY), (int)(point.X * scaleX - offsetX));
            }

            triangle.SetPoints(cropped);
        }

        if (!frozen)
        {
            RefreshSource();
        }
    }

    /// <summary>
    /// Returns false for any container that is not a PathSource, and such containers are never
    /// refreshed either.
    /// </summary>
    private bool IsSourceFrozen()
    {
        PathSource source = items as PathSource;
        if (source == null)
        {
            return false;
        }

        return source.IsFrozen();
    }

    private void RefreshSource()
    {
        PathSource source = items as PathSource;
        if (source != null)
        {
            source.Refresh();
        }
    }

    #endregion
}
