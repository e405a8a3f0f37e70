/*
 * One sine table and one cosine table are shared across all instances, filled once for angles from
 * -45 degrees in 0.2-degree steps. Each instance stores minus its region's width as an offset.
 * Nested helpers hold a two-level int-keyed cache and an x, y pair with scale factors.
 */
using System.Collections.Generic;

internal sealed class RotationTable : RegionPixelLoaderBase
{
    private static readonly double[] sinValues;
    private static readonly double[] cosValues;
    private static readonly int angleCount;
    private readonly double offset;
    private double currentAngle;
    static RotationTable()
    {
        double angle = -45;
        var sines = new List<double>();
        var cosines = new List<double>();
        int count = 0;
        // The loop counts its own iterations because repeated addition of 0.2 is inexact; expect
        // about 451 entries, with index 0 holding -45 degrees.
        for (; angle <= 45; angle += 0.2)
        {
            count++;
            // Degrees to radians: -45 becomes about -0.7854, whose sine is about -0.7071 and
            // cosine about 0.7071.
            double radians = angle * System.Math.PI / 180.0;
            sines.Add(System.Math.Sin(radians));
            cosines.Add(System.Math.Cos(radians));
        }

        sinValues = sines.ToArray();
        cosValues = cosines.ToArray();
        angleCount = count;
    }
    public RotationTable(Aspose.PSD.RasterImage image)
        : this(image, image.Bounds)
    {
    }
    public RotationTable(Aspose.PSD.RasterImage image, Aspose.PSD.Rectangle area)
        : base(image, area)
    {
        // Negated width of afri(); for example, a 200-pixel-wide rectangle gives -200.
        offset = -afri().Width;
    }
    private sealed class NestedCache
    {
        private Dictionary<int, object> currentEntries;
        private readonly Dictionary<int, Dictionary<int, object>> entries = new Dictionary<int, Dictionary<int, object>>();
    }
    private sealed class ScalePair
    {
        private int x;
        private int y;
        private double scaleX;
        private double scaleY;
    }
}
