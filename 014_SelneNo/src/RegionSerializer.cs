/*
 * Turns binary region data into a GDI+ Region, and turns a Region back into a path made of one
 * rectangle figure per scan.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Aspose.Rendering;

internal static class RegionSerializer
{
    /// <summary>
    /// A single identity matrix is shared by all calls, so access to it is locked.
    /// </summary>
    private static readonly Matrix scanTransform = new Matrix();

    public static Region ReadRegion(BinaryReader reader)
    {
        // The header is four 32-bit values, and only the third, the rectangle count, is used. A
        // bounds rectangle follows and is read only to skip past it.
        reader.ReadUInt32();
        reader.ReadUInt32();
        uint count = reader.ReadUInt32();
        reader.ReadUInt32();
        ReadRectangle(reader); 
        using (GraphicsPath path = new GraphicsPath())
        {
            for (int i = 0; i < count; i++)
            {
                path.AddRectangle(ReadRectangle(reader));
            }

            return new Region(path);
        }
    }

    private static RectangleF ReadRectangle(BinaryReader reader)
    {
        // C# evaluates arguments from left to right, so the four reads map in order to left, top,
        // right and bottom.
        return RectangleF.FromLTRB(reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32(), reader.ReadInt32());
    }

    public static GarmenixPath ConvertRegionToPath(Region region)
    {
        GarmenixPath path = new GarmenixPath();
        RectangleF[] scans;
        lock (scanTransform)
        {
            scans = region.GetRegionScans(scanTransform);
        }

        foreach (RectangleF item in scans)
        {
            path.AddChild(GarmenixPathFigure.CreateFromRectangle(item));
        }

        return path;
    }
}
