internal sealed partial class VectorPathBuilder
{
    private readonly Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource resource;
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.SortedList<int, double>> rowIntersections;
    private readonly System.Collections.Generic.SortedList<double, Aspose.PSD.PointF> points;
    private double scaleX;
    private double scaleY;
    private Aspose.PSD.ShapeSegments.BezierSegment[] segments;
    private System.Collections.Generic.Dictionary<Aspose.PSD.ShapeSegments.BezierSegment, Aspose.PSD.RectangleF> segmentBounds;
    private double[][] xCoefficients;
    private double[][] yCoefficients;
    private Aspose.PSD.Rectangle bounds;
    /// <summary>
    /// Validates the arguments, creates the lookup collections, derives a scale per axis, and calls
    /// BuildSegments last, after every field set here is ready.
    /// </summary>
    public VectorPathBuilder(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.VectorPathDataResource resource, int width, int height)
    {
        // A null resource throws before any field is set.
        if (resource == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1625651146), StringTable.GetString(1625651141));
        }

        // Each size must lie between 1 and 65535; zero, negative or larger values throw.
        if (width <= 0 || height <= 0 || width > 65535 || height > 65535)
        {
            throw new System.ArgumentOutOfRangeException(string.Format(StringTable.GetString(1625651083), 65535));
        }

        this.rowIntersections = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.SortedList<int, double>>();
        this.points = new System.Collections.Generic.SortedList<double, Aspose.PSD.PointF>();
        this.resource = resource;
        // The d suffix makes this a double division: a width of 1000 gives 16776.96, and a width
        // of 65535 gives exactly 256.
        this.scaleX = 16776960d / width;
        // Height is scaled the same way but independently, so non-square sizes give unequal
        // scales.
        this.scaleY = 16776960d / height;
        this.BuildSegments();
    }

}
