/// <summary>
/// Holds two pieces: an array-kind node that owns an ordered list of child nodes, and a transformer
/// that rewrites the knot points of vector path data in place. AddChild both stores a child and
/// sets the collection as its parent. The transformer rotates, flips or crops the three points of
/// every Bezier knot record, then marks the backing resource changed if it was not already; the
/// resize methods throw NotSupportedException and FillBackground does nothing.
/// </summary>
internal sealed class NodeCollection : NodeBase, System.Collections.Generic.IEnumerable<NodeBase>, System.Collections.IEnumerable
{
    private readonly System.Collections.Generic.List<NodeBase> children = new System.Collections.Generic.List<NodeBase>();

    public NodeCollection() { }

    public void AddChild(NodeBase child)
    {
        children.Add(child);
        // A child added to two collections is listed in both but keeps only the later one as its
        // parent.
        child.SetParent((NodeBase)this);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind2 BuildResult()
        => ValueKind2.Array;

    /// <summary>
    /// Enumerates children in insertion order; adding a child during enumeration makes the List
    /// enumerator throw InvalidOperationException.
    /// </summary>
    public System.Collections.Generic.IEnumerator<NodeBase> GetEnumerator()
        => (System.Collections.Generic.IEnumerator<NodeBase>)children.GetEnumerator();

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        => GetEnumerator();
}


/// <summary>
/// The width and height given here are read only by CropTo.
/// </summary>
internal sealed class VectorPathTransform : IImageTransformer
{
    private Aspose.PSD.FileFormats.Core.VectorPaths.IVectorPathData vectorPathData;
    private int imageWidth;
    private int imageHeight;

    public VectorPathTransform(Aspose.PSD.FileFormats.Core.VectorPaths.IVectorPathData pathData, int width, int height)
    {
        vectorPathData = pathData;
        imageWidth = width;
        imageHeight = height;
    }

    public void RotateFlip(Aspose.PSD.RotateFlipType rotateFlipType)
    {
        // The flag is read before the points change, so MarkChanged runs only when the resource
        // was not already marked.
        var wasChanged = IsChanged();
        var paths = vectorPathData.Paths;
        var origin = new RotateFlipTransform(0f, 0f);
        var templatePoint =
            RotateFlipTransform.GetFlipPoint(16777214, 16777214, rotateFlipType);
        foreach (var pathToBeRotated in paths)
        {
            if (pathToBeRotated is Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord)
            {
                var point = (Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord) pathToBeRotated;
                var points = point.Points;
                var newPoints = new Aspose.PSD.Point[3];

                for (var i = 0; i < 3; i++)
                {
                    // The two coordinates are swapped before the rotation and swapped back when
                    // the offset is added, so the rotation works on (Y, X).
                    var templatePointValue = new Aspose.PSD.Point(points[i].Y, points[i].X);
                    origin.SetPosition((Aspose.PSD.PointF)templatePointValue);
                    origin.RotateFlip(rotateFlipType);
                    templatePointValue = Aspose.PSD.Point.Round(origin.GetTransformedPosition());
                    newPoints[i] = new Aspose.PSD.Point(templatePointValue.Y + templatePoint.Y,
                        templatePointValue.X + templatePoint.X);
                }

                point.Points = newPoints;
            }
        }

        if (!wasChanged)
        {
            MarkChanged();
        }
    }

    public void ResizeToPixels(int newWidth, int newHeight, Aspose.PSD.ResizeType resizeType) { throw new System.NotSupportedException(); }
    public void ResizeByScale(double scaleX, double scaleY, Aspose.PSD.ResizeType resizeType) { throw new System.NotSupportedException(); }
    public void FillBackground(float angle, bool resizeProportionally, Aspose.PSD.Color backgroundColor) { }

    public void CropTo(Aspose.PSD.Rectangle rectangle)
    {
        var wasChanged = IsChanged();
        var paths = vectorPathData.Paths;
        var height = 16777214;
        // For a 200-wide image cropped to a 100-wide rectangle at Left 50, scaleX is 2 and thing
        // is 50 / 200 * 2 * 16777214 = 8388607, so a coordinate of 8388607 scaled by scaleX stays
        // 8388607.
        var scaleX = (double) imageWidth / rectangle.Width;
        var scaleY = (double) imageHeight / rectangle.Height;
        var thing = (double) rectangle.Left / imageWidth * scaleX * height;
        var thing2 = (double) rectangle.Top / imageHeight * scaleY * height;
        foreach (var pathToBeResized in paths)
        {
            if (pathToBeResized is Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord)
            {
                var point = (Aspose.PSD.FileFormats.Core.VectorPaths.BezierKnotRecord) pathToBeResized;
                var points = point.Points;
                var newPoints = new Aspose.PSD.Point[3];

                for (var i = 0; i < 3; i++)
                {
                    var templatePointValue = new Aspose.PSD.Point(points[i].Y, points[i].X);
                    newPoints[i] = new Aspose.PSD.Point(
                        (int) (templatePointValue.Y * scaleY - thing2),
                        (int) (templatePointValue.X * scaleX - thing));
                }

                point.Points = newPoints;
            }
        }

        if (!wasChanged)
        {
            MarkChanged();
        }
    }

    /// <summary>
    /// Path data that is not a VectorPathDataResource always reads as unchanged and is never
    /// marked.
    /// </summary>
    private bool IsChanged()
    {
        var resource = vectorPathData as Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource;
        return resource != null && resource.IsChanged();
    }

    private void MarkChanged()
    {
        var resource = vectorPathData as Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource;
        if (resource != null)
        {
            resource.MarkChanged();
        }
    }
}
