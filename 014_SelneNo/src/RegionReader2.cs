using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

/// <summary>
/// Reads binary region data and converts regions to shapes.
/// </summary>
internal static class RegionReader2
{
    private static readonly Matrix s_identity = new Matrix();

    /// <summary>
    /// Reads a region made of its header, its bounds and its rectangles.
    /// </summary>
    public static Region ReadRegion(BinaryReader reader)
    {
        // Header: the first, second and fourth words are skipped, and the third is the rectangle
        // count.
        reader.ReadUInt32();
        reader.ReadUInt32();
        uint count = reader.ReadUInt32();
        reader.ReadUInt32();
        // The bounds rectangle is read only to move past it. The region is built from the
        // rectangles that follow.
        ReadRectangle(reader);

        using (GraphicsPath path = new GraphicsPath())
        {
            // A count of zero gives an empty path and so an empty region.
            for (int i = 0; i < count; i++)
            {
                path.AddRectangle(ReadRectangle(reader));
            }

            return new Region(path);
        }
    }

    private static RectangleF ReadRectangle(BinaryReader reader)
    {
        // Coordinates are stored as Int32 and widened to float. Values above 2^24 lose precision,
        // so 16,777,217 becomes 16,777,216.
        float left = reader.ReadInt32();
        float top = reader.ReadInt32();
        float right = reader.ReadInt32();
        float bottom = reader.ReadInt32();
        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Builds a composite shape from the scans of a region.
    /// </summary>
    public static CompositeShape ToRegionBuilder(Region region)
    {
        CompositeShape shape = new CompositeShape();
        RectangleF[] scans;
        // System.Drawing objects are not thread-safe, so use of the shared matrix is serialized.
        lock (s_identity)
        {
            // The identity matrix keeps the scans in the region's own coordinates.
            scans = region.GetRegionScans(s_identity);
        }

        foreach (RectangleF scan in scans)
        {
            shape.AddChild(ClosedShape.FromRectangle(scan));
        }

        return shape;
    }
}
